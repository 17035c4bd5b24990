using System.Windows.Controls;

namespace NGPluginParagraphShareNS
{
    /// <summary>
    /// Interaction logic for Preview.xaml: a static row of share buttons with no logic of its own.
    /// </summary>
    public partial class Preview : UserControl
    {
        public Preview()
        {
            InitializeComponent();
        }
    }
}
