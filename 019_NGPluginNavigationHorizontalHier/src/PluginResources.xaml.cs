/*
 * Loads the plugin's XAML resource dictionary, where Caption reads its "caption" entry.
 */
using System.Windows;

namespace NGPluginNavigationHorizontalHierarchicalNS
{
    public partial class PluginResources : ResourceDictionary
    {
        public PluginResources()
        {
            InitializeComponent();
        }

    }
}
