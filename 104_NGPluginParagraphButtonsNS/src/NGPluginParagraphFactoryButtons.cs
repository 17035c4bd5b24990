/*
 * Registers the buttons paragraph with the host. The factory, typed to NGPluginParagraphButtons,
 * creates EditorControlDefault for the current Session and supplies descriptive metadata. Caption,
 * summary and category caption come from PluginResources by key. The images are pack URIs into the
 * NGPluginParagraphButtons assembly, and the help file path is derived from the running assembly's
 * location.
 */
using ZalvaRo;
using System.IO;
using System.Reflection;

namespace NGPluginParagraphButtonsNS
{
    public class NGPluginParagraphFactoryButtons : NGPluginFactoryParagraph<NGPluginParagraphButtons>
    {
        private PluginResources pluginResources = new PluginResources();

        public NGPluginParagraphFactoryButtons() : base()
        {
        }

        public override NGPluginParagraphEditorControl CreateEditorControl()
        {
            return new EditorControlDefault(Session);
        }

        public override string Author
        {
            get
            {
                return "Example Software GmbH";

            }
        }

        public override string Caption
        {
            get
            {
                // The resource is cast to string, so a value of another type under this key throws
                // InvalidCastException.
                return (string)pluginResources["factoryCaption"];
            }
        }

        public override string Summary
        {
            get
            {
                return (string)pluginResources["factorySummary"];

            }
        }

        public override string Name
        {
            get
            {
                // Same text as the PluginName set in the paragraph constructor.
                return "NGPluginParagraphButtons";
            }
        }

        public override string CategoryCaption
        {
            get
            {
                return (string)pluginResources["factoryCategoryCaption"];

            }
        }

        protected override string ImageRessourceURL
        {
            get
            {
                return "pack://application:,,,/NGPluginParagraphButtons;component/Images/PluginPreview/PluginPreview.png";
            }
        }

        protected override string PreviewRessourceURL
        {
            get
            {
                return "pack://application:,,,/NGPluginParagraphButtons;component/Images/PluginPreview/BigPreview.png";
            }
        }

        public override string HelpFile
        {
            get
            {
                return HelpFileHelper;
            }
        }

        /// <summary>
        /// Builds the .chm path next to the executing assembly. For example, an assembly named
        /// NGPluginParagraphButtons in a plugins folder gives plugins\NGPluginParagraphButtons.chm.
        /// </summary>
        public static string HelpFileHelper
        {
            get
            {
                string assemblyPath = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
                string assemblyName = Assembly.GetExecutingAssembly().GetName().Name;
                return Path.Combine(assemblyPath, assemblyName + ".chm");
            }
        }

        public override string InitialVersion
        {
            get
            {
                return "5.0";
            }
        }
    }
}
