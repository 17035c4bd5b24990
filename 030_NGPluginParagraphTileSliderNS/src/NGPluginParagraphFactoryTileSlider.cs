/*
 * Describes the tile slider plugin to the host: its caption, summary and category text from plugin
 * resources, its preview images, its author and its help file path. It creates the editor control
 * for a paragraph and scores drag-over data to decide whether a drop is accepted. It also holds
 * the drag-source flag, which every editor it creates reads on load and writes back on save.
 */
using System.IO;
using System.Reflection;
using System.Windows;
using ZalvaRo;
using ZalvaRo.UI;

namespace NGPluginParagraphTileSliderNS
{
    public class NGPluginParagraphFactoryTileSlider : NGPluginFactoryParagraph<NGPluginParagraphTileSlider>
    {
        /// <summary>
        /// Caption, Summary and CategoryCaption look up their text here by key and cast the result
        /// to string.
        /// </summary>
        private PluginResources pluginResources = new PluginResources();

        /// <summary>
        /// Editors copy this in WriteToControls and store it back in ReadFromControls.
        /// </summary>
        internal bool ShowDragSource = true;

        public override string Caption => (string)pluginResources["factoryCaption"];

        public override string Summary => (string)pluginResources["factorySummary"];

        public override string Name => "NGPluginParagraphTileSlider";

        public override string CategoryCaption => (string)pluginResources["factoryCategoryCaption"];

        protected override string ImageRessourceURL => "pack://application:,,,/NGPluginParagraphTileSlider;component/Images/PluginPreview/PluginPreview.png";

        protected override string PreviewRessourceURL => "pack://application:,,,/NGPluginParagraphTileSlider;component/Images/PluginPreview/BigPreview.png";

        public override string Author => "Example Software GmbH";

        public override NGPluginParagraphEditorControl CreateEditorControl()
        {
            return new EditorControlDefault(base.Session, this);
        }

        public override string HelpFile => HelpFileHelper;

        /// <summary>
        /// Builds the help path from the directory of the executing assembly and the assembly name,
        /// not its file name. For example, an assembly named NGPluginParagraphTileSlider loaded
        /// from a folder gives NGPluginParagraphTileSlider.chm in that same folder.
        /// </summary>
        public static string HelpFileHelper
        {
            get
            {
                string filepath = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
                string filename = Assembly.GetExecutingAssembly().GetName().Name;
                return Path.Combine(filepath, filename + ".chm");
            }
        }

        /// <summary>
        /// The first Release-Version (Major.Minor) in which this plugin has been used/available
        /// </summary>
        public override string InitialVersion => "8.0";

        /// <summary>
        /// Prüft ob eine Draganddrop-Operation mit dem übergebenen Objekt zulässig ist.
        /// </summary>
        /// <param name="draggedObject">Zu prüfendes Objekt</param>
        /// <returns>Gibt zurück, wie gut das Objekt auf dieses Plugin passt (0-100). Bei einem Wert von -1 ist Draganddrop nicht zulässig.</returns>
        public override int HandleDragOver(IDataObject draggedObject)
        {
            if (draggedObject != null)
            {
                // The `as` cast gives null when the drag carries no multi-object data, and the
                // check then falls through to the bouquet format.
                DragDataMovableMulti dragDataMovableMulti = draggedObject.GetData(typeof(DragDataMovableMulti)) as DragDataMovableMulti;
                // Moved objects are matched on their mapped class name, compared as strings.
                string mappedClassName = NGObjectMapped.GetObjectClass(typeof(NGPicture));
                int num = 0;
                if (dragDataMovableMulti != null)
                {
                    foreach (NGObjectNamed movedObject in dragDataMovableMulti.MovedObjects)
                    {
                        if (movedObject.ObjectClass == mappedClassName)
                        {
                            num++;
                        }
                    }

                    // Only picture objects are counted, and any others are ignored. Three pictures
                    // and two folders score 100, while one picture or seven pictures score -1. Any
                    // multi-object drag returns here and never reaches the bouquet check.
                    if (num >= 2 && num <= 6)
                    {
                        return 100;
                    }

                    return -1;
                }

                // This is the format GetRelatedData on the paragraph produces, so one slider's
                // items can be dropped onto another.
                if (draggedObject.GetDataPresent("NGPictureBouquet"))
                {
                    return 100;
                }
            }

            return -1;
        }
    }
}
