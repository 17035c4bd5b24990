using System.Windows;

namespace NGPluginParagraphSocialNS
{
    public partial class PluginResources : ResourceDictionary
    {
        public PluginResources()
        {

            // Loads the XAML dictionary, which holds no entries of its own.
            InitializeComponent();
        }

       
    }
}
