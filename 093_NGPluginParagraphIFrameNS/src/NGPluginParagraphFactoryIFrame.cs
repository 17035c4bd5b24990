/*
 * Describes the iframe paragraph plugin to the host and creates its editor. Caption, summary and
 * category text come from PluginResources. Preview images are pack URIs inside the
 * NGPluginParagraphIFrame assembly, and the help file sits next to the loaded assembly.
 */
using ZalvaRo;
using System.Reflection;
using System.IO;


namespace NGPluginParagraphIFrameNS
{
    public class NGPluginParagraphFactoryIFrame : NGPluginFactoryParagraph<NGPluginParagraphIFrame>
    {        
        /// <summary>
        /// Each factory instance holds its own resource dictionary, read by every localized
        /// property below.
        /// </summary>
        private PluginResources pluginResources = new PluginResources();

        public override string Caption
        {
            get { return (string)pluginResources["factoryCaption"]; }
        }

        public override string Author
        {
            get { return "Example Software Company"; }
        }

        public override string Summary
        {
            get { return (string)pluginResources["factorySummary"]; }
        }

        public override string Name
        {
            // Must match the PluginName that NGPluginParagraphIFrame sets in its constructor.
            get { return "NGPluginParagraphIFrame"; }
        }

        public override string CategoryCaption
        {
            get { return (string)pluginResources["factoryCategoryCaption"]; }
        }

        protected override string ImageRessourceURL
        {
            get { return @"pack://application:,,,/NGPluginParagraphIFrame;component/Images/PluginPreview/PluginPreview.png"; }
        }

        protected override string PreviewRessourceURL
        {
            get { return @"pack://application:,,,/NGPluginParagraphIFrame;component/Images/PluginPreview/BigPreview.png"; }
        }

        public override NGPluginParagraphEditorControl CreateEditorControl()
        {
            // Passes the factory's Session through so the editor shares it.
            return new EditorControlDefault(Session);
        }

        public override string HelpFile
        {
            get {
                // The help path is built from the assembly's own location and name. For example,
                // Plugins\NGPluginParagraphIFrame.dll yields Plugins\NGPluginParagraphIFrame.chm.
                string myPath = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
                string myName = Assembly.GetExecutingAssembly().GetName().Name;
                return Path.Combine(myPath, myName + ".chm");
            }
        }

        public override string InitialVersion
        {
            get { return "1.0"; }
        }
    }
}
