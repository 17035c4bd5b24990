/*
 * A user control with no logic of its own; the constructor only loads the content defined in its
 * markup.
 */
using ZalvaRo.UI;
using System.Windows;
using System.Windows.Controls;

namespace NGPluginLayoutFlexNS
{
    /// <summary>
    /// Interaktionslogik für MainContainerBackground.xaml
    /// </summary>
    public partial class MainContainerBackground : UserControl
    {
        public MainContainerBackground()
        {
            InitializeComponent();
        }
    }
}
