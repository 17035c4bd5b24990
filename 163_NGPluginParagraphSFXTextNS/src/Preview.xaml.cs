using System.Windows.Controls;

namespace NGPluginParagraphSFXTextNS
{
    /// <summary>
    /// Interaction logic for Preview.xaml: a static sketch of a large text over a picture.
    /// </summary>
    public partial class Preview : UserControl
    {
        public Preview()
        {
            InitializeComponent();
        }
    }
}
