/*
 * Describes a picture teaser plugin to the host: caption and preview template come from the shared
 * PluginResources dictionary, and ShowConfigUI passes the configuration and Session to
 * WindowEditConfig, which writes accepted edits into that dictionary.
 */
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Windows;

using ZalvaRo;

namespace NGPluginTeaserWowNS
{
	public class NGPluginTeaserWow : IPluginTeaser
	{
		// Constants
		private const string PluginName = "NGPluginTeaserWow";

		// IPlugin
		public string Caption => (string)PluginResources.Instance[@"resourceCaption"];
		public string Name { get { return PluginName; } }
		public string Author => "Example Software GmbH";
		public bool IsConfigurable => true;
		public NGSession Session { get; set; }

		public bool ShowConfigUI(Dictionary<string, string> configuration,System.Windows.Window owner)
		{
			return WindowEditConfig.Show(configuration, Session,owner);
		}

		// IPluginPicture
		public DataTemplate PreviewTemplate => PluginResources.Instance[@"previewTemplate"] as DataTemplate;

		// Others
		public static string HelpFileHelper
		{
			get
			{
				// An assembly named X loaded from folder D yields D\X.chm, so the help file must
				// sit beside the plugin.
				string path = Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().Location);
				string file = System.Reflection.Assembly.GetExecutingAssembly().GetName().Name;
				return Path.Combine(path, file + @".chm");
			}
		}

		public int Merit => 50;
	}
}
