/*
 * Holds one lazily created ResourceDictionary loaded from its XAML; the constructor is private, so
 * Instance is the only way to get it, and later reads return the same object.
 */
using System.Windows;

namespace ZalvaRo.UI
{
    public partial class LanguageResources : ResourceDictionary
    {
        private static LanguageResources instance = null;

        public static LanguageResources Instance
        {
            get
            {
                if (instance == null)
                    instance = new LanguageResources();
                return instance;
            }
        }

        private LanguageResources()
        {
            InitializeComponent();
        }
    }
}
