/*
 * Describes a teaser plugin to its host. The caption and preview template come from the shared
 * PluginResources dictionary, and configuration is edited through the WindowEditConfig dialog
 * using the Session the host assigns. The help file path is derived from where the assembly is
 * loaded.
 */
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Windows;
using ZalvaRo;

namespace NGPluginTeaserCascadeNS {

    public class NGPluginTeaserCascade : IPluginTeaser {

        private const string PluginName = "NGPluginTeaserCascade";

        public string Caption {
            get { return (string) PluginResources.Instance ["resourceCaption"]; }
        }

        public string Name {
            get { return PluginName; }
        }

        public string Author {
            get { return "Example Plugin Works"; }
        }

        public bool IsConfigurable {
            get { return true; }
        }

        public NGSession Session { get; set; }

        public bool ShowConfigUI (Dictionary<string, string> configuration, Window owner)
        {
            return WindowEditConfig.Show (configuration, Session, owner);
        }

        public DataTemplate PreviewTemplate {
            get { return PluginResources.Instance ["previewTemplate"] as DataTemplate; }
        }

        public int Merit {
            get { return 50; }
        }

        /// <summary>
        /// Builds the help path from the executing assembly: with the assembly in folder F and
        /// named A, the result is F combined with A.chm, so the help file must sit beside the
        /// plugin DLL.
        /// </summary>
        public static string HelpFileHelper {
            get {
                Assembly assembly = Assembly.GetExecutingAssembly ();
                string folder = Path.GetDirectoryName (assembly.Location);
                string fileName = assembly.GetName ().Name + ".chm";
                return Path.Combine (folder, fileName);
            }
        }
    }
}
