using System.Windows;

namespace NGPluginUnderConstructionNS
{
    public partial class PluginResources : ResourceDictionary
    {
        /// <summary>
        /// One shared dictionary with the default texts, created on first use.
        /// </summary>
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

        private PluginResources()
        {
            this.InitializeComponent();
        }
    }
}
