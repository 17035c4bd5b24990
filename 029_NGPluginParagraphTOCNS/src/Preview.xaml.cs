using System.Windows.Controls;

namespace NGPluginParagraphTOCNS
{
    /// <summary>
    /// Interaction logic for Preview.xaml: a static table-of-contents sketch.
    /// </summary>
    public partial class Preview : UserControl
    {
        public Preview()
        {
            InitializeComponent();
        }
    }
}
