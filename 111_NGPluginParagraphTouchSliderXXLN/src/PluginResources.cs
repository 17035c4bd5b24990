/*
 * Resource dictionary whose entries come from its XAML part, loaded by InitializeComponent.
 */
using System.Windows;

namespace NGPluginParagraphTouchSliderXXLNS
{
    public partial class PluginResources : ResourceDictionary
    {
        public PluginResources()
        {
            InitializeComponent();
        }
    }
}
