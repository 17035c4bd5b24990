using System.Windows.Controls;

namespace NGPluginParagraphTwinsNS
{
    /// <summary>
    /// Interaction logic for Preview.xaml: a static grid of face-down tiles with no logic of its own.
    /// </summary>
    public partial class Preview : UserControl
    {
        public Preview()
        {
            InitializeComponent();
        }
    }
}
