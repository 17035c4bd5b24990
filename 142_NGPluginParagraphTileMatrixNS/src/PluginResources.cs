/*
 * Loads the plugin's XAML resource dictionary, whose keyed strings supply the factory's captions
 * and summary.
 */
using System.Windows;
using System.Windows.Controls;

using ZalvaRo;
using ZalvaRo.UI;

namespace NGPluginParagraphTileMatrixNS
{
    public partial class PluginResources : ResourceDictionary
    {
        public PluginResources()
        {
            InitializeComponent();
        }
    }
}
