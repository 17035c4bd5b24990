using System.Windows;

namespace NGPluginLayoutFlexNS
{
    public partial class PluginResources : ResourceDictionary
    {
        /// <summary>
        /// Loads the captions and category names that the plug-in and its elements look up by key.
        /// </summary>
        public PluginResources()
        {
            InitializeComponent();
        }
    }
}
