using System.Windows;

namespace NGPluginParagraphSocialNS
{
    public partial class PluginResources : ResourceDictionary
    {
        public PluginResources()
        {

            // Loads the XAML dictionary with the factory captions.
            InitializeComponent();
        }

       
    }
}
