/*
 * Lazily creates one shared resource dictionary, filled from its markup by InitializeComponent,
 * from which the plugin reads its caption and preview template by key.
 */
using System.Windows;

namespace NGPluginTeaserSplitNS
{
    public partial class PluginResources : ResourceDictionary
    {
      private static PluginResources instance;
      public static PluginResources Instance {
        get {
          if (instance == null)
            instance = new PluginResources();
          return instance;
        }
      }

      private PluginResources()
      {
        InitializeComponent();
      }
    }   
}
