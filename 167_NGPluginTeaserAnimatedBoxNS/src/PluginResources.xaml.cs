/*
 * Lazily loads the plugin's XAML resource dictionary once and shares that instance for caption and
 * template lookups.
 */
using System.Windows;

namespace NGPluginTeaserAnimatedBoxNS
{
    public partial class PluginResources : ResourceDictionary
    {
        private static PluginResources instance = null;

        public static PluginResources Instance
        {
            get
            {
                // Created on first access; later calls reuse the same object.
                if (instance == null)
                {
                    instance = new PluginResources();
                }
                return (instance);
            }
        }

        private PluginResources()
        {
            InitializeComponent();
        }
    }
}
