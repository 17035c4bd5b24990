using System.Windows.Controls;

namespace NGPluginParagraphTwoInOneGalleryNS
{
    /// <summary>
    /// Interaction logic for Preview.xaml: a static gallery sketch with no logic of its own.
    /// </summary>
    public partial class Preview : UserControl
    {
        public Preview()
        {
            InitializeComponent();
        }
    }
}
