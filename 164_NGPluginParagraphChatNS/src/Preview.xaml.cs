using System.Windows.Controls;

namespace NGPluginParagraphChatNS
{
    /// <summary>
    /// Interaction logic for Preview.xaml: a static sketch of two chat bubbles.
    /// </summary>
    public partial class Preview : UserControl
    {
        public Preview()
        {
            InitializeComponent();
        }
    }
}
