using System.Windows;

namespace NGPluginEyecatcherGalleryNS
{
    /// <summary>
    /// Texts of the plug-in (PluginResources.xaml); the plug-in keeps its own instance.
    /// </summary>
    public partial class PluginResources : ResourceDictionary
    {
        public PluginResources()
        {
            InitializeComponent();
        }
    }
}
