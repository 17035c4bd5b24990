/*
 * Provides the plugin entry object that the host talks to through ZalvaRo.IPluginGenericSettings.
 * The host assigns a session, then calls ShowConfig, which hands that session to WindowConfig to
 * open the settings window. HelpFile locates a help file stored beside the plugin assembly.
 */
using NGPluginTypographyNS;
using System.IO;
using System.Reflection;
using System.Windows;
using System.Xml.Serialization;

namespace NGPluginTypographyNS
{
    public class NGPluginTypography : ZalvaRo.IPluginGenericSettings
    {

        private ZalvaRo.NGSession session; 

        public static string HelpFile 
        {
            get
            {
                // Looks next to the loaded plugin assembly, so an assembly named Foo in folder D
                // resolves to D\Foo.chm.
                string dir = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
                string baseFilename = Assembly.GetExecutingAssembly().GetName().Name;
                return Path.Combine(dir, baseFilename + ".chm");
            }
        }

        /// <summary>
        /// Write-only. ShowConfig passes whatever session was last assigned, so the host should set
        /// this first; until then null is passed on.
        /// </summary>
        public ZalvaRo.NGSession Session {
            set 
            {
                session = value; 
            }
        }

        public bool ShowConfig(System.Windows.Window parentWindow)
        {
            return WindowConfig.Show(session, parentWindow);
        }

        public bool ShowConfig(ZalvaRo.NGItemList<ZalvaRo.NGPicture> pictureList, System.Windows.Window parentWindow)
        {
            return false;
        }
    }

}
