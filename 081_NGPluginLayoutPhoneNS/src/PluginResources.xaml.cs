/*
 * Loads its XAML-defined resource dictionary, from which ContentContainer reads caption and
 * category strings.
 */
using System.Windows;
using System.Windows.Controls;

namespace NGPluginLayoutPhoneNS
{
    public partial class PluginResources : ResourceDictionary
    {
        public PluginResources()
        {
            InitializeComponent();
        }
    }

}
