/*
 * Registers the chat paragraph with the host by supplying its captions, images, language
 * dictionary, help file and standard pages. It creates EditorControlDefault bound to the factory's
 * session. Most texts are read from PluginResources on each access.
 */
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using ZalvaRo;

namespace NGPluginParagraphChatNS
{
    public class NGPluginParagraphFactoryChat : NGPluginFactoryParagraph<NGPluginParagraphChat>
    {
        internal const string StandardPagePrivacy = "privacy";

        public override string Caption => (string)PluginResources.Instance["factoryCaption"];

        public override string Summary => (string)PluginResources.Instance["factorySummary"];

        /// <summary>
        /// Must equal the PluginName set in the NGPluginParagraphChat constructor.
        /// </summary>
        public override string Name => nameof(NGPluginParagraphChat);

        public override string CategoryCaption => (string)PluginResources.Instance["factoryCategoryCaption"];

        protected override string ImageRessourceURL => @"pack://application:,,,/NGPluginParagraphChat;component/Images/PluginPreview/PluginPreview.png";

        protected override string PreviewRessourceURL => @"pack://application:,,,/NGPluginParagraphChat;component/Images/PluginPreview/BigPreview.png";

        protected override string LanguageResourceDictionaryURL => @"classes/plugins/ngpluginparagraph/ngpluginparagraphchat/language/langchat.xml";

        public override string Author => "Example Vendor";

        public override NGPluginParagraphEditorControl CreateEditorControl()
        {
            // Hands the factory's Session to the control, which needs it for the windows it opens.
            return new EditorControlDefault(Session);
        }

        public override string HelpFile
        {
            get
            {
                // The help file sits beside the assembly and takes its name: an assembly named
                // NGPluginParagraphChat in folder F resolves to F\NGPluginParagraphChat.chm.
                string assemblyFolder = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
                string assemblyName = Assembly.GetExecutingAssembly().GetName().Name;

                return Path.Combine(assemblyFolder, $"{assemblyName}.chm");
            }
        }

        public override string InitialVersion => "3.0";
        
        /// <summary>
        /// Builds a new dictionary on each access, holding a single entry. Its key is also the
        /// resource key for the page caption.
        /// </summary>
        public override Dictionary<string, string> StandardPages => new Dictionary<string, string>() { { StandardPagePrivacy, (string)PluginResources.Instance[StandardPagePrivacy] } };
    }
}
