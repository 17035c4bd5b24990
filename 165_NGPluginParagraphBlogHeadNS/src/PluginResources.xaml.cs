/*
 * A single shared resource dictionary that other plugin classes look up by key, for example for
 * factory captions and the default author name.
 */
using System.Windows;
using ZalvaRo;

namespace NGPluginParagraphBlogHeadNS
{
    /// <summary>
    /// Interaktionslogik für Ressourcen.xaml
    /// </summary>
    public partial class PluginResources : ResourceDictionary
    {
        public PluginResources()
        {
            InitializeComponent();
        }

        private static PluginResources instance;
        public static PluginResources Instance
        {
            get
            {
                // The dictionary is built on first access; later calls return the same instance.
                if (instance == null)
                    instance = new PluginResources();
                return instance;
            }
        }
    }
}
