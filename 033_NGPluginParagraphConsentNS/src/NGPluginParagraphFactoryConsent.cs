/*
 * Describes the consent paragraph to the host. It supplies display texts from plugin resources, a
 * fixed plugin name, and image and language resource locations. It creates the editor control
 * bound to the current session and points help at a .chm file beside the plugin assembly. It also
 * offers one standard page keyed "cookies", whose caption comes from the resources. Name returns
 * the same text as the PluginName set on each paragraph.
 */
using System.Collections.Generic;
using System.IO;
using System.Reflection;

using ZalvaRo;
using ZalvaRo.UI;

namespace NGPluginParagraphConsentNS
{
    public class NGPluginParagraphFactoryConsent : NGPluginFactoryParagraph<NGPluginParagraphConsent>
    {
        //--------------------
        #region Public Properties

        #region Caption

        public override string Caption
        {
            // The value is looked up in pluginResources on each read, and the cast assumes that
            // entry holds a string.
            get { return (string)pluginResources["factoryCaption"]; }
        }

        #endregion

        #region Summary

        public override string Summary
        {
            get { return (string)pluginResources["factorySummary"]; }
        }

        #endregion

        #region Name

        public override string Name
        {
            get { return "NGPluginParagraphConsent"; }
        }

        #endregion

        #region CategoryCaption

        public override string CategoryCaption
        {
            get { return (string)pluginResources["factoryCategoryCaption"]; }
        }

        #endregion

        #region ImageRessourceURL

        protected override string ImageRessourceURL
        {
            // This pack URI points into this assembly's embedded resources, so the image must be
            // compiled in at this path.
            get { return "pack://application:,,,/NGPluginParagraphConsent;component/Images/PluginPreview/PluginPreview.png"; }
        }

        #endregion

        #region PreviewRessourceURL

        protected override string PreviewRessourceURL
        {
            get { return "pack://application:,,,/NGPluginParagraphConsent;component/Images/PluginPreview/BigPreview.png"; }
        }

        #endregion

        #region Author

        public override string Author
        {
            get { return "Example Software Ltd"; }
        }

        #endregion

        #region LanguageResourceDictionaryURL

        protected override string LanguageResourceDictionaryURL
        {
            get { return "classes/plugins/ngpluginparagraph/ngpluginparagraphconsent/language/langconsent.xml"; }
        }

        #endregion

        #endregion
        //--------------------
        #region Private Properties

        private const string StandardPageCookies = "cookies";
        /// <summary>
        /// One resource instance serves the factory's Caption, Summary, CategoryCaption and
        /// StandardPages.
        /// </summary>
        private PluginResources pluginResources = new PluginResources();

        #endregion
        //--------------------
        #region Lifecycle

        public NGPluginParagraphFactoryConsent()
            : base()
        {
        }

        #endregion
        //---------------------
        #region Public Methods

        #region CreateEditorControl

        public override NGPluginParagraphEditorControl CreateEditorControl()
        {
            // Each call creates a new editor tied to the factory's current Session, which the
            // editor keeps for its settings and language windows.
            return new EditorControlDefault(Session);
        }

        #endregion

        #region HelpFile

        public override string HelpFile
        {
            get { return NGPluginParagraphFactoryConsent.HelpFileHelper; }
        }

        internal static string HelpFileHelper
        {
            get
            {
                // The help path is built from the assembly's own location and name. For example,
                // an assembly named NGPluginParagraphConsent loaded from folder D yields
                // D\NGPluginParagraphConsent.chm.
                string path = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
                string name = Assembly.GetExecutingAssembly().GetName().Name;
                return Path.Combine(path, name + ".chm");
            }
        }

        #endregion

        #region StandardPages

        public override Dictionary<string, string> StandardPages
        {
            get
            {
                // A new dictionary is built on every read, so changing the returned dictionary
                // doesn't affect the factory. The caption is read from the resources each time.
                return new Dictionary<string, string>() 
                {
                    {StandardPageCookies, (string)pluginResources["standardPageCookies"]}
                };
            }
        }

        #endregion

        #region InitialVersion

        public override string InitialVersion
        {
            get { return "5.0"; }
        }

        #endregion

        #endregion
    }
}
