using System.Windows.Controls;

namespace NGPluginParagraphColorHeadlineNS
{
    /// <summary>
    /// Interaction logic for Preview.xaml: a static sample headline in the default gradient.
    /// </summary>
    public partial class Preview : UserControl
    {
        public Preview()
        {
            InitializeComponent();
        }
    }
}
