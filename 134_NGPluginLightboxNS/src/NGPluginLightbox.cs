/*
 * Plugs the Lightbox configuration dialog into the host. Assigning Session builds a settings
 * controller for NGPluginLightboxSettings, and ShowConfig hands both to WindowConfig as a modal
 * dialog owned by the caller's window, so Session must be set before ShowConfig is called.
 */
using System.Windows;
using ZalvaRo;
using ZalvaRo.UI;
using System.IO;
using System.Reflection;

namespace NGPluginLightboxNS
{
    public class NGPluginLightbox : IPluginGenericSettings
    {
        /// <summary>
        /// The help file sits beside the executing assembly and shares its name, so an assembly
        /// named NGPluginLightbox gives NGPluginLightbox.chm in the same folder.
        /// </summary>
        public static string HelpFile
        {
            get
            {
                string szFolderPath = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
                string szFileName = Assembly.GetExecutingAssembly().GetName().Name;
                return Path.Combine(szFolderPath, szFileName + ".chm");
            }
        }

        private NGSession session;
        private NGSettingsController<NGPluginLightboxSettings> settingsController;

        public NGSession Session
        {
            set
            {
                this.session = value;
                settingsController = new NGSettingsController<NGPluginLightboxSettings>(value);
            }
        }

        public bool ShowConfig(Window parentWindow)
        {
            return WindowConfig.Show(session, settingsController, parentWindow);
        }

        public bool ShowConfig(NGItemList<NGPicture> pictureList, Window parentWindow)
        {
            return false;
        }

    }
}
