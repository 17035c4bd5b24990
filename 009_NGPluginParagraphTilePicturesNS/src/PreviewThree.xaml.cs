using System.Windows.Controls;

namespace NGPluginParagraphTilePicturesNS
{
    /// <summary>
    /// Interaction logic for PreviewThree.xaml: three tiles side by side.
    /// </summary>
    public partial class PreviewThree : UserControl
    {
        public PreviewThree()
        {
            InitializeComponent();
        }
    }
}
