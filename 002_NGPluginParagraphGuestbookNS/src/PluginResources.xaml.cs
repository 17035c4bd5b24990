/*
 * Code-behind for a resource dictionary that is created lazily and shared through Instance. The
 * factory, the paragraph and a converter read localized strings from it by key.
 */
using System.Windows.Markup;
using System.Windows;

namespace NGPluginParagraphGuestbookNS
{
    /// <summary>
    /// Interaction logic for PluginResources.xaml
    /// </summary>
    public partial class PluginResources : ResourceDictionary
    {
        private static PluginResources instance = null;

        //
        // Do not change this code!
        //
        public static PluginResources Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new PluginResources();
                }
                return instance;
            }
        }

        public PluginResources()
        {
            // Loads the dictionary's XAML contents into this instance.
            InitializeComponent();
        }
    }
}
