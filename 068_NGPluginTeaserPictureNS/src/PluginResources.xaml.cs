/*
 * Holds the plugin's XAML resource dictionary as one lazily built instance, so every key lookup
 * shares the resources loaded once by InitializeComponent.
 */
using System.Windows;
using System.Windows.Controls;

namespace NGPluginTeaserPictureNS
{
    /// <summary>
    /// Interaktionslogik für PluginResources.xaml
    /// </summary>
    public partial class PluginResources : ResourceDictionary
    {
        private static PluginResources instance = null;

        public static PluginResources Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new PluginResources();
                }

                return instance;
            }
        }

        /// <summary>
        /// Private, so Instance is the only way to obtain the dictionary.
        /// </summary>
        private PluginResources()
        {
            InitializeComponent();
        }
    }
}
