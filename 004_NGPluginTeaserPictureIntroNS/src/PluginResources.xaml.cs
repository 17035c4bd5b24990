/*
 * Loads the plugin's XAML resource dictionary on first access to Instance and returns that same
 * object on later calls, so caption and template lookups all read one loaded copy; the private
 * constructor keeps other code from creating more.
 */
using System.Windows;

namespace NGPluginTeaserPictureIntroNS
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
