using System.Windows;

namespace NGPluginNavigationCommonHierarchicalNS
{
    public partial class PluginResources : ResourceDictionary
    {
        /// <summary>
        /// Loads PluginResources.xaml, which holds the texts the plugin reads, such as "caption".
        /// </summary>
        public PluginResources()
        {
            InitializeComponent();
        }
    }
}
