using System.Windows.Controls;

namespace NGPluginParagraphTileVideoNS
{
    /// <summary>
    /// Interaction logic for Preview.xaml: a static sketch of a video tile with a play button.
    /// </summary>
    public partial class Preview : UserControl
    {
        public Preview()
        {
            InitializeComponent();
        }
    }
}
