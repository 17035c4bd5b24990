using System.Windows;

namespace NGPluginParagraphPHPNS
{
    public partial class PluginResources : ResourceDictionary
    {
        /// <summary>
        /// Loads the XAML string table read by the factory's captions and by the editor's file
        /// dialogs (merged into the editor's resources).
        /// </summary>
        public PluginResources()
        {
            InitializeComponent();
        }
    }
}
