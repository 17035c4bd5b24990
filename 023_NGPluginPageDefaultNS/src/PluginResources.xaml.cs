using System.Windows;

namespace NGPluginPageDefaultNS
{
    public partial class PluginResources : ResourceDictionary
    {
        /// <summary>
        /// Loads PluginResources.xaml with the factory texts and the captions of the paragraph
        /// streams.
        /// </summary>
        public PluginResources()
        {
            InitializeComponent();
        }
    }
}
