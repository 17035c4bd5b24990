/*
 * Loads the plugin's resource dictionary of localized strings.
 */
using System.Windows;

namespace NGPluginParagraphPuzzleNS
{
  public partial class PluginResources : ResourceDictionary
  {
    public PluginResources()
    {
      InitializeComponent();
    }
  }
}
