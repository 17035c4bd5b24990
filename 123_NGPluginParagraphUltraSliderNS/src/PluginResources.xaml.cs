/*
 * Builds the plug-in's resource dictionary by loading its XAML markup.
 */
using System.Windows;

namespace NGPluginParagraphUltraSliderNS
{
    public partial class PluginResources : ResourceDictionary
    {
        public PluginResources()
        {
            InitializeComponent();
        }
    }
}
