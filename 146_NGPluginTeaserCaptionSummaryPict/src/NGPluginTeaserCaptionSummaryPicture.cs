using System.Collections.Generic;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.IO;
using ZalvaRo;

namespace NGPluginTeaserCaptionSummaryPictureNS
{
    /// <summary>   Teaser plugin showing caption, summary and picture. </summary>
    public class NGPluginTeaserCaptionSummaryPicture : IPluginTeaser
    {
        #region IPlugin

        /// <summary>   The name. </summary>
        private const string PluginName = "NGPluginTeaserCaptionSummaryPicture";
        /// <summary>   Gets the caption. </summary>
        /// <value> The caption. </value>
        public string Caption
        {
            // Looked up on each read from the shared resource dictionary; a missing key or a
            // non-string entry makes the cast fail here rather than at load time.
            get { return (string)PluginResources.Instance["resourceCaption"]; }
        }
        /// <summary>   Gets the name. </summary>
        /// <value> The name. </value>
        public string Name
        {
            // Fixed identifier, unlike Caption, which comes from resources and can be changed
            // there.
            get { return PluginName; }
        }
        /// <summary>   Gets the author. </summary>
        /// <value> The author. </value>
        public string Author
        {
            get { return "Example Software Ltd."; }
        }
        /// <summary>   Gets a value indicating whether this object is configurable. </summary>
        /// <value> True if this object is configurable, false if not. </value>
        public bool IsConfigurable
        {
            get { return true; }
        }
        /// <summary>   Gets or sets the session. </summary>
        /// <value> The session. </value>
        public NGSession Session { get; set; }
        /// <summary>   Shows the configuration UI. </summary>
        /// <param name="configuration">    The configuration. </param>
        /// <param name="owner">            The owner. </param>
        /// <returns>   True if it succeeds, false if it fails. </returns>
        public bool ShowConfigUI(Dictionary<string, string> configuration, Window owner)
        {
            // Edits the passed dictionary in place; the return value only says whether OK was
            // pressed.
            return WindowEditConfig.Show(configuration, Session, owner);
        }

        #endregion

        #region IPluginTeaser

        /// <summary>   Gets the preview template. </summary>
        /// <value> The preview template. </value>
        public DataTemplate PreviewTemplate
        {
            // The "as" cast yields null, not an exception, if the resource is missing or is not a
            // DataTemplate.
            get { return PluginResources.Instance["previewTemplate"] as DataTemplate; }
        }
        /// <summary>   Gets the merit. </summary>
        /// <value> The merit. </value>
        public int Merit
        {
            get { return 80; }
        }

        #endregion

        #region Help

        /// <summary>   Gets the full pathname of the HTML help file. </summary>
        /// <value> The full pathname of the HTML help file. </value>
        public static string HelpFileHelper
        {
            get
            {
                // The help file is expected beside this plugin's assembly and to share its base
                // name, e.g. Foo.dll pairs with Foo.chm in the same folder.
                string path = System.IO.Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().Location);
                string filename = System.Reflection.Assembly.GetExecutingAssembly().GetName().Name;
                return System.IO.Path.Combine(path, filename + ".chm");
            }
        }

        #endregion
    }

    /// <summary>   Plugin resources. </summary>
    public partial class PluginResources : System.Windows.ResourceDictionary
    {
        /// <summary>   The instance. </summary>
        private static PluginResources instance;
        /// <summary>   Gets the instance. </summary>
        /// <value> The instance. </value>
        public static PluginResources Instance
        {
            get
            {
                // Created lazily on first use, so the XAML is parsed once and every later caller
                // gets the same dictionary; the check is not locked, so first access is assumed to
                // happen on the UI thread.
                if (instance == null)
                {
                    instance = new PluginResources();
                }
                return instance;
            }
        }

        /// <summary>   Initializes a new instance of the <see cref="PluginResources"/> class. </summary>
        private PluginResources()
        {
            InitializeComponent();
        }
    }
}
