using System.Windows.Controls;

namespace NGPluginParagraphTilePicturesNS
{
    /// <summary>
    /// Interaction logic for PreviewFour.xaml: four tiles side by side.
    /// </summary>
    public partial class PreviewFour : UserControl
    {
        public PreviewFour()
        {
            InitializeComponent();
        }
    }
}
