using System.Windows.Controls;

namespace NGPluginParagraphCalendarViewNS
{
    /// <summary>
    /// Interaction logic for Preview.xaml: a static month grid with no logic of its own.
    /// </summary>
    public partial class Preview : UserControl
    {
        public Preview()
        {
            InitializeComponent();
        }
    }
}
