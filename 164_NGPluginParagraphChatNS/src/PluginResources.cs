/*
 * Gives one lazily created resource dictionary, loaded from its XAML, that the plugin's code reads
 * for texts by key.
 */
using System.Windows;

namespace NGPluginParagraphChatNS
{
    /// <summary>
    /// Interaktionslogik für PluginResources.xaml
    /// </summary>
    public partial class PluginResources : ResourceDictionary
    {
        private static PluginResources instance;

        /// <summary>
        /// Private so that instances come only from Instance. InitializeComponent loads the
        /// dictionary's entries.
        /// </summary>
        private PluginResources()
        {
            InitializeComponent();
        }

        public static PluginResources Instance
        {
            get
            {
                // Created on first access and then reused for every later call.
                if (instance == null)
                {
                    instance = new PluginResources();
                }

                return instance;
            }
        }
    }
}
