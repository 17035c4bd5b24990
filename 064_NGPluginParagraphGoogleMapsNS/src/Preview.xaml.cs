using System.Windows.Controls;

namespace NGPluginParagraphGoogleMapsNS
{
    /// <summary>
    /// Interaction logic for Preview.xaml: a static map sketch with a pin, no logic of its own.
    /// </summary>
    public partial class Preview : UserControl
    {
        public Preview()
        {
            InitializeComponent();
        }
    }
}
