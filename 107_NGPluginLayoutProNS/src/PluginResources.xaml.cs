/*
 * Loads the plugin's resource dictionary, which supplies the caption string.
 */
namespace NGPluginLayoutProNS
{
	public partial class PluginResources
	{
		public PluginResources()
		{
			InitializeComponent();
		}
	}
}
