/*
 * Loads the plugin's XAML resource dictionary that ContentContainer reads by key.
 */
using System.Windows;

namespace NGPluginLayoutFlexRNS
{
	public partial class PluginResources : ResourceDictionary
	{
		public PluginResources()
		{
			InitializeComponent();
		}
	}
}
