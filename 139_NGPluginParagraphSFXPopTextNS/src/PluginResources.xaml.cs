/*
 * Loads the pop text plug-in's PluginResources.xaml dictionary on construction.
 */
using System.Windows;

namespace NGPluginParagraphSFXPopTextNS
{
    public partial class PluginResources : ResourceDictionary
    {
        public PluginResources()
        {
            InitializeComponent();
        }
    }
}
