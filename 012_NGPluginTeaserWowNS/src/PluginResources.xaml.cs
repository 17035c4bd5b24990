/*
 * Holds one resource dictionary built from the companion XAML, created on first access to
 * Instance.
 */
using System.Windows;

namespace NGPluginTeaserWowNS
{
    public partial class PluginResources: ResourceDictionary
    {
        // Singelton
        private static PluginResources instance = null;
        public static PluginResources Instance {
             get {
                // Later calls reuse this object, so InitializeComponent runs once.
                if (instance == null)
                    instance = new PluginResources();
                return instance;
            }
        }

        // Constructor
        private PluginResources()
	    {
		    InitializeComponent();
	    }	
    }
}
