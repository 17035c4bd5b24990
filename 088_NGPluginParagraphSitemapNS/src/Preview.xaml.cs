using System.Windows;
using System.Windows.Controls;

namespace NGPluginParagraphSitemapNS
{
    /// <summary>
    /// Interaction logic for Preview.xaml
    /// </summary>
    public partial class Preview : UserControl
    {
        /// <summary>
        /// Static preview surface; the drawing does not reflect the paragraph's settings.
        /// </summary>
        public Preview()
        {
            InitializeComponent();
        }
    }
}
