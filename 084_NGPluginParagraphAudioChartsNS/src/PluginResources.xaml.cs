using System.Windows;

namespace NGPluginParagraphAudioChartsNS
{
    /// <summary>
    /// String table the factory reads its captions from.
    /// </summary>
    public partial class PluginResources : ResourceDictionary
    {
        public PluginResources()
        {
            InitializeComponent();
        }
    }
}
