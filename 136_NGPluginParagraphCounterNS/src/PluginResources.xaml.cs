/*
 * Loads the counter plug-in's PluginResources.xaml dictionary on construction.
 */
using System.Windows;

namespace NGPluginParagraphCounterNS
{
	public partial class PluginResources : ResourceDictionary
	{
		public PluginResources()
		{
			InitializeComponent();
		}
	}
}
