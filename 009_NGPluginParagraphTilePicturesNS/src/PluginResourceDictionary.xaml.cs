/*
 * Code-behind for the plugin's resource dictionary. InitializeComponent loads its XAML-defined
 * entries.
 */
using System.Windows;
using System.Windows.Automation;
using System.Windows.Controls;

namespace NGPluginParagraphTilePicturesNS
{
    public partial class PluginResources : ResourceDictionary
    {
        public PluginResources()
        {
            InitializeComponent();
        }
    }
}
