/*
 * Describes a configurable teaser plugin to the host. Its caption and preview template are looked
 * up by key in the shared PluginResources dictionary. Configuration editing is passed to the
 * WindowEditConfig dialog with the Session the host assigns.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using ZalvaRo;
using ZalvaRo.UI;

namespace NGPluginTeaserCaptionSummaryNS
{
	public class NGPluginTeaserCaptionSummary : IPluginTeaser
	{
		private const string PluginName = "NGPluginTeaserCaptionSummary";
		public string Caption
		{
			// The direct cast throws if the resource is not a string, while the template lookup
			// below uses "as" and yields null instead.
			get { return (string)PluginResources.Instance["resourceCaption"]; }
		}

		public string Name
		{
			get {return PluginName; }
		}

		public string Author
		{
			get { return "Example Software Company"; }
		}

		public bool IsConfigurable
		{
			get {return true;}	
		}

		public NGSession Session { get; set; }

		public bool ShowConfigUI(Dictionary<string, string> configuration, Window owner)
		{
			// The dialog edits the given dictionary in place and returns true only when the user
			// confirms with OK.
			return WindowEditConfig.Show(configuration, Session, owner);
		}

		public DataTemplate PreviewTemplate
		{
			get
			{
				return PluginResources.Instance["previewTemplate"] as DataTemplate;
			}
		}

		public Int32 Merit
		{
			get { return 90; }
		}
	}
}
