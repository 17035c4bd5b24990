/*
 * Fills this resource dictionary from its paired XAML when constructed.
 */
using System.Windows;

namespace NGPluginParagraphProSliderNS
{
    public partial class PluginResources : ResourceDictionary
    {
        public PluginResources()
        {
            InitializeComponent();
        }
    }
}
