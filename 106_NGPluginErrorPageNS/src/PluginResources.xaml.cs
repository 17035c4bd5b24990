// http://msdn.microsoft.com/en-us/library/aa970049.aspx
// http://msdn.microsoft.com/en-us/library/system.windows.resourcedictionary.develop.aspx

using System.Windows;
namespace NGPluginErrorPageNS
{
  public partial class PluginResources : ResourceDictionary
  {
    private static PluginResources instance = null;

    /// <summary>
    /// Builds the dictionary on first use and returns that same instance afterwards, so the XAML
    /// resources load once.
    /// </summary>
    public static PluginResources Instance
    {
      get
      {
        if (instance == null)
        {
          instance = new PluginResources();
        }
        return instance;
      }
    }

    /// <summary>
    /// Private so instances come only through Instance; InitializeComponent loads the entries from
    /// the XAML.
    /// </summary>
    private PluginResources()
    {
      this.InitializeComponent();
    }
  }
}
