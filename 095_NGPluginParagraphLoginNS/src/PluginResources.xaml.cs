/*
 * Holds the plugin's own resources, loaded from its XAML.
 */
using System.Windows;

namespace NGPluginParagraphLoginNS
{
    public partial class PluginResources : ResourceDictionary
    {
        public PluginResources()
        {
            InitializeComponent();
        }
    }
}
