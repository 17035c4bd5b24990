/*
 * Exposes the plugin to the host through IPluginTeaser. Caption and preview template are read by
 * key from the shared PluginResources dictionary, and ShowConfigUI hands the host's configuration
 * dictionary and Session to the WindowEditConfig dialog, returning whether the user accepted.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Windows;
using ZalvaRo;
using System.IO;

namespace NGPluginTeaserSplitNS
{
    public class NGPluginTeaserSplit : IPluginTeaser
    {
        private const string PluginName = "NGPluginTeaserSplit";

        public string Caption => (String)PluginResources.Instance["resourceCaption"];
        public string Name => PluginName;
        public string Author => "Example Plugin Vendor";
        public bool IsConfigurable => true;
        public NGSession Session { get; set; }

        public bool ShowConfigUI(Dictionary<string, string> configuration, Window owner)
        {
            return WindowEditConfig.Show(configuration, Session, owner);
        }

        public DataTemplate PreviewTemplate => PluginResources.Instance["previewTemplate"] as DataTemplate;

        public int Merit => 50;

        public static String HelpFileHelper
        {
            get
            {
                // Places the help file beside the loaded assembly and names it after the
                // assembly's simple name, e.g. an assembly named NGPluginTeaserSplit loaded from a
                // Plugins folder gives Plugins\NGPluginTeaserSplit.chm.
                string strFolder = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
                string strFile = Assembly.GetExecutingAssembly().GetName().Name;
                return Path.Combine(strFolder, strFile + ".chm");
            }
        }
    }
}
