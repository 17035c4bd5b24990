using System.Windows;

namespace NGPluginParagraphIFrameNS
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
