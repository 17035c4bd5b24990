/*
 * Code-behind that loads the plugin's XAML resource dictionary when it is constructed.
 */
using System.Windows;

namespace NGPluginNavigationHorizontalNS
	{
	public partial class PluginResources : ResourceDictionary
		{
		public PluginResources ()
			{
			InitializeComponent ();
			}
		}
	}
