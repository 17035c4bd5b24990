/*
 * Describes the guestbook paragraph plugin to the host. It supplies localized captions and a
 * summary from PluginResources, preview image locations, the language file path, a default editor
 * control, a help file path, a privacy standard page and a reCAPTCHA cookie entry. The
 * dictionaries are rebuilt on every property read.
 */
using System.Reflection;
using System.IO;
using System.Xml.Linq;
using System.Linq;
using System.Windows;
using ZalvaRo;
using ZalvaRo.UI;

namespace NGPluginParagraphGuestbookNS
{
    public class NGPluginParagraphFactoryGuestbook : NGPluginFactoryParagraph<NGPluginParagraphGuestbook>
    {
        /// <summary>
        /// Key used both as the StandardPages entry and as the resource key for that page's
        /// localized caption.
        /// </summary>
        internal const string StandardPagePrivacy = "privacy";

        //
        // loaded from language file
        //
        public override string Caption => (string)PluginResources.Instance["factoryCaption"];

        //
        // loaded from language file
        //
        public override string Summary => (string)PluginResources.Instance["factorySummary"];

        //
        // constant
        //
        public override string Name => "NGPluginParagraphGuestbook";

        //
        // loaded from language file
        //
        public override string CategoryCaption => (string)PluginResources.Instance["factoryCategoryCaption"];


        protected override string ImageRessourceURL
           => "pack://application:,,,/NGPluginParagraphGuestbook;component/Images/PluginPreview/PluginPreview.png";
        protected override string PreviewRessourceURL
           => "pack://application:,,,/NGPluginParagraphGuestbook;component/Images/PluginPreview/BigPreview.png";

        protected override string LanguageResourceDictionaryURL
           => @"classes/plugins/ngpluginparagraph/ngpluginparagraphguestbook/language/langguestbook.xml";

        public override string Author => "Example Plugin Vendor";

        /// <summary>
        /// Returns a new default editor bound to the factory's session on each call.
        /// </summary>
        public override NGPluginParagraphEditorControl CreateEditorControl()
            => new EditorControlDefault(Session);

        

        /// <summary>
        /// Specify in which web page (sub folder of \editor\help, 
        /// key of an entry of StandardHelpfile or local filename) help for this control should be found.
        /// </summary>
        public override string HelpFile => HelpFileHelper;

        /// <summary>
        /// Builds the help file path from the executing assembly's directory and its assembly name
        /// plus ".chm"; an assembly named Foo loaded from folder dir yields dir\Foo.chm.
        /// </summary>
        public static string HelpFileHelper
        {
            get
            {
                string path = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
                string name = Assembly.GetExecutingAssembly().GetName().Name;                

                return Path.Combine(path, name + ".chm");
            }
        }

        /// <summary>
        /// Specify since which version generator should be created
        /// </summary>
        public override string InitialVersion => "2.0";

        /// <summary>
        /// A new dictionary is created on each read, with the caption taken from the resource
        /// dictionary at that moment.
        /// </summary>
        public override System.Collections.Generic.Dictionary<string, string> StandardPages
               => new System.Collections.Generic.Dictionary<string, string>
                {
                    { StandardPagePrivacy, (string)PluginResources.Instance[StandardPagePrivacy] }
                };

        /// <summary>
        /// The cookie text is wrapped in a p element and serialized without formatting, so XElement
        /// escapes any markup characters in the resource string instead of passing them through as
        /// HTML.
        /// </summary>
        public override System.Collections.Generic.Dictionary<string, NGCookie> Cookies
            => new System.Collections.Generic.Dictionary<string, NGCookie>
            {
                {
                    "recaptcha",
                    new (
                        (string)PluginResources.Instance["factoryRecaptchaCaption"],
                        new XElement("p", (string)PluginResources.Instance["factoryRecaptchaCookie"])
                            .ToString(SaveOptions.DisableFormatting))
                }
            };
    }
}
