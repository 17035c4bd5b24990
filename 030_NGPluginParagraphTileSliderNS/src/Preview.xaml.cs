using System.Windows.Controls;

namespace NGPluginParagraphTileSliderNS
{
    /// <summary>
    /// Interaction logic for Preview.xaml: a static tile slider sketch with no logic of its own.
    /// </summary>
    public partial class Preview : UserControl
    {
        public Preview()
        {
            InitializeComponent();
        }
    }
}
