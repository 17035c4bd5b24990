/*
 * Resource dictionary that fills itself from its companion XAML when constructed.
 */
using System.Windows;

namespace NGPluginParagraphTwoInOneGalleryNS
{
    public partial class PluginResources : ResourceDictionary
    {
        public PluginResources()
        {
            InitializeComponent();
        }
    }
}
