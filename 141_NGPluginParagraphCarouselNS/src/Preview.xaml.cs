using System.Windows.Controls;

namespace NGPluginParagraphCarouselNS {
    /// <summary>
    /// Interaction logic for Preview.xaml: a static carousel sketch with no logic of its own.
    /// </summary>
    public partial class Preview : UserControl {
        public Preview() {
            InitializeComponent();
        }
    }
}
