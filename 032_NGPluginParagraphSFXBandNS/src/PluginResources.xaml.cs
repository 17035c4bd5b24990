/*
 * Resource dictionary whose constructor loads the entries declared in its XAML.
 */
using System.Windows;

namespace NGPluginParagraphSFXBandNS
{
    public partial class PluginResources : ResourceDictionary
    {
        public PluginResources()
        {
            InitializeComponent();
        }
    }
}
