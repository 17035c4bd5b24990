using ZalvaRo;
using System.IO;
using System.Reflection;
using System.Windows;

namespace NGPluginParagraphTextNS
{
    /// <summary>
    /// Factory class for HTML text plugin.
    /// </summary>
    public class NGPluginParagraphFactoryText : NGPluginFactoryParagraph<NGPluginParagraphText>
    {
        /// <summary>
        /// Open state of the caption section.
        /// </summary>
        public bool CaptionIsOpen;

        /// <summary>
        /// Open state of the click behaviour section.
        /// </summary>
        public bool ClickBehaviourIsOpen;

        /// <summary>
        /// Each factory instance loads its own copy of the resource dictionary used for the
        /// localized display strings.
        /// </summary>
        PluginResources pluginResources = new PluginResources();

        /// <summary>
        /// Constructor for the interface plugin factory.
        /// </summary>
        public NGPluginParagraphFactoryText()
        {
        }

        /// <summary>
        /// Plugin author display string
        /// </summary>
        public override string Author
        {
            get
            {
                return "Example Software Ltd";
            }
        }

        /// <summary>
        /// Plugin caption/name display string
        /// </summary>
        public override string Caption
        {
            get
            {
                // The captions are looked up in the shared resource dictionary and cast to string,
                // so a missing key or a non-string entry fails at this cast.
                return (string)pluginResources["factoryCaption"];

            }
        }

        /// <summary>
        /// Plugin summary/description display string
        /// </summary>
        public override string Summary
        {
            get
            {
                return (string)pluginResources["factorySummary"];
            }
        }

        /// <summary>
        /// Plugin identification string.
        /// </summary>
        public override string Name
        {
            get
            {
                // This identifier must stay equal to the PluginName set in the plugin constructor.
                return "NGPluginParagraphText";
            }
        }

        /// <summary>
        /// Plugin category display string.
        /// </summary>
        public override string CategoryCaption
        {
            get
            {
                return (string)pluginResources["factoryCategoryCaption"];

            }
        }

        /// <summary>
        /// Creates and returns a new instance of the plugins type editor control.
        /// </summary>
        /// <returns>New editor control.</returns>
        public override NGPluginParagraphEditorControl CreateEditorControl()
        {
            // A new editor is created on every call and receives this factory so it can read and
            // store the section open states.
            return (new EditorControlDefault(Session,this));
        }

        /// <summary>
        /// Get the absolute path of the help file pertaining to this plugin.
        /// </summary>
        public override string HelpFile
        {
            get
            {
                return HelpFileHelper;
            }
        }

        /// <summary>
        /// Get the absolute path of the help file pertaining to this plugin.
        /// </summary>
        static public string HelpFileHelper
        {
            get
            {
                // The help file sits beside this plugin's assembly and shares its simple name with
                // a .chm extension, for example a DLL in C:\Plugins named
                // NGPluginParagraphText.dll gives C:\Plugins\NGPluginParagraphText.chm. Existence
                // of the file is not checked here.
                string pathToDLLFolder = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
                string executingAssemblyName = Assembly.GetExecutingAssembly().GetName().Name;

                return (Path.Combine(pathToDLLFolder, executingAssemblyName + ".chm"));
            }
        }

        /// <summary>
        /// Initial plugin version.
        /// </summary>
        public override string InitialVersion
        {
            get
            {
                return "1.0";
            }
        }

        /// <summary>
        /// Resource URL for the object type preview picture.
        /// </summary>
        protected override string ImageRessourceURL
        {
            get
            {
                return "pack://application:,,,/NGPluginParagraphText;component/Images/Preview/PluginPreview.png";
            }
        }

        /// <summary>
        /// Resource URL for the object type preview picture.
        /// </summary>
        protected override string PreviewRessourceURL
        {
            get
            {
                return "pack://application:,,,/NGPluginParagraphText;component/Images/Preview/BigPreview.png";
            }
        }

        /// <summary>
        /// Rates the dragged data for a drop operation on this plugin.
        /// </summary>
        /// <param name="draggedObject">The dragged data object</param>
        /// <returns>100 if HTML text is present, otherwise -1.</returns>
        public override int HandleDragOver(IDataObject draggedObject)
        {

            // The format name must match the one written by GetRelatedData in the plugin class,
            // otherwise text dragged from one text paragraph would not be accepted by another.
            if ((draggedObject != null) && (draggedObject.GetDataPresent("NGHTMLText")))
            {
                // A positive rating offers this plugin as a drop target; -1 declines the drop,
                // including when no data object is given.
                return 100;
            }
            return -1;
        }
    }
}
