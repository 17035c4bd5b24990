/*
 * Holds a resource dictionary loaded from its XAML markup, built at most once and shared through
 * Instance.
 */
using System.Windows;
using System.Windows.Controls;

namespace NGPluginbuttonStylesBasicNS
{
    /// <summary>
    /// Interaction logic for StyleDictionary.xaml
    /// </summary>
    public partial class StyleDictionary : ResourceDictionary
    {
        //Singleton pattern
        private static StyleDictionary instance;

        private StyleDictionary()
        {
            InitializeComponent();
        }

        public static StyleDictionary Instance
        {
            get
            {
                // The dictionary is created on the first access, and every later read returns that
                // same object.
                if (instance == null)
                {
                    instance = new StyleDictionary();
                }
                return instance;
            }
        }
    }
}
