/*
 * Holds the plugin's XAML resource dictionary as one shared instance, created on first access
 * through Instance; other code reads localized strings from it by key.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;

namespace NGPluginTypographyNS
{
    public partial class PluginResources : ResourceDictionary
    {
        /// <summary>
        /// Private, so Instance is the only way to obtain the dictionary.
        /// </summary>
        private PluginResources()
        {
            this.InitializeComponent();
        }

        static PluginResources instance;
        public static PluginResources Instance
        {
            get
            {
                if(instance == null)
                {
                    instance = new PluginResources();
                }
                return instance;
            }
        }
    }
}
