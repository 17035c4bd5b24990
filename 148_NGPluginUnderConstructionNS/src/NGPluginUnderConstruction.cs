/*
 * Opens the under-construction settings window and points at the plugin's help file. Assigning
 * Session stores it and builds a new settings controller bound to it, so Session must be set
 * before ShowConfig is called.
 */
using System.IO;
using System.Reflection;
using System.Windows;
using ZalvaRo;

namespace NGPluginUnderConstructionNS
{
    public class NGPluginUnderConstruction : IPluginGenericSettings
    {
        private NGSession session;

        private NGSettingsController<NGPluginUnderConstructionSettings> settingsController;

        public static string HelpFile
        {
            get
            {
                // The help file sits beside the loaded assembly and takes its simple name: an
                // assembly Foo loaded from dir\Foo.dll gives dir\Foo.chm.
                return Path.Combine(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location),
                    Assembly.GetExecutingAssembly().GetName().Name + ".chm");
            }
        }

        public NGSession Session
        {
            set
            {
                this.session = value;
                // Each assignment replaces the controller, so settings always go through the
                // controller for the latest session.
                this.settingsController = new NGSettingsController<NGPluginUnderConstructionSettings>(value);
            }
        }

        public bool ShowConfig(Window parentWindow)
        {
            return WindowConfigUnderConstruction.Show(this.session, this.settingsController, parentWindow);
        }

        /// <summary>
        /// This overload ignores both arguments and returns false without opening a window.
        /// </summary>
        public bool ShowConfig(NGItemList<NGPicture> pictureList, Window parentWindow)
        {
            return false;
        }
    }
}
