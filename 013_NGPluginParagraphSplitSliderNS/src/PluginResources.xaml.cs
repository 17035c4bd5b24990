/*
 * Loads the plugin's XAML resource dictionary used for factory texts.
 */
using System.Windows;

namespace NGPluginParagraphSplitSliderNS
{
	public partial class PluginResources : ResourceDictionary
	{
		public PluginResources()
		{
			InitializeComponent();
		}

	}
}
