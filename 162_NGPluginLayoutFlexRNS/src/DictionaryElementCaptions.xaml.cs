/*
 * Loads the caption resource dictionary from its XAML, keeps one shared copy built on first use,
 * and exposes one static caption string per footer element type.
 */
using System.Windows;

namespace NGPluginLayoutFlexRNS
{
    /// <summary>
    /// Interaktionslogik für DictionaryElementCaptions.xaml
    /// </summary>
    public partial class DictionaryElementCaptions : ResourceDictionary
    {
        private static DictionaryElementCaptions instance;
        public static DictionaryElementCaptions Instance
        {
            get
            {
                if (instance==null) {
                    instance = new DictionaryElementCaptions();
                }
                return instance;
            }
        }

        /// <summary>
        /// Each caption is looked up with the element's Type as the resource key, so the XAML must
        /// hold a string under that type key. A missing key gives null from the indexer, and the
        /// cast passes it on as null. A value that is not a string throws InvalidCastException.
        /// </summary>
        public static string NGCustomFooterElementText => (string)Instance[typeof(NGCustomFooterElementText)];
        public static string NGCustomFooterElementPicture => (string)Instance[typeof(NGCustomFooterElementPicture)];
        public static string NGCustomFooterElementPages => (string)Instance[typeof(NGCustomFooterElementPages)];
        /// <summary>
        /// No caption accessor is defined for the line element, although the icon table has an
        /// entry for it.
        /// </summary>
        public static string NGCustomFooterElementFoldersAndPages => (string)Instance[typeof(NGCustomFooterElementFoldersAndPages)]; 

        public static string NGCustomFooterElementContact => (string)Instance[typeof(NGCustomFooterElementContact)];

        public DictionaryElementCaptions()
        {
            InitializeComponent();
        }
    }

}
