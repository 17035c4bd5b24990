using System.Windows.Controls;

namespace NGPluginParagraphSearchNS
{
    /// <summary>
    /// Interaction logic for Preview.xaml: a static sketch of a search field with results.
    /// </summary>
    public partial class Preview : UserControl
    {
        public Preview()
        {
            InitializeComponent();
        }
    }
}
