using System.Windows.Controls;

namespace NGPluginParagraphCountdownNS
{
    /// <summary>
    /// Interaction logic for Preview.xaml: a static sketch of the countdown digits.
    /// </summary>
    public partial class Preview : UserControl
    {
        public Preview()
        {
            InitializeComponent();
        }
    }
}
