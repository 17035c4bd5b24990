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
        /// Preview control; its layout holds an empty grid so far.
        /// </summary>
        public Preview()
        {
            InitializeComponent();
        }
    }
}
