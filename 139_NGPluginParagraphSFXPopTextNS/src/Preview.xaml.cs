using System.Windows.Controls;

namespace NGPluginParagraphSFXPopTextNS
{
    /// <summary>
    /// Interaction logic for Preview.xaml: a static text sketch with no logic of its own.
    /// </summary>
    public partial class Preview : UserControl
    {
        public Preview()
        {
            InitializeComponent();
        }
    }
}
