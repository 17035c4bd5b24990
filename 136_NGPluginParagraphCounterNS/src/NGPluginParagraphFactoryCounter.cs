/*
 * Creates counter paragraphs and describes them to the host. Caption, summary and category caption
 * come from a PluginResources dictionary, and the preview images come from pack URIs. It also
 * supplies an editor control, one property page, and a help file path beside the assembly. The
 * style controller is built once, on first use, and the editor's style list shares it.
 */
using NGPluginParagraphCounterNS;
using ZalvaRo;
using System.IO;
using System.Reflection;
using System.Windows;

namespace NGPluginParagraphCounterNS
{
    public class NGPluginParagraphFactoryCounter : NGPluginFactoryParagraph<NGPluginParagraphCounter>
    {
        public override string Author => "Example Plugin Vendor";

        private NGStyleController styleController = null;

        internal NGStyleController StyleController
        {
            get
            {
                // The controller is built with the Session of the first access. Later accesses
                // reuse it.
                if (styleController == null)
                {
                    styleController = new NGStyleController(Session, "/classes/plugins/ngpluginparagraph/ngpluginparagraphcounter/styles/");
                }

                return styleController;
            }
        }


        public override string Caption => (string)pluginResources["factoryCaption"];
        public override string Summary => (string)pluginResources["factorySummary"];
        public override string Name => "NGPluginParagraphCounter";
        public override string CategoryCaption => (string)pluginResources["factoryCategoryCaption"];
        /// <summary>
        /// Both pack URIs point to resources inside the NGPluginParagraphCounter assembly.
        /// </summary>
        protected override string ImageRessourceURL => $@"pack://application:,,,/NGPluginParagraphCounter;component/Images/PluginPreview/PluginPreview.png";
        protected override string PreviewRessourceURL => $@"pack://application:,,,/NGPluginParagraphCounter;component/Images/PluginPreview/BigPreview.png";

        PluginResources pluginResources = new PluginResources();

        public NGPluginParagraphFactoryCounter()
        {
            // This adds the only property page, captioned "Zugriffe". Each call of the delegate
            // creates a new PropertyPageControlDefault.
            propertyPages.Add(new NGPluginParagraphPropertyPage("Zugriffe", CreatePropertyPageDefault));
        }

        public override NGPluginParagraphEditorControl CreateEditorControl()
        {
            return new EditorControlDefault(Session);
        }
        NGPluginParagraphPropertyPageControl CreatePropertyPageDefault()
        {
            return new PropertyPageControlDefault(Session);
        }

        public override string HelpFile
        {
            get
            {
                string path = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
                string filename = Assembly.GetExecutingAssembly().GetName().Name;

                // For example, an assembly plugins\NGPluginParagraphCounter.dll gives the help
                // file plugins\NGPluginParagraphCounter.chm.
                return Path.Combine(path, filename + ".chm");
            }
        }

        public override string InitialVersion => "1.0";
    }
}
