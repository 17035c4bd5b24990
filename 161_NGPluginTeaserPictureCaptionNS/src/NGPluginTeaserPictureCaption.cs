/*
 * Describes a teaser plugin to its host through the IPluginTeaser members. The caption and preview
 * template come from the shared PluginResources dictionary. Configuration is handed to the modal
 * WindowEditConfig dialog together with the current Session. The help file path is derived from
 * where the running assembly was loaded.
 */
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Windows;
using ZalvaRo;

namespace NGPluginTeaserPictureCaptionNS
{
    public class NGPluginTeaserPictureCaption : IPluginTeaser
    {
        private const string PluginName = "NGPluginTeaserPictureCaption";

        public string Caption
        {
            get { return (string)PluginResources.Instance["resourceCaption"]; }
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

        /// <summary>
        /// Returns true only when the dialog closed through OK, in which case the passed dictionary
        /// has already been overwritten with the chosen values.
        /// </summary>
        public bool ShowConfigUI(Dictionary<string, string> configuration, Window owner)
        {
            return WindowEditConfig.Show(configuration, Session, owner);
        }

        public DataTemplate PreviewTemplate
        {
            // Uses as, so a missing or non-template resource yields null, whereas the Caption
            // getter casts and would throw on a non-string value.
            get { return PluginResources.Instance["previewTemplate"] as DataTemplate; }
        }

        public int Merit
        {
            get { return 50; }
        }

        public static string HelpFileHelper
        {
            get
            {
                // The help file sits beside the plugin DLL and shares its assembly name, e.g.
                // assembly Foo in folder D gives D\Foo.chm.
                string directory = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
                string assemblyName = Assembly.GetExecutingAssembly().GetName().Name;
                return Path.Combine(directory, assemblyName + ".chm");
            }
        }
    }
}
