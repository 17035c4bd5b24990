/*
 * Lazily creates one shared instance on first access to Instance and returns that same instance
 * after; the private constructor keeps other code from making more.
 */
using System.Windows;

namespace NGPluginParagraphLoginNS
{
    public partial class LanguageResources : ResourceDictionary
    {
        private static LanguageResources instance;

        public static LanguageResources Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new LanguageResources();
                }
                return instance;
            }
        }

        private LanguageResources()
        {
            InitializeComponent();
        }
    }
}
