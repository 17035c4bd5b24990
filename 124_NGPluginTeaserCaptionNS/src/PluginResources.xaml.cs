/*
 * Builds a single resource dictionary from its XAML on first use of Instance, then hands that same
 * object to every later caller.
 */
using ZalvaRo;
using System.Windows;

namespace NGPluginTeaserCaptionNS
{
    /// <summary>
    /// Interaction logic for PluginResources.xaml
    /// </summary>
    public partial class PluginResources : ResourceDictionary
    {
        static PluginResources instance;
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
        /// Private, so instances come only through Instance.
        /// </summary>
        private PluginResources()
        {
            InitializeComponent();
        }
    }
}
