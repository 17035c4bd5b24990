/*
 * Resource dictionary whose constructor loads the entries declared in its XAML.
 */
using System.Windows;

namespace NGPluginParagraphFlexMatrixNS
{
    public partial class PluginResources : ResourceDictionary
    {
        public PluginResources()
        {
            InitializeComponent();
        }
    }
}
