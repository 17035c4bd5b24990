/*
 * Loads the brush resource dictionary from its XAML and hands out one shared copy through
 * Instance, which is built on the first read.
 */
using System.Windows;

namespace NGPluginLayoutFlexRNS
{
    /// <summary>
    /// Interaktionslogik für DictionaryElementBrushes.xaml
    /// </summary>
    public partial class DictionaryElementBrushes : ResourceDictionary
    {
        private static DictionaryElementBrushes instance;
        public static DictionaryElementBrushes Instance
        {
            get
            {
                if (instance==null) {
                    instance = new DictionaryElementBrushes();
                }
                return instance;
            }
        }

        /// <summary>
        /// Public, so callers can still create separate copies besides the shared Instance.
        /// </summary>
        public DictionaryElementBrushes()
        {
            InitializeComponent();
        }
    }

}
