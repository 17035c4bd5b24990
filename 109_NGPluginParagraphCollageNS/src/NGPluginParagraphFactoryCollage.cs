/*
 * Registers the collage paragraph with the plugin system: supplies its caption, summary and
 * category from PluginResources, fixed image and language resource locations, a help file path,
 * and creates EditorControlDefault with the factory's Session.
 */
using System.IO;
using System.Reflection;

namespace NGPluginParagraphCollageNS
{
    public class NGPluginParagraphFactoryCollage : ZalvaRo.NGPluginFactoryParagraph<NGPluginParagraphCollage>
    {
        /// <summary>
        /// Caption, summary and category are looked up by key in PluginResources and cast to
        /// string.
        /// </summary>
        public override string Caption { get { return (string)pluginResources["factoryCaption"]; } }
        public override string Summary { get { return (string)pluginResources["factorySummary"]; } }
        public override string Name { get { return "NGPluginParagraphCollage"; } }
        public override string CategoryCaption { get { return (string)pluginResources["factoryCategoryCaption"]; } }
        protected override string ImageRessourceURL { get { return "pack://application:,,,/NGPluginParagraphCollage;component/Images/PluginPreview/PluginPreview.png"; } }
        protected override string PreviewRessourceURL { get { return "pack://application:,,,/NGPluginParagraphCollage;component/Images/PluginPreview/BigPreview.png"; } }
        protected override string LanguageResourceDictionaryURL { get { return "classes/plugins/ngpluginparagraph/ngpluginparagraphcollage/language/langcollage.xml"; } }
        public override string Author { get { return "Example Software Ltd."; } }

        private PluginResources pluginResources = new PluginResources();

        public NGPluginParagraphFactoryCollage()
        {

        }

        public override ZalvaRo.NGPluginParagraphEditorControl CreateEditorControl()
        {
            // Each call builds a new editor bound to the factory's current Session.
            return new EditorControlDefault(Session);
        }

        /// <summary>
        /// Points to a .chm beside the executing assembly and named after it: for assembly X in
        /// folder D this is D\X.chm. The path is returned without checking that the file exists.
        /// </summary>
        public override string HelpFile
        {
            get
            {
                var assemblyFolder = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
                var assemblyName = Assembly.GetExecutingAssembly().GetName().Name;
                var filename = Path.Combine(assemblyFolder, assemblyName + ".chm");
                return filename;
            }
        }

        public override string InitialVersion
        {
            get
            {
                return "2.0";
            }
        }
    }
}
