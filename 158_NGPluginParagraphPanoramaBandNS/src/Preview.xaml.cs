using System.Windows.Controls;

namespace NGPluginParagraphPanoramaBandNS
{
    /// <summary>
    /// Interaction logic for Preview.xaml: a static sketch of pictures side by side in a band.
    /// </summary>
    public partial class Preview : UserControl
    {
        public Preview()
        {
            InitializeComponent();
        }
    }
}
