/*
 * Registers the button paragraph plugin. It supplies caption, summary and category text from
 * PluginResources, pack URIs for its preview images, a help file path and an initial version. The
 * generic base parameter ties the factory to NGPluginParagraphButton, and CreateEditorControl
 * hands the factory's Session to a new EditorControlDefault.
 */
using ZalvaRo;

namespace NGPluginParagraphButtonNS
{
    public class NGPluginParagraphFactoryButton : NGPluginFactoryParagraph<NGPluginParagraphButton>
    {
        // overridden properties
        public override string Author { get { return "Example Publisher Ltd."; } }
        public override string Caption { get { return (string)PluginResources.Instance["factoryCaption"]; } }
        public override string Summary { get { return (string)PluginResources.Instance["factorySummary"]; } }
        /// <summary>
        /// Returns the same string that the paragraph constructor assigns to PluginName.
        /// </summary>
        public override string Name { get { return "NGPluginParagraphButton"; } }
        public override string CategoryCaption { get { return (string)PluginResources.Instance["factoryCategoryCaption"]; } }

        // protected overridden properties
        protected override string ImageRessourceURL { get { return "pack://application:,,,/NGPluginParagraphButton;component/Images/PluginPreview/PluginPreview.png"; } }
        protected override string PreviewRessourceURL { get { return "pack://application:,,,/NGPluginParagraphButton;component/Images/PluginPreview/BigPreview.png"; } }

        public NGPluginParagraphFactoryButton()
        {
        }

        // overridden methods
        public override NGPluginParagraphEditorControl CreateEditorControl()
        {
            return new EditorControlDefault(Session);
        }

        // overridden properties
        public override string HelpFile
        {
            get
            {
                // The help file sits next to the executing assembly and takes its name; for
                // example, an assembly named NGPluginParagraphButton in folder Plugins yields
                // Plugins\NGPluginParagraphButton.chm.
                string filepath = System.IO.Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().Location);
                string filename = System.Reflection.Assembly.GetExecutingAssembly().GetName().Name;
                filepath = System.IO.Path.Combine(filepath, filename + ".chm");
                return filepath;
            }
        }
        public override string InitialVersion { get { return "1.0"; } }
    }
}
