using System.Windows.Controls;

namespace NGPluginParagraphPictureStretchNS
{
    /// <summary>
    /// Interaction logic for Preview.xaml: a static sketch with no logic of its own.
    /// </summary>
    public partial class Preview : UserControl
    {
        public Preview()
        {
            InitializeComponent();
        }
    }
}
