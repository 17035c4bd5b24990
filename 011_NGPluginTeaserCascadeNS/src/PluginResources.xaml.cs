/*
 * Loads the plugin's XAML resource dictionary on the first use of Instance and returns that same
 * object to every later caller.
 */
using System.Windows;

namespace NGPluginTeaserCascadeNS {

    public partial class PluginResources : ResourceDictionary {

        private static PluginResources instance;

        public static PluginResources Instance {
            get {
                if (instance == null)
                    instance = new PluginResources ();

                return instance;
            }
        }

        private PluginResources ()
        {
            InitializeComponent ();
        }
    }
}
