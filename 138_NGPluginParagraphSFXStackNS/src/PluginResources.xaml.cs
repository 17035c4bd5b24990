/*
 * Loads the picture stack plug-in's PluginResources.xaml dictionary on construction.
 */
using System.Windows;

namespace NGPluginParagraphSFXStackNS
{
  public partial class PluginResources : ResourceDictionary
  {
    public PluginResources()
    {
      InitializeComponent();
    }
  }
}
