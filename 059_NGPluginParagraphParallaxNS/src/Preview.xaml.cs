using System.Windows.Controls;

namespace NGPluginParagraphParallaxNS
{
    /// <summary>
    /// Interaction logic for Preview.xaml: a static picture band with no logic of its own.
    /// </summary>
    public partial class Preview : UserControl
    {
        public Preview()
        {
            InitializeComponent();
        }
    }
}
