/*
 * Loads the image map plug-in's PluginResources.xaml dictionary on construction.
 */
using System.Windows;

namespace NGPluginParagraphImageMapNS
{
	public partial class PluginResources : ResourceDictionary
	{
		public PluginResources()
		{
			InitializeComponent();
		}
	}
}
