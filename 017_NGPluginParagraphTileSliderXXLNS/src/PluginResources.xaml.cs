/*
 * Loads the XAML resource dictionary whose string entries the factory reads by key.
 */
using System.Windows;

namespace NGPluginParagraphTileSliderXXLNS
{
	public partial class PluginResources : ResourceDictionary
	{
		public PluginResources()
		{
			InitializeComponent();
		}
	}
}
