using System.Windows;

namespace NGPluginTeaserInfoBoxNS
{
    /// <summary>
    /// Plugin resources
    /// </summary>
    public partial class PluginResources : ResourceDictionary
    {
        /// <summary>
        /// Created on first use and shared afterwards; XAML bindings and the plugin class all read
        /// the same dictionary.
        /// </summary>
        private static PluginResources instance;

        /// <summary>
        /// Gets an instance of this plugin resources.
        /// </summary>
        public static PluginResources Instance
        {
            get
            {
                // Lazy initialisation without locking; it assumes access from the UI thread.
                if (instance == null)
                {
                    instance = new PluginResources();
                }
                return instance;
            }
        }

        /// <summary>
        /// Private so that the loaded XAML resources exist only once, through Instance.
        /// </summary>
        private PluginResources()
        {
            InitializeComponent();
        }
    }
}
