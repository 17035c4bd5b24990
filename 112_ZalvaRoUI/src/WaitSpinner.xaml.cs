/*
 * A spinner that runs its Rotator storyboard only while the control is visible.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;

namespace ZalvaRo.UI
{
    public partial class WaitSpinner : UserControl
    {
        public WaitSpinner()
        {
            InitializeComponent();
        }

        private void UserControl_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // The storyboard is looked up on each visibility change, and FindResource throws if
            // Rotator cannot be found; e.NewValue carries the new visibility as a bool.
            Storyboard sb = (Storyboard)FindResource("Rotator");
            if ((bool)e.NewValue)
            {
                sb.Begin();
            }
            else
            {
                sb.Stop();
            }
        }
    }
}
