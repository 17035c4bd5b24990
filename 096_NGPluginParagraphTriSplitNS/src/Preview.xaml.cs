using System.Windows;
using System.Windows.Controls;

namespace NGPluginParagraphTriSplitNS
{
    /// <summary>
    /// Interaction logic for Preview.xaml
    /// </summary>
    public partial class Preview : UserControl
    {
        /// <summary>
        /// Static preview of three picture columns; the paragraph returns a new one each time.
        /// </summary>
        public Preview()
        {
            InitializeComponent();
        }
    }
}
