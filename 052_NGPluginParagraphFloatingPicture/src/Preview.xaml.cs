using System.Windows.Controls;

namespace NGPluginParagraphFloatingPicturesNS
{
    /// <summary>
    /// Interaction logic for Preview.xaml: a static sketch of overlapping pictures, no logic of its own.
    /// </summary>
    public partial class Preview : UserControl
    {
        public Preview()
        {
            InitializeComponent();
        }
    }
}
