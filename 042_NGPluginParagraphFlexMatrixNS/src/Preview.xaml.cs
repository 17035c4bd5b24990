using System.Windows.Controls;

namespace NGPluginParagraphFlexMatrixNS
{
    /// <summary>
    /// Interaction logic for Preview.xaml: a static matrix sketch with no logic of its own.
    /// </summary>
    public partial class Preview : UserControl
    {
        public Preview()
        {
            InitializeComponent();
        }
    }
}
