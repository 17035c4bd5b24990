using System.Windows.Controls;

namespace NGPluginParagraphFactBoxNS
{
    /// <summary>
    /// Interaction logic for Preview.xaml: a static fact box sketch with no logic of its own.
    /// </summary>
    public partial class Preview : UserControl
    {
        public Preview()
        {
            InitializeComponent();
        }
    }
}
