using System.Windows.Controls;

namespace NGPluginParagraphYouTubeNS
{
    /// <summary>
    /// Interaction logic for Preview.xaml: a static video sketch with no logic of its own.
    /// </summary>
    public partial class Preview : UserControl
    {
        public Preview()
        {
            InitializeComponent();
        }
    }
}
