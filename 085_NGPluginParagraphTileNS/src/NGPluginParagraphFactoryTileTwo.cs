/*
 * Registers the two-tile paragraph type with the host. Localized texts come from PluginResources,
 * the name and preview image URIs are fixed, and each editor control is built for the factory's
 * Session. HandleDragOver accepts a drag with exactly two pictures, or one carrying a one-tile
 * paragraph under its format name. These are the two sources
 * NGPluginParagraphTileTwo.ApplyDraggedData reads.
 */
using ZalvaRo;
using ZalvaRo.UI;
using System.IO;
using System.Reflection;
using System.Windows;

namespace NGPluginParagraphTileNS
{
    public class NGPluginParagraphFactoryTileTwo : NGPluginFactoryParagraph<NGPluginParagraphTileTwo>
    {
        #region Properties

        protected PluginResources pluginResources = new PluginResources();

        public override string Caption
        {
            get { return (string)pluginResources["factoryCaptionTwo"]; }
        }

        public override string Summary
        {
            get { return (string)pluginResources["factorySummaryTwo"]; }
        }

        public override string Name
        {
            get { return "NGPluginParagraphTileTwo"; }
        }

        public override string CategoryCaption
        {
            get { return (string)pluginResources["factoryCategoryCaption"]; }
        }

        protected override string ImageRessourceURL
        {
            get { return "pack://application:,,,/NGPluginParagraphTile;component/Images/PluginPreview/PluginPreviewTwo.png"; }
        }

        protected override string PreviewRessourceURL
        {
            get { return "pack://application:,,,/NGPluginParagraphTile;component/Images/PluginPreview/BigPreviewTwo.png"; }
        }

        public override string Author
        {
            get { return "Example Software Vendor"; }
        }

        #endregion

        #region Constructors

        public NGPluginParagraphFactoryTileTwo()
        {
        }
        #endregion

        #region Helper methods
        public override NGPluginParagraphEditorControl CreateEditorControl()
        {
            // Each call creates a new two-tile editor bound to the current Session.
            return new EditorControlDefaultTwo(Session);
        }

        #endregion

        /// <summary>
        /// The path is the executing assembly's folder joined with its name and a .chm extension.
        /// It is the same file the other tile factories point to.
        /// </summary>
        public override string HelpFile
        {
            get
            {
                string assemblyLocation = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
                string assemblyName = Assembly.GetExecutingAssembly().GetName().Name;
                return Path.Combine(assemblyLocation, assemblyName + ".chm");
            }
        }

        public override string InitialVersion => "8.0";

        public override int HandleDragOver(IDataObject draggedObject)
        {
            if (draggedObject != null)
            {
                DragDataMovableMulti movableObjects = draggedObject.GetData(typeof(DragDataMovableMulti)) as DragDataMovableMulti;
                if (movableObjects != null)
                {
                    string className = NGObjectMapped.GetObjectClass(typeof(NGPicture));
                    int images = 0;
                    foreach (NGObjectNamed objNamed in movableObjects.MovedObjects)
                    {
                        if (objNamed.ObjectClass == className)
                            ++images;
                    }
                    // Counts only objects mapped as pictures. Two pictures plus other objects
                    // still yield 100, while one or three pictures fall through.
                    if (images == 2)
                        return 100;
                }
                // Runs even when movable-object data was present but held the wrong count. A
                // dragged two-tile paragraph is not accepted here, only the one-tile format.
                if (draggedObject.GetDataPresent("NGPluginParagraphTileOne"))
                    return 100;
            }
            return -1;
        }
    }
}
