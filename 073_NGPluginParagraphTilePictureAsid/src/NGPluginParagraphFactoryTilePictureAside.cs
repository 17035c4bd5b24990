/*
 * Registers the tile-beside-picture paragraph with the host. It supplies its captions from plugin
 * resources, its preview image URLs and a help file path. Its editor is created with the factory's
 * Session. It also tells the host how well a dragged object fits the paragraph. The two static
 * flags hold the editor's expander state for all editor instances.
 */
using System.Windows;

using ZalvaRo;
using ZalvaRo.UI;

namespace NGPluginParagraphTilePictureAsideNS
{
    public class NGPluginParagraphFactoryTilePictureAside : NGPluginFactoryParagraph<NGPluginParagraphTilePictureAside>
    {
        PluginResources pluginResources = new PluginResources();
        /// <summary>
        /// These are written by the editor in ReadFromControls and read back in WriteToControls.
        /// </summary>
        public static bool CaptionIsOpen;
        public static bool ClickBehaviourIsOpen;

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
            get { return "NGPluginParagraphTilePictureAside"; }
        }

        public override string CategoryCaption
        {
            get { return (string)pluginResources["factoryCategoryCaption"]; }
        }

        protected override string ImageRessourceURL
        {
            get { return "pack://application:,,,/NGPluginParagraphTilePictureAside;component/Images/PluginPreview/PluginPreview.png"; }
        }

        protected override string PreviewRessourceURL
        {
            get { return "pack://application:,,,/NGPluginParagraphTilePictureAside;component/Images/PluginPreview/BigPreview.png"; }
        }

        public override string Author
        {
            get { return "Contoso Software"; }
        }


        public override NGPluginParagraphEditorControl CreateEditorControl()
        {
            return new EditorControlDefault(Session);
        }

        /// <summary>
        /// The help file is looked up next to the plugin assembly.
        /// </summary>
        public override string HelpFile { get { return HelpFileHelper; } }

        public static string HelpFileHelper
        {
            get
            {
                // The path is the assembly's folder plus its assembly name with ".chm" appended.
                string path = System.IO.Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().Location);
                string assemblyname = System.Reflection.Assembly.GetExecutingAssembly().GetName().Name;
                return System.IO.Path.Combine(path, assemblyname + ".chm");
            }
        }

        public override string InitialVersion => "8.0";

        /// <summary>
        /// Returns 100 to accept a drop and -1 to refuse it. A null object is refused.
        /// </summary>
        public override int HandleDragOver(IDataObject draggedObject) // Preview Drop
        {

            if (draggedObject != null)
            {
                DragDataMovableMulti data = draggedObject.GetData(typeof(DragDataMovableMulti)) as DragDataMovableMulti;
                if (data != null)
                {
                    // Only a single moved object that is a picture is accepted this way. A
                    // selection of two objects falls through to the "NGPicture" format check.
                    if (data.MovedObjects.Count == 1)
                        if (data.MovedObjects[0].ObjectClass == NGObjectMapped.GetObjectClass(typeof(NGPicture)))
                        {
                            return 100;
                        }
                }


                // This is the same format key that GetRelatedData in the paragraph sets and
                // ApplyDraggedData reads.
                if (draggedObject.GetDataPresent("NGPicture")) // Dropping a picture from file explorer ...
                {
                    return 100;
                }
            }
            return -1;
        }

    }
}
