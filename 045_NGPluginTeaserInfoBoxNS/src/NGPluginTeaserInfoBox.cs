using ZalvaRo;
using System.IO;
using System.Reflection;
using System.Windows;

namespace NGPluginTeaserInfoBoxNS
{
    /// <summary>
    /// Plugin for a info box teaser on screen.
    /// </summary>
    public class NGPluginTeaserInfoBox : IPluginTeaser
    {
        /// <summary>
        /// Stable identifier returned by Name; unlike Caption it does not come from the resource
        /// dictionary, so changing it changes the plugin's identity rather than its displayed text.
        /// </summary>
        private const string PluginName = "NGPluginTeaserInfoBox";

        /// <summary>
        /// (see IPluginTeaser)
        /// </summary>
        public string Caption
        {
            get
            {
                // Direct cast, so a missing key yields null and a non-string resource throws.
                return (string)PluginResources.Instance["resourceCaption"];
            }
        }

        /// <summary>
        /// (see IPluginTeaser)
        /// </summary>
        public string Name
        {
            get
            {
                return PluginName;
            }
        }

        /// <summary>
        /// (see IPluginTeaser)
        /// </summary>
        public bool IsConfigurable
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// (see IPluginTeaser)
        /// </summary>
        public string Author
        {
            get
            {
                return "Contoso Software";
            }
        }

        /// <summary>
        /// (see IPluginTeaser)
        /// </summary>
        public NGSession Session { get; set; }

        /// <summary>
        /// (see IPluginTeaser)
        /// </summary>
        public bool ShowConfigUI(System.Collections.Generic.Dictionary<string, string> configuration, Window owner)
        {
            return WindowEditConfig.Show(configuration, Session, owner);
        }

        /// <summary>
        /// (see IPluginTeaser)
        /// </summary>
        public DataTemplate PreviewTemplate
        {
            get
            {
                // Uses "as", so a missing or wrongly typed resource yields null instead of
                // throwing.
                return PluginResources.Instance["previewTemplate"] as DataTemplate;
            }
        }

        /// <summary>
        /// (see IPluginTeaser)
        /// </summary>
        public int Merit
        {
            get
            {
                return 50;
            }
        }

        /// <summary>
        /// Gets the path of the help file (CHM) for this plugin. The help file should reside within the plugin directory.
        /// </summary>
        public static string HelpFileHelper
        {
            get
            {
                // Resolves relative to this plugin assembly's location, not the host's, so the
                // help file must sit next to the plugin DLL.
                string pluginDirectory = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
                string pluginName = Assembly.GetExecutingAssembly().GetName().Name;
                // File name follows the assembly name, so renaming the assembly requires renaming
                // the CHM file too.
                return Path.Combine(pluginDirectory, pluginName + ".chm");
            }
        }
    }
}
