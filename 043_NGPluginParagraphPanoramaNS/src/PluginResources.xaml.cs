/*
 * Code-behind that loads a XAML resource dictionary; the factory reads its caption, summary and
 * category texts from it by key.
 */
using System.Windows;

namespace NGPluginParagraphPanoramaNS
{
    /// <summary>
    /// Interaktionslogik für PluginResources.xaml
    /// </summary>
    public partial class PluginResources : ResourceDictionary
    {
        public PluginResources()
        {
            InitializeComponent();
        }
    }
}
