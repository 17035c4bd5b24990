using System.Windows;

namespace NGPluginParagraphZoomNS
{
    /// <summary>
    /// Interaction logic for PluginResources.xaml
    /// </summary>
    public partial class PluginResources : ResourceDictionary
    {
        /// <summary>
        /// Loads the localized strings from the XAML dictionary.
        /// </summary>
        public PluginResources()
        {
            InitializeComponent();
        }
    }
}
