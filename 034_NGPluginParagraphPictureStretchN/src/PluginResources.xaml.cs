/*
 * Resource dictionary whose constructor loads all entries declared in its XAML.
 */
using System.Windows;

namespace NGPluginParagraphPictureStretchNS
{
    public partial class PluginResources : ResourceDictionary
    {
        public PluginResources()
        {
            InitializeComponent();
        }
    }
}
