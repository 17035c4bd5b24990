/*
 * Holds the plugin's XAML resources as one lazily created, shared dictionary, from which the
 * plugin class reads its caption and preview template.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;

namespace NGPluginTeaserPictureEdgeNS
{
    /// <summary>
    /// Interaction logic for PluginResources.xaml
    /// </summary>
    public partial class PluginResources : ResourceDictionary
    {
        private static PluginResources instance;

        public static PluginResources Instance
        {
            get
            {
                // The instance is created on first access, and later calls return the same one, so
                // the XAML is loaded once.
                if (instance == null)
                {
                    instance = new PluginResources();
                }

                return instance;
            }
        }

        private PluginResources()
        {
            this.InitializeComponent();
        }
    }
}
