using System.Windows.Controls;

namespace NGPluginParagraphToTopNS
{
    /// <summary>
    /// Interaction logic for Preview.xaml: a static sketch of the to-top button.
    /// </summary>
    public partial class Preview : UserControl
    {
        public Preview()
        {
            InitializeComponent();
        }
    }
}
