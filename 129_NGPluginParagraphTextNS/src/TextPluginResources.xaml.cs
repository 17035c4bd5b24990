/*
 * Resource dictionary that supplies the factory's caption, summary and category strings by key.
 */
using System.Windows;

namespace NGPluginParagraphTextNS
{
    public partial class PluginResources : ResourceDictionary
    {
        public PluginResources()
        {
            // Loads the entries declared in the paired XAML markup.
            InitializeComponent();
        }
    }
}
