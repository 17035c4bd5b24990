using System.Windows.Controls;

namespace NGPluginParagraphSFXGalleryNS
{
    /// <summary>
    /// Interaction logic for Preview.xaml: a static row of pictures with no logic of its own.
    /// </summary>
    public partial class Preview : UserControl
    {
        public Preview()
        {
            InitializeComponent();
        }
    }
}
