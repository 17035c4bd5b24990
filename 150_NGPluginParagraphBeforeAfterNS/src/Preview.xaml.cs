using System.Windows.Controls;

namespace NGPluginParagraphBeforeAfterNS
{
    /// <summary>
    /// Interaction logic for Preview.xaml: a static sketch of two pictures split by the handle.
    /// </summary>
    public partial class Preview : UserControl
    {
        public Preview()
        {
            InitializeComponent();
        }
    }
}
