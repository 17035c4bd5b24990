using System.Windows.Controls;

namespace NGPluginParagraphCalendarNS
{
    /// <summary>
    /// Interaction logic for Preview.xaml: shows the sample month of DesignPreview.
    /// </summary>
    public partial class Preview : UserControl
    {
        public Preview()
        {
            InitializeComponent();
        }
    }
}
