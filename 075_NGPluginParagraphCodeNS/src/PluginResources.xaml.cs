/*
 * Code-behind for the plugin's XAML resource dictionary; the constructor loads its markup.
 */
using System.Windows;

namespace NGPluginParagraphCodeNS
{
    public partial class PluginResources : ResourceDictionary
    {
        public PluginResources()
        {
            InitializeComponent();
        }
    }
}
