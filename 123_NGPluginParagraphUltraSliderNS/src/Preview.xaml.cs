using System.Windows.Controls;

namespace NGPluginParagraphUltraSliderNS
{
    /// <summary>
    /// Interaction logic for Preview.xaml: a static slider sketch with no logic of its own.
    /// </summary>
    public partial class Preview : UserControl
    {
        public Preview()
        {
            InitializeComponent();
        }
    }
}
