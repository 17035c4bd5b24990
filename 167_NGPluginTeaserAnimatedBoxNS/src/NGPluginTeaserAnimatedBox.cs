/*
 * Exposes the animated-box teaser plugin to its host. It supplies a fixed name, vendor and merit,
 * and looks up its caption and preview template in the shared PluginResources dictionary.
 * Configuration hands the host's string dictionary to WindowEditConfig, and that dialog's help
 * command reuses the static help path.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using ZalvaRo;

namespace NGPluginTeaserAnimatedBoxNS
{
    public class NGPluginTeaserAnimatedBox : IPluginTeaser
    {
        private const String PluginName = "NGPluginTeaserAnimatedBox";

        public String Caption
        {
            get { return ((string)PluginResources.Instance["resourceCaption"]); }
        }

        public String Name
        {
            get { return PluginName; }
        }

        public String Author
        {
            get { return "Example Plugin Vendor"; }
        }

        public bool IsConfigurable
        {
            get { return true; }
        }

        public NGSession Session { get; set; }

        public bool ShowConfigUI(Dictionary<string, string> configuration, Window owner)
        {
            // Opens the dialog modally over owner and edits the dictionary in place. True means
            // the user confirmed with OK.
            bool result = WindowEditConfig.Show(configuration, this.Session, owner);
            return (result);
        }

        public DataTemplate PreviewTemplate
        {
            // The as cast yields null rather than throwing if the resource is not a DataTemplate.
            get { return (PluginResources.Instance["previewTemplate"] as DataTemplate); }
        }

        public int Merit
        {
            get { return 50; }
        }

        public static String HelpFileHelper
        {
            get
            {
                // Builds the help path from the assembly's folder and its simple name. An assembly
                // named NGPluginTeaserAnimatedBox in folder D yields
                // D\NGPluginTeaserAnimatedBox.chm.
                String directoryName = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
                String fileName = Assembly.GetExecutingAssembly().GetName().Name;
                return (Path.Combine(directoryName, fileName + ".chm"));
            }
        }
    }
}
