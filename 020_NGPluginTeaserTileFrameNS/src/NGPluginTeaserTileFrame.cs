/*
 * Describes a configurable teaser plug-in to its host through IPluginTeaser: a fixed name and
 * merit, plus a caption and preview template read from the shared PluginResources singleton.
 * Editing the configuration is delegated to WindowEditConfig together with the Session the host
 * assigns, and that dialog's result is returned unchanged.
 */
using System.Collections.Generic;
using System.Windows;
using ZalvaRo;

namespace NGPluginTeaserTileFrameNS
{
    /// <summary>
    /// Teaser plug-in factory, created by NGPluginTeaserController; its settings are edited in
    /// WindowEditConfig.
    /// </summary>
    public class NGPluginTeaserTileFrame : IPluginTeaser
    {
        private const string PluginName = "NGPluginTeaserTileFrame";

        #region IPluginTeaser Member

        public string Caption
        {
            // A missing key gives null, and an entry that is not a string throws
            // InvalidCastException.
            get { return (string)PluginResources.Instance["resourceCaption"]; }
        }

        public string Name
        {
            get { return PluginName; }
        }

        public string Author
        {
            get { return "Example Plugin Works Ltd."; }
        }

        public bool IsConfigurable { get { return true; } }

        public NGSession Session
        {
            get;
            set;
        }

        public bool ShowConfigUI(Dictionary<string, string> configuration, Window owner)
        {
            // Session must be assigned by the host before this call, since it is passed on to the
            // dialog as it stands.
            return WindowEditConfig.Show(configuration, Session, owner);
        }

        public DataTemplate PreviewTemplate
        {
            // The as cast yields null when the entry is missing or is not a DataTemplate.
            get { return PluginResources.Instance["previewTemplate"] as DataTemplate; }
        }

        public int Merit
        {
            get { return 50; }
        }

        #endregion

        /// <summary>
        /// Help file path: the assembly's own folder plus its name with ".chm".
        /// </summary>
        public static string HelpFileHelper
        {
            get
            {
                string path = System.IO.Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().Location);
                string name = System.Reflection.Assembly.GetExecutingAssembly().GetName().Name;
                // Example: an assembly named Foo that was loaded from D:\Plugins gives
                // D:\Plugins\Foo.chm.
                return System.IO.Path.Combine(path, name + ".chm");
            }
        }
    }
}
