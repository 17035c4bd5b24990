/*
 * Resource dictionary from XAML holding the factory's caption, summary and category strings.
 */
using System.Windows;

namespace NGPluginParagraphTriSplitNS
{
    public partial class PluginResources : ResourceDictionary
    {
        public PluginResources()
        {
            InitializeComponent();
        }
    }
}
