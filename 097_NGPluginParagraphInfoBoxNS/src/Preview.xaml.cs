using System.Windows.Controls;

namespace NGPluginParagraphInfoBoxNS
{
    /// <summary>
    /// Interaction logic for Preview.xaml: the paragraph's picture in the page list.
    /// </summary>
    public partial class Preview : UserControl
    {
        public Preview()
        {
            InitializeComponent();
        }
    }
}
