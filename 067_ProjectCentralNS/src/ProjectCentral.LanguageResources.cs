/*
 * Lazily creates one shared LanguageResources dictionary on the first read of Instance and returns
 * that same object afterward; the private constructor loads its entries through
 * InitializeComponent.
 */
using System.Windows;

namespace ProjectCentralNS
{
    /// <summary>
    /// Interaction logic for LanguageResources.xaml
    /// </summary>
    public partial class LanguageResources : ResourceDictionary
    {
        private static LanguageResources instance = null;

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
