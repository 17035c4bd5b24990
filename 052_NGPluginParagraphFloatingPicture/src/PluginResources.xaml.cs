/*
 * Fills this resource dictionary from its paired XAML markup when constructed.
 */
using System.Windows;

namespace NGPluginParagraphFloatingPicturesNS
{
    public partial class PluginResources : ResourceDictionary
    {
        public PluginResources()
        {
            InitializeComponent();
        }
    }
}
