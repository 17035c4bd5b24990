/*
 * Preview control for the paragraph, built from its XAML.
 */
using System.Windows.Controls;

namespace NGPluginParagraphLoginNS
{
    public partial class Preview : UserControl
    {
        public Preview()
        {
            InitializeComponent();
        }
    }
}
