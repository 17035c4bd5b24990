using ZalvaRo;
using System.Windows;
using System.Windows.Controls;

namespace NGPluginParagraphAudioChartsNS
{
    /// <summary>
    /// Interaction logic for Preview.xaml
    /// </summary>
    public partial class Preview : UserControl
    {
        /// <summary>
        /// Preview control: a static picture of a title list.
        /// </summary>
        public Preview()
        {
            InitializeComponent();
        }
    }
}
