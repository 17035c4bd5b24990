/*
 * Resource dictionary whose constructor loads the entries declared in its XAML.
 */
using System.Windows;

namespace NGPluginParagraphTeaserNS
{
    public partial class PluginResources : ResourceDictionary
    {
        public PluginResources()
        {
            InitializeComponent();
        }
    }
}
