/*
 * Exposes one lazily created, shared copy of the XAML resource dictionary; the private constructor
 * forces all access through Instance, which loads the markup on first use.
 */
using System.Windows;

namespace NGPluginTeaserPictureCaptionNS
{
    public partial class PluginResources : ResourceDictionary
    {
        private static PluginResources instance;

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

        private PluginResources()
        {
            InitializeComponent();
        }
    }
}
