/*
 * Resource dictionary loaded from its XAML and shared as one lazily created instance.
 */
using System.Windows;

namespace NGPluginTeaserTileFrameNS
{
    public partial class PluginResources : ResourceDictionary
    {
        private static PluginResources instance;

        public static PluginResources Instance
        {
            get
            {
                // Created on first access and reused afterwards; the private constructor leaves
                // Instance as the only way to get one.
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
