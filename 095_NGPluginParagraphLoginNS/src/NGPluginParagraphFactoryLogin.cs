/*
 * Describes the login paragraph plugin to the host: caption, summary and category come from a
 * PluginResources dictionary, and each editor it creates is an EditorControlDefault bound to the
 * factory's session. It also declares two standard pages, login and privacy, which the editor
 * looks up and links to, and locates a help file beside the plugin assembly.
 */
using System.Collections.Generic;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Reflection;

using ZalvaRo;

namespace NGPluginParagraphLoginNS
{
    public class NGPluginParagraphFactoryLogin : NGPluginFactoryParagraph <NGPluginParagraphLogin>
    {
        // standard pages
        internal const string StandardPageLogin = "login";
        /// <summary>
        /// Keys of the two standard pages; the editor and the privacy link token use the same key
        /// strings as literals, so they must stay in step.
        /// </summary>
        internal const string StandardPagePrivacy = "privacy";

        // plugin resources
        PluginResources pluginResources = new PluginResources();

        public override string Caption
        {
            // Read from the resource dictionary and cast to string.
            get { return (string)pluginResources["factoryCaption"]; }
        }

        public override string Author
        {
            get { return "Sample Software GmbH & Co. KG"; }
        }

        public override string Summary
        {
            get { return (string)pluginResources["factorySummary"]; }
        }

        public override string Name
        {
            get { return "NGPluginParagraphLogin"; }
        }

        public override string CategoryCaption
        {
            get { return (string)pluginResources["factoryCategoryCaption"]; }
        }

        protected override string LanguageResourceDictionaryURL
        {
            // Same path that the editor's language button opens.
            get { return @"classes/plugins/ngpluginparagraph/ngpluginparagraphlogin/language/langlogin.xml"; }
        }

        protected override string ImageRessourceURL
        {
            get { return @"pack://application:,,,/NGPluginParagraphLogin;component/Images/PluginPreview/PluginPreview.png"; }
        }

        protected override string PreviewRessourceURL
        {
            get { return @"pack://application:,,,/NGPluginParagraphLogin;component/Images/PluginPreview/BigPreview.png"; }
        }

        public NGPluginParagraphFactoryLogin()
            : base()
        {
        }

        public override NGPluginParagraphEditorControl CreateEditorControl()
        {
            return new EditorControlDefault(Session);
        }

        public override Dictionary<string, string> StandardPages
        {
            get
            {
                // A new dictionary is built on each read; the login page reuses the factory
                // caption as its display name, while the privacy page takes its name from
                // LanguageResources.
                return new Dictionary<string, string>()
                    {
                        {StandardPageLogin, (string)pluginResources["factoryCaption"]},
                        {StandardPagePrivacy, (string)LanguageResources.Instance[StandardPagePrivacy]}
                    };
            }
        }

        public override string HelpFile
        {
            // Delegates to the static helper so the path is also available without a factory
            // instance.
            get { return HelpFileHelper; }
        }

        public static string HelpFileHelper
        {
            get
            {
                // The help file sits beside the assembly and shares its name: an assembly named X
                // loaded from folder D gives D\X.chm.
                string directory = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
                string name = Assembly.GetExecutingAssembly().GetName().Name;
                return Path.Combine(directory, name + ".chm");
            }
        }

        public override string InitialVersion
        {
            get { return "1.0"; }
        }
    }
}
