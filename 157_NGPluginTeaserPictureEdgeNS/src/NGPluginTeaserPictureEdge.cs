/*
 * Implements a plugin teaser contract with fixed identity values, a caption and preview template
 * read from the shared resource dictionary, and a configuration entry point that opens the edit
 * dialog. The session is assigned from outside and passed to the dialog, so it should be set
 * before ShowConfigUI is called.
 */
using System.Collections.Generic;
using System.Windows;
using ZalvaRo;
using System.IO;
using System.Reflection;

namespace NGPluginTeaserPictureEdgeNS
{
    public class NGPluginTeaserPictureEdge : IPluginTeaser
    {
        private const string PluginName = "NGPluginTeaserPictureEdge";

        public string Caption
        {
            get
            {
                // A resource of another type under this key makes the direct cast throw.
                return (string)PluginResources.Instance["resourceCaption"];
            }
        }

        public string Name
        {
            get
            {
                return PluginName;
            }
        }

        public string Author
        {
            get
            {
                return "Example Plugin Vendor Ltd.";
            }
        }

        public bool IsConfigurable
        {
            get
            {
                return true;
            }
        }

        public NGSession Session
        {
            get;
            set;
        }

        public bool ShowConfigUI(Dictionary<string, string> configuration, Window owner)
        {
            // Returns true only when the user confirms the dialog, and the caller's dictionary is
            // then updated in place.
            return WindowEditConfig.Show(configuration, Session, owner);
        }

        public DataTemplate PreviewTemplate
        {
            get
            {
                // Unlike Caption, the as-cast yields null instead of throwing when the resource is
                // not a DataTemplate.
                return PluginResources.Instance["previewTemplate"] as DataTemplate;
            }
        }

        public int Merit
        {
            get { return 50; }
        }

        public static string HelpFileHelper
        {
            get
            {
                // The help path sits beside the running assembly: an assembly named Foo loaded
                // from folder D gives D\Foo.chm.
                string assemblyFolder = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
                string assemblyName = Assembly.GetExecutingAssembly().GetName().Name;
                string chmPath = Path.Combine(assemblyFolder, assemblyName + ".chm");
                return chmPath;
            }
        }
    }
}
