using System.Windows.Controls;

namespace NGPluginParagraphTilePicturesNS
{
    /// <summary>
    /// Interaction logic for PreviewTwoByTwo.xaml: four tiles in two rows of two.
    /// </summary>
    public partial class PreviewTwoByTwo : UserControl
    {
        public PreviewTwoByTwo()
        {
            InitializeComponent();
        }
    }
}
