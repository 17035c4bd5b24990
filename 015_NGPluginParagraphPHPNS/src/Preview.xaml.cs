using System.Windows.Controls;

namespace NGPluginParagraphPHPNS
{
    /// <summary>
    /// Interaction logic for Preview.xaml: a code block placeholder.
    /// </summary>
    public partial class Preview : UserControl
    {
        public Preview()
        {
            InitializeComponent();
        }
    }
}
