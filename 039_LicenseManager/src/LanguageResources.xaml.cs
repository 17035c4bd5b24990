using System.Windows;

namespace LicenseManager
{
    /// <summary>
    /// Interaction logic for LanguageResources.xaml
    /// </summary>
    public partial class LanguageResources : ResourceDictionary
    {
        public LanguageResources()
        {
            InitializeComponent();
        }
    }
}
