using System.Windows.Controls;

namespace NGPluginParagraphTilePicturesNS
{
    /// <summary>
    /// Interaction logic for PreviewTwo.xaml: two tiles side by side.
    /// </summary>
    public partial class PreviewTwo : UserControl
    {
        public PreviewTwo()
        {
            InitializeComponent();
        }
    }
}
