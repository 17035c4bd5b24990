/*
 * Registers the share paragraph with the host and describes it. The factory creates the editor
 * control, and it supplies the display texts from PluginResources, the preview image URIs, the
 * language file path and the help file location.
 */
using ZalvaRo;
using System.Windows;

namespace NGPluginParagraphShareNS
{
    public class NGPluginParagraphFactoryShare : NGPluginFactoryParagraph<NGPluginParagraphShare>
    {
        /// <summary>
        /// Each factory instance has its own resource lookup; the caption, summary and category
        /// texts are read from it by key and cast to string.
        /// </summary>
        PluginResources pluginResources = new PluginResources();
        public NGPluginParagraphFactoryShare()
            : base()
        {

        }

        public override NGPluginParagraphEditorControl CreateEditorControl()
        {
            // Passes the factory's Session on, so the editor can open the language resource
            // window.
            return new EditorControlDefault(Session);
        }

        #region Public properties

        public override string Caption
        {
            get
            {
                return (string)pluginResources[@"factoryCaption"];
            }
        }
        public override string Summary
        {
            get
            {
                return (string)pluginResources[@"factorySummary"];
            }
        }
        public override string Name
        {
            get
            {
                // This is the same string that the paragraph constructor assigns to PluginName.
                return @"NGPluginParagraphShare";
            }
        }
        public override string CategoryCaption
        {
            get
            {
                return (string)pluginResources[@"factoryCategoryCaption"];
            }
        }
        protected override string ImageRessourceURL
        {
            get
            {
                // A WPF pack URI for a resource compiled into the NGPluginParagraphShare assembly.
                return @"pack://application:,,,/NGPluginParagraphShare;component/"
                    + @"Images/PluginPreview/PluginPreview.png";
            }
        }
        protected override string PreviewRessourceURL
        {
            get
            {
                return @"pack://application:,,,/NGPluginParagraphShare;component/"
                    + @"Images/PluginPreview/BigPreview.png";
            }
        }

        protected override string LanguageResourceDictionaryURL
        {
            get
            {
                return @"classes/plugins/ngpluginparagraph/ngpluginparagraphshare/language/langshare.xml";
            }
        }

        public override string Author
        {
            get
            {
                return @"Example Software GmbH";
            }
        }

        public override string HelpFile
        {
            get
            {
                // Puts a .chm file named after the assembly's simple name beside the assembly.
                // Example: an assembly in C:\Plugins named NGPluginParagraphShare gives
                // C:\Plugins\NGPluginParagraphShare.chm.
                string myDir = System.IO.Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().Location);
                string myName = System.Reflection.Assembly.GetExecutingAssembly().GetName().Name;
                return System.IO.Path.Combine(myDir, myName + @".chm");
            }
        }

        public override string InitialVersion
        {
            get
            {
                return "2.0";
            }
        }
        #endregion
    }
}
