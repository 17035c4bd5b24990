/*
 * Loads this plugin's XAML resource dictionary whenever an instance is constructed.
 */
using System.Windows;

namespace NGPluginParagraphTileVideoNS
{
    public partial class PluginResources : ResourceDictionary
    {
        public PluginResources()
        {
            InitializeComponent();
        }
    }
}
