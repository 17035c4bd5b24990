/*
 * Loads the compiled XAML resource dictionary from which the plugin reads its caption.
 */
using System.Windows;
using System.Windows.Markup;


namespace NGPluginNavigationDropDownNS
{
    public partial class PluginResources : ResourceDictionary
    {
        public PluginResources()
        {
            InitializeComponent();
        }
    }
}
