using System;
using System.Windows.Controls;

namespace NGPluginParagraphMultiColumnTextNS {
    // Class NGPluginParagraphFactoryMultiColumnText
    public class NGPluginParagraphFactoryMultiColumnText : ZalvaRo.NGPluginFactoryParagraph<NGPluginParagraphMultiColumnText> {

        // Properties

        public override String Caption {
            get {
                return (String)pluginResources["factoryCaption"];
            }
        }

        public override String Summary {
            get {
                return (String)pluginResources["factorySummary"];
            }
        }

        /// <summary>
        /// The paragraph class sets this same string as its PluginName, so changing one without the
        /// other breaks the match between factory and paragraph.
        /// </summary>
        public override String Name {
            get {
                return "NGPluginParagraphMultiColumnText";
            }
        }

        public override String CategoryCaption {
            get {
                return (String)pluginResources["factoryCategoryCaption"];
            }
        }

        // Member

        private PluginResources pluginResources = new PluginResources();

        // Constructor

        /*<summary>This constructor is declared, but it has an empty body</summary>*/
        public NGPluginParagraphFactoryMultiColumnText() : base() {}

        // Methods

        public override ZalvaRo.NGPluginParagraphEditorControl CreateEditorControl() {
            return new EditorControlDefault(Session);
        }

        /* Gets the file of the plugin help. */
        public override string HelpFile {
            get {
                // The help file is looked up beside the plugin assembly and named after it, so
                // renaming the assembly requires renaming the .chm too.
                string pluginFolderPath = System.IO.Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().Location);
                string pluginName = System.Reflection.Assembly.GetExecutingAssembly().GetName().Name;
                return System.IO.Path.Combine(pluginFolderPath, pluginName + ".chm");
            }
        }

        /* Gets the image ressource URL of the plugin. */
        protected override string ImageRessourceURL {
            get {
                // The pack URI names the assembly, so it must change if the assembly is renamed.
                return "pack://application:,,,/NGPluginParagraphMultiColumnText;component/Images/PluginPreview/PluginPreview.png";
            }
        }

        /* Gets the preview ressource URL of the plugin. */
        protected override string PreviewRessourceURL {
            get {
                return "pack://application:,,,/NGPluginParagraphMultiColumnText;component/Images/PluginPreview/BigPreview.png";
            }
        }

        /* Gets the author of the plugin. */
        public override string Author {
            get {
                return "Northwind Web Tools";
            }
        }

        /* Gets the version of the host application the plugin was first deployed with. */
        public override string InitialVersion {
            get {
                return "8.0";
            }
        }

        /* Determines the priority with which the plugin accepts dragged data. */
        public override int HandleDragOver(System.Windows.IDataObject draggedObject) {
            // Only data in the "NGHTMLText" format is claimed, which is the same format that
            // GetRelatedData writes and ApplyDraggedData reads.
            if (draggedObject != null && draggedObject.GetDataPresent("NGHTMLText")) {
                return 100;
            }

            // Returning -1 declines the drag so another plugin can take it.
            return -1;
        }

    }

}
