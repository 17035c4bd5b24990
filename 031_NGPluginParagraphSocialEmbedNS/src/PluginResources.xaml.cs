/*
 * Resource dictionary of localized strings, created lazily as one shared Instance that the other
 * classes index by keys such as "factoryCaption".
 */
using System.Windows;

namespace NGPluginParagraphSocialEmbedNS
{
  /// <summary>
	/// Interaction logic for PluginResources.xaml
	/// </summary>
	public partial class PluginResources : ResourceDictionary
	{
		static PluginResources instance;

		public PluginResources ()
		{
			InitializeComponent ();
		}

    public static PluginResources Instance {
      get {
        if (instance == null)
          instance = new PluginResources ();
        return instance;
      }
    }
  }
}
