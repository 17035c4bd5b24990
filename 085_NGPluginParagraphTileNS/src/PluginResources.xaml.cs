using System.Windows;

namespace NGPluginParagraphTileNS
{
    /// <summary>
    /// String table the three tile factories read their captions from.
    /// </summary>
    public partial class PluginResources : ResourceDictionary
    {
        public PluginResources()
        {
            InitializeComponent();
        }
    }
}
