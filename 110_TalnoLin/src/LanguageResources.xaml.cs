/*
 * Creates one shared instance of this XAML resource dictionary on first use, so other code can
 * look up entries by key through Instance.
 */
using System.Windows;

namespace TalnoLin
{
    /// <summary>
    /// Interaction logic for LanguageResources.xaml
    /// </summary>
    public partial class LanguageResources : ResourceDictionary
    {
        private static LanguageResources instance;

        /// <summary>
        /// Gets the language resources.
        /// </summary>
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

        /// <summary>
        /// Private, so Instance is the only way to get an instance.
        /// </summary>
        private LanguageResources()
        {
            InitializeComponent();
        }
    }
}
