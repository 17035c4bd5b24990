using System.Windows;
using System.Windows.Controls;
using ZalvaRo;


namespace NGPluginParagraphPictureNS
{
    /// <summary>
    /// Interaction logic for Preview.xaml
    /// </summary>
    public partial class Preview : UserControl
    {
        /// <summary>
        /// Placeholder preview with no content, returned by CreatePreview.
        /// </summary>
        public Preview()
        {
            InitializeComponent();
        }
    }
}
