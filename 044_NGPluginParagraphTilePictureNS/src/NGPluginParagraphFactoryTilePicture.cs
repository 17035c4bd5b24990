/*
 * Registers the tile-picture paragraph type with the host. It supplies the caption, summary and
 * category text from a resource dictionary, the preview image URIs and the help file path. It
 * creates EditorControlDefault as the editor and scores drag-overs, so that a single dragged
 * picture can be dropped as a tile. Two static flags remember which editor sections were expanded,
 * and they outlive any single editor.
 */
using System.IO;
using System.Reflection;
using System.Windows;
using System.Windows.Markup;
using ZalvaRo;
using ZalvaRo.UI;

namespace NGPluginParagraphTilePictureNS
{
    public class NGPluginParagraphFactoryTilePicture : NGPluginFactoryParagraph<NGPluginParagraphTilePicture>
    {
        /// <summary>
        /// Written by EditorControlDefault.ReadFromControls and read back by WriteToControls.
        /// Because the fields are static, every editor in the process shares them.
        /// </summary>
        public static bool CaptionIsOpen;
        public static bool ClickBehaviourIsOpen;

        public override string Caption
        {
            // The resource value is cast to string, so a value of any other type under this key
            // would make the getter throw.
            get { return (string)pluginResources["factoryCaption"]; }
        }

        public override string Summary
        {
            get { return (string)pluginResources["factorySummary"]; }
        }

        public override string Name
        {
            get { return "NGPluginParagraphTilePicture";}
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
                return "pack://application:,,,/NGPluginParagraphTilePicture;component/Images/PluginPreview/PluginPreview.png";
            }
        }

        protected override string PreviewRessourceURL
        {
            get
            {
                return "pack://application:,,,/NGPluginParagraphTilePicture;component/Images/PluginPreview/BigPreview.png";
            }
        }

        public override string Author
        {
            get { return "Example Software GmbH";}
        }

        /// <summary>
        /// Initialized before the constructor body runs, so the resource-backed properties work on
        /// every instance.
        /// </summary>
        PluginResources pluginResources = new PluginResources();

        public NGPluginParagraphFactoryTilePicture()
        {

        }

        public override NGPluginParagraphEditorControl CreateEditorControl()
        {
            return new EditorControlDefault(Session);
        }

        /// <summary>
        /// Builds the help path from the executing assembly: the folder it was loaded from, joined
        /// with its simple name plus ".chm". For an assembly named NGPluginParagraphTilePicture in
        /// folder P, the result is P\NGPluginParagraphTilePicture.chm.
        /// </summary>
        public static string HelpFileHelper
        {
            get
            {
                string pluginDirectory = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);

                string pluginAssemblyName = Assembly.GetExecutingAssembly().GetName().Name;

                return Path.Combine(pluginDirectory, pluginAssemblyName + ".chm");
            }
        }

        public override string HelpFile
        {
            get { return HelpFileHelper; }
        }

        public override string InitialVersion
        {
            get { return "8.0"; }
        }

        // drag support, i.e. dragging a picture to a textparagraph.
        public override int HandleDragOver(IDataObject draggedObject)
        {
            // common test for dragged objects
            if (draggedObject != null)
            {
                // dragged picture?
                DragDataMovableMulti dragDataMovableMulti = draggedObject.GetData(typeof(DragDataMovableMulti)) as DragDataMovableMulti;

                // Accepts only a drag of exactly one object whose class is the picture class.
                // Several pictures, or any other kind of object, fall through to the next check.
                if (dragDataMovableMulti != null &&
                    dragDataMovableMulti.MovedObjects.Count == 1 &&
                    dragDataMovableMulti.MovedObjects[0].ObjectClass == NGObjectMapped.GetObjectClass(typeof(NGPicture)))
                {
                    return 100;
                }

                // alternative way to pass a picture: via clipboard, handled frontend-only
                if (draggedObject.GetDataPresent("NGPicture"))
                {
                    return 100;
                }
            }

            // -1 is returned for null data, for a multi-object drag or a non-picture object, and
            // when no "NGPicture" format is present.
            return -1;
        }
    }
}
