/*
 * An empty UserControl code-behind; its content comes entirely from its XAML through
 * InitializeComponent.
 */
using System.Windows.Controls;

namespace NGPluginParagraphFactPanoNS
{
    /// <summary>
    /// UserControl
    /// </summary>
    public partial class Preview : UserControl
    {
        public Preview()
        {
            InitializeComponent();
        }
    }
}
