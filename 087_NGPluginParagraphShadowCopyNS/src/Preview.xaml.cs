using System.Windows.Controls;

namespace NGPluginParagraphShadowCopyNS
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
