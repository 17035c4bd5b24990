using System.Windows.Controls;

namespace NGPluginParagraphTextChangerNS
{
    /// <summary>
    /// Interaction logic for Preview.xaml: a static sketch of changing text lines.
    /// </summary>
    public partial class Preview : UserControl
    {
        public Preview()
        {
            InitializeComponent();
        }
    }
}
