/*
 * Keeps one lazily created copy of this XAML resource dictionary, so that connector code can look
 * up localized strings by key, such as "BadBaseFolder" and "SelectFolder".
 */
using System.Windows;

namespace NGUpload.ConnectorFile
{
    public partial class LanguageResources : ResourceDictionary
    {
        static LanguageResources instance;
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
