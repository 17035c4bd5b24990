/*
 * Exposes a teaser plugin to the host through IPluginTeaser. Caption and preview template are
 * looked up by key in the shared PluginResources dictionary. Configuration goes through a modal
 * dialog that edits the host's settings dictionary in place. The help file path is derived from
 * the running assembly's location.
 */
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Windows;
using ZalvaRo;
using ZalvaRo.UI;

namespace NGPluginTeaserPictureNS
{
    /// <summary>
    /// Plugin: 
    /// Teaserbilder anzeigen
    /// </summary>
    public class NGPluginTeaserPicture : IPluginTeaser
    {
        private const string PluginName = "NGPluginTeaserPicture";

        public string Caption
        {
            // The cast throws if the resource under this key is not a string, whereas the as-cast
            // for PreviewTemplate yields null instead.
            get { return (string)PluginResources.Instance["resourceCaption"]; }
        }

        public string Name
        {
            get { return PluginName; }
        }

        public string Author
        {
            get { return "Example Web Tools"; }
        }

        public bool IsConfigurable
        {
            get { return true; }
        }

        public NGSession Session { get; set; }

        public bool ShowConfigUI(Dictionary<string, string> configuration, Window owner)
        {
            // Passes the stored Session through to the dialog and returns true only when the user
            // confirmed with OK.
            return WindowEditConfig.Show(configuration, Session, owner);
        }

        public System.Windows.DataTemplate PreviewTemplate
        {
            get { return PluginResources.Instance["previewTemplate"] as System.Windows.DataTemplate; }
        }

        public int Merit
        {
            get { return 50; }
        }

        public static string HelpFileHelper
        {
            get
            {
                string folder = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
                string assemblyName = Assembly.GetExecutingAssembly().GetName().Name;
                // Example: an assembly named NGPluginTeaserPicture loaded from folder F yields
                // F\NGPluginTeaserPicture.chm, next to the DLL.
                return Path.Combine(folder, assemblyName + ".chm");
            }
        }
    }
}
