using System;
using System.Windows;
using System.Windows.Controls;
using ZalvaRo.UI;
using System.Media;

namespace ProjectCentralNS
{
    // Interaction logic for WindowMaxProjects.xaml
    //
    // Message box that tells the user the maximum number of projects was exceeded.

    public partial class WindowMaxProjects : Window
    {
        /// <summary>
        /// Init.
        /// </summary>
        /// <param name="maxProjects"></param>
        public WindowMaxProjects(int maxProjects)
        {
            InitializeComponent();
            // A limit of exactly 1 gets its own singular sentence. Every other value, including 0,
            // is filled into the "{0} projects" template from the XAML.
            if (maxProjects == 1)
            {
                textBlockDescription.Text = (String)FindResource("oneProject");
            }
            else
            {
                // The template is read back from the TextBlock's own Text, so setting the text
                // twice would leave no {0} to fill.
                textBlockDescription.Text = String.Format(textBlockDescription.Text, maxProjects);
            }
            // The sound plays in the constructor, so it is heard before the window appears.
            SystemSounds.Exclamation.Play();
        }

        // Show the Window centered relative to the screen.
        static public void Show(int maxProjects)
        {
            new WindowMaxProjects(maxProjects) { WindowStartupLocation = WindowStartupLocation.CenterScreen }.ShowDialog();
        }

        // Show the Window centered relative to the given Window.
        static public void Show(int maxProjects, Window owner)
        {
            new WindowMaxProjects(maxProjects) { Owner = owner, WindowStartupLocation = WindowStartupLocation.CenterOwner }.ShowDialog();
        }

        // Show the Window centered relative to the given Control.
        static public void Show(int maxProjects, Control owner)
        {
            Show(maxProjects, NGUI.GetParentWindow(owner));
        }

        private void buttonOK_Click(object sender, RoutedEventArgs e)
        {
            // IsCancel is also set on the OK button, so Escape closes the window too. Show returns
            // nothing, so the result is never read.
            DialogResult = true;
        }

        private void Hyperlink_Click(object sender, RoutedEventArgs e)
        {
            NGUI.OpenUrl((String)FindResource("urlMore"));
        }
    }
}
