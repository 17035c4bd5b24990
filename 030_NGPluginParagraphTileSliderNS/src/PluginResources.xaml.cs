/*
 * Resource dictionary that fills itself from its companion XAML on construction.
 */
using System.Windows;

namespace NGPluginParagraphTileSliderNS
{
    public partial class PluginResources : ResourceDictionary
    {
        public PluginResources()
        {
            InitializeComponent();
        }
    }
}
