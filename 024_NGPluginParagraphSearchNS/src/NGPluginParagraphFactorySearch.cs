/*
 * Registers the search paragraph plugin with the host. Captions and the summary come from a
 * PluginResources instance; names, resource URLs and the help file path are fixed. It declares one
 * standard page under the search key and creates EditorControlDefault editors bound to the
 * factory's session.
 */
using ZalvaRo;
using System.Collections.Generic;
using System.IO;
using System.Windows.Controls;
using System.Reflection;

namespace NGPluginParagraphSearchNS
{
    public class NGPluginParagraphFactorySearch : NGPluginFactoryParagraph<NGPluginParagraphSearch>
    {
        /// <summary>
        /// This key is shared with EditorControlDefault, which reads and writes the standard page
        /// setting under it.
        /// </summary>
        internal const string StandardPageSearch = "search";


        public override string Author { get { return "Sample Publisher Ltd."; } }

        public override string Caption { get { return (string)pluginResources["factoryCaption"]; } }

        public override string Summary { get { return (string)pluginResources["factorySummary"]; } }

        public override string Name { get { return "NGPluginParagraphSearch"; } }

        public override string CategoryCaption { get { return (string)pluginResources["factoryCategoryCaption"]; } }

        /// <summary>
        /// Builds a new dictionary on each access, with the plugin caption as the display text of
        /// the single entry.
        /// </summary>
        public override Dictionary<string, string> StandardPages { get { return new Dictionary<string, string> { { StandardPageSearch, (string)pluginResources["factoryCaption"] } }; } }


        protected override string LanguageResourceDictionaryURL { get { return "classes/plugins/ngpluginparagraph/ngpluginparagraphsearch/language/langsearch.xml"; } }

        protected override string ImageRessourceURL { get { return "pack://application:,,,/NGPluginParagraphSearch;component/Images/PluginPreview/PluginPreview.png"; } }

        protected override string PreviewRessourceURL { get { return "pack://application:,,,/NGPluginParagraphSearch;component/Images/PluginPreview/BigPreview.png"; } }

        /// <summary>
        /// A field initializer, so it is set before any caption getter can run.
        /// </summary>
        private PluginResources pluginResources = new PluginResources();

        public override NGPluginParagraphEditorControl CreateEditorControl()
        {
            return new EditorControlDefault(Session);
        }
        /// <summary>
        /// Places the help file next to the executing assembly and names it after that assembly; an
        /// assembly named NGPluginParagraphSearch yields NGPluginParagraphSearch.chm in the same
        /// folder.
        /// </summary>
        public override string HelpFile { get { return Path.Combine(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location), Assembly.GetExecutingAssembly().GetName().Name + ".chm"); } }

        public override string InitialVersion { get { return "1.0"; } }

    }
}
