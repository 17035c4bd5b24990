/*
 * Resource dictionary that fills itself from its companion XAML when constructed.
 */
using System.Windows;

namespace NGPluginParagraphMultiColumnTextNS
{
    public partial class PluginResources : ResourceDictionary
    {
        public PluginResources()
        {
            InitializeComponent();
        }
    }
}
