/*
 * Loads the fact box plug-in's PluginResources.xaml dictionary on construction.
 */
using System.Windows;

namespace NGPluginParagraphFactBoxNS
{
    public partial class PluginResources : ResourceDictionary
    {
        public PluginResources()
        {
            InitializeComponent();
        }
    }
}
