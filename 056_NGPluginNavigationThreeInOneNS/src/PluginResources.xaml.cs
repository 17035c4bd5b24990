/*
 * Code-behind that loads the plugin's XAML resource dictionary, including the caption text.
 */
using System.Windows;

namespace NGPluginNavigationThreeInOneNS
{
	public partial class PluginResources : ResourceDictionary
	{
		public PluginResources()
		{
			InitializeComponent();
		}
	}
}
