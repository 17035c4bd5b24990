/*
 * Plugin resource dictionary loaded from its XAML, with an optional single instance created lazily
 * through Instance.
 */
using System.Windows;
using System.Windows.Controls;

namespace NGPluginParagraphFormNS
{
  public partial class PluginResources : ResourceDictionary
  {
    static PluginResources instance;
    public static PluginResources Instance
    {
      get
      {
        if (instance == null)
          instance = new PluginResources();
        return instance;
      }
    }

    public PluginResources()
    {
      InitializeComponent();
    }
  }
}
