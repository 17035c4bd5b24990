/*
 * Registers the blog-teaser paragraph with the host. It supplies the display texts from
 * PluginResources, preview images and help and language file locations. It also creates the editor
 * control, passing on its Session. Name returns the same text that the paragraph constructor
 * assigns to PluginName.
 */
using System.Reflection;
using System.IO;
using ZalvaRo;

namespace NGPluginParagraphBlogTeaserNS
{
    public class NGPluginParagraphFactoryBlogTeaser : NGPluginFactoryParagraph<NGPluginParagraphBlogTeaser>
    {
        private PluginResources pluginResources = new PluginResources();

        public override string Caption
        {
            get { return (string)pluginResources["factoryCaption"]; }
        }

        public override string Summary
        {
            get { return (string)pluginResources["factorySummary"]; }
        }

        public override string Name
        {
            get { return "NGPluginParagraphBlogTeaser"; }
        }

        public override string CategoryCaption
        {
            get { return (string)pluginResources["factoryCategoryCaption"]; }
        }

        protected override string ImageRessourceURL
        {
            get { return "pack://application:,,,/NGPluginParagraphBlogTeaser;component/Images/PluginPreview/PluginPreview.png"; }
        }

        protected override string PreviewRessourceURL
        {
            get { return "pack://application:,,,/NGPluginParagraphBlogTeaser;component/Images/PluginPreview/BigPreview.png"; }
        }

        public override string Author
        {
            get { return "Example Software Ltd."; }
        }

        /// <summary>
        /// The editor receives this factory's Session, which its language button passes on to the
        /// language editor.
        /// </summary>
        public override NGPluginParagraphEditorControl CreateEditorControl()
        {
            return new EditorControlDefault(Session);
        }

        /// <summary>
        /// Builds the help path from the running assembly: an assembly named N loaded from folder D
        /// gives D\N.chm.
        /// </summary>
        public override string HelpFile
        {
            get
            {
                System.Reflection.Assembly ass = System.Reflection.Assembly.GetExecutingAssembly();

                string assemblyPath = System.IO.Path.GetDirectoryName(ass.Location);
                string helpFileName = ass.GetName().Name;

                return System.IO.Path.Combine(assemblyPath, helpFileName + ".chm");
            }
        }

        public override string InitialVersion
        {
            get
            {
                return "3.0";
            }
        }

        /// <summary>
        /// The same path is opened by the editor's language button.
        /// </summary>
        protected override string LanguageResourceDictionaryURL
        {
            get
            {
                return @"classes/plugins/ngpluginparagraph/ngpluginparagraphblogteaser/language/langblogteaser.xml";
            }
        }


    }
}
