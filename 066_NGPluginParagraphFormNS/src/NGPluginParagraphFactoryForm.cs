/*
 * Supplies the host with the descriptive data and the editor for the form paragraph plugin:
 * caption, summary and category text from PluginResources, fixed identity strings, image and
 * language resource locations, the help file path, one standard page, one cookie description and
 * the editor control. Each dictionary property builds a new dictionary on every read, so callers
 * may change the returned instance without affecting later reads.
 */
using ZalvaRo;
using System.IO;
using System.Reflection;

namespace NGPluginParagraphFormNS
{
    // this class is used to create the different instances of NGPluginParagraphForm
    public class NGPluginParagraphFactoryForm : NGPluginFactoryParagraph<NGPluginParagraphForm>
    {
        #region PLUGIN BASE PROPERTIES

        // caption of plugin
        public override string Caption
        {
            get { return PluginResources.Instance["factoryCaption"].ToString(); }
        }

        // author of plugin
        public override string Author
        {
            get { return "Example Vendor Ltd"; }
        }

        // summary/description of plugin
        public override string Summary
        {
            get { return PluginResources.Instance["factorySummary"].ToString(); }
        }

        // assembly/package name of plugin
        public override string Name
        {
            // Same string as the assembly name inside the pack URIs below.
            get { return "NGPluginParagraphForm"; }
        }

        // caption of the category of plugin
        public override string CategoryCaption
        {
            get { return PluginResources.Instance["factoryCategoryCaption"].ToString(); }
        }

        // URL of image ressource
        protected override string ImageRessourceURL
        {
            // A WPF pack URI; the application authority with the ;component part points at an
            // image compiled into the NGPluginParagraphForm assembly.
            get { return "pack://application:,,,/NGPluginParagraphForm;component/Images/PluginPreview/PluginPreview.png"; }
        }

        // URL of preview ressource
        protected override string PreviewRessourceURL
        {
            get { return "pack://application:,,,/NGPluginParagraphForm;component/Images/PluginPreview/BigPreview.png"; }
        }

        // URL of language dictionary resource
        protected override string LanguageResourceDictionaryURL
        {
            // A relative path, not a pack URI, unlike the two image locations.
            get { return "classes/plugins/ngpluginparagraph/ngpluginparagraphform/language/langform.xml"; }
        }

        // path to help file
        public override string HelpFile
        {
            get
            {
                // Built from the assembly containing this code, e.g. an assembly named Foo loaded
                // from folder Bar gives Bar\Foo.chm, so the help file must sit beside the assembly
                // under the same base name.
                string assemblyFolder = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
                string assemblyName = Assembly.GetExecutingAssembly().GetName().Name;
                return Path.Combine(assemblyFolder, assemblyName + ".chm");
            }
        }

        /// <summary>
        /// Static twin of HelpFile with the same computation, usable where no factory instance is
        /// at hand.
        /// </summary>
        public static string HelpFileHelper
        {
            get
            {
                string assemblyFolder = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
                string assemblyName = Assembly.GetExecutingAssembly().GetName().Name;
                return Path.Combine(assemblyFolder, assemblyName + ".chm");
            }
        }

        public override string InitialVersion
        {
            get { return "1.0"; }
        }

        #endregion PLUGIN BASE PROPERTIES

        #region RESPONSIVE PAGES

        /// <summary>
        /// Serves both as the StandardPages key and as the resource key for that page's text.
        /// </summary>
        internal const string StandardPagePrivacy = "privacy";

        #endregion RESPONSIVE PAGES

        #region STANDARD PAGES

        public override System.Collections.Generic.Dictionary<string, string> StandardPages
        {
            get
            {
                // A new dictionary on each read; the privacy entry's value is whatever the
                // resources hold under the privacy key, cast to string.
                return new System.Collections.Generic.Dictionary<string, string>
                {
                    { StandardPagePrivacy, (string)PluginResources.Instance[StandardPagePrivacy] }
                };
            }
        }

        #endregion STANDARD PAGES

        #region COOKIES

        public override System.Collections.Generic.Dictionary<string, NGCookie> Cookies
        {
            get
            {
                // The cookie description is wrapped in a p element and serialized without
                // formatting, so the resource text ends up XML-escaped inside one paragraph, e.g.
                // a text containing & becomes &amp; inside the p element.
                return new System.Collections.Generic.Dictionary<string, NGCookie>
                {
                    { "recaptcha", new NGCookie((string)PluginResources.Instance["factoryRecaptchaCaption"], new System.Xml.Linq.XElement("p", (string)PluginResources.Instance["factoryRecaptchaCookie"]).ToString(System.Xml.Linq.SaveOptions.DisableFormatting)) },
                };
            }
        }

        #endregion COOKIES

        #region CONSTRUCTOR

        public NGPluginParagraphFactoryForm() : base()
        {

        }

        #endregion CONSTRUCTOR

        #region CREATE EDITOR CONTROL

        public override NGPluginParagraphEditorControl CreateEditorControl()
        {
            // Returns a new EditorControlDefault on each call, handing it the factory's Session.
            return new EditorControlDefault(Session);
        }

        #endregion CREATE EDITOR CONTROL
    }
}
