using System.Windows;
using System.Windows.Controls;
using ZalvaRoConnector;
using ZalvaRoConnectorUI;

namespace NGPluginParagraphTriSplitNS
{
    /// <summary>
    /// Interaction logic for Preview.xaml
    /// </summary>
    public partial class Preview : UserControl
    {
        /// <summary>
        /// Placeholder preview with an empty grid; the paragraph returns a new one each time.
        /// </summary>
        public Preview()
        {
            InitializeComponent();
        }
    }
}
