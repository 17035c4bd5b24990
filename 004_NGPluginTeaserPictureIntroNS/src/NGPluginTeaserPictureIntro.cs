/*
 * Exposes a picture intro teaser plugin to the host through IPluginTeaser. The caption and preview
 * template are looked up in the shared PluginResources dictionary. Editing the settings is handed
 * to the modal WindowEditConfig dialog, together with the host-assigned Session. The help file
 * path is built from the assembly's own location and name.
 */
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Windows;
using ZalvaRo;

namespace NGPluginTeaserPictureIntroNS
{
    public class NGPluginTeaserPictureIntro : IPluginTeaser
    {
        private const string PluginName = "NGPluginTeaserPictureIntro";

        public string Caption
        {
            get { return (string)PluginResources.Instance[@"resourceCaption"]; }
        }

        public string Name
        {
            get { return PluginName; }
        }

        public string Author
        {
            get { return "Example Plugin Works"; }
        }

        public bool IsConfigurable
        {
            get { return true; }
        }

        public NGSession Session { get; set; }

        public bool ShowConfigUI(Dictionary<string, string> configuration, Window owner)
        {
            return WindowEditConfig.Show(configuration, Session, owner);
        }

        public DataTemplate PreviewTemplate
        {
            // The `as` cast yields null if the resource is missing or is not a DataTemplate,
            // whereas Caption's direct cast throws on a non-string value.
            get { return PluginResources.Instance[@"previewTemplate"] as DataTemplate; }
        }

        public int Merit
        {
            get { return 50; }
        }

        public static string HelpFileHelper
        {
            get
            {
                string path = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
                string filename = Assembly.GetExecutingAssembly().GetName().Name;
                // For an assembly at C:\p\Plugin.dll named Plugin, this returns C:\p\Plugin.chm,
                // which the config dialog's Help command opens.
                return Path.Combine(path, filename + @".chm");
            }
        }
    }
}
