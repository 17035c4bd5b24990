/*
 * Loads the plugin's XAML resources that supply the factory's caption strings.
 */
using System.Windows;

namespace NGPluginParagraphTextPictureSplitNS
{
	public partial class PluginResources : ResourceDictionary
	{
		public PluginResources()
		{
			InitializeComponent();
		}
	}
}
