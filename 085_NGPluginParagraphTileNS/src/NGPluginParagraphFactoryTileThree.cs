/*
 * Registers the three-tile paragraph type with the host. Localized texts come from
 * PluginResources, the name and preview image URIs are fixed, and each editor control is created
 * for the factory's Session. HandleDragOver accepts a drag carrying exactly three pictures, or a
 * drag carrying a one- or two-tile paragraph under its format name. These are the sources that
 * NGPluginParagraphTileThree.ApplyDraggedData reads.
 */
using ZalvaRo;
using ZalvaRo.UI;
using System.IO;
using System.Reflection;
using System.Windows;

namespace NGPluginParagraphTileNS
{
    public class NGPluginParagraphFactoryTileThree : NGPluginFactoryParagraph<NGPluginParagraphTileThree>
    {
        #region Properties

        protected PluginResources pluginResources = new PluginResources();

        public override string Caption
        {
            get { return (string)pluginResources["factoryCaptionThree"]; }
        }

        public override string Summary
        {
            get { return (string)pluginResources["factorySummaryThree"]; }
        }

        public override string Name
        {
            get { return "NGPluginParagraphTileThree"; }
        }

        public override string CategoryCaption
        {
            get { return (string)pluginResources["factoryCategoryCaption"]; }
        }

        protected override string ImageRessourceURL
        {
            get { return "pack://application:,,,/NGPluginParagraphTile;component/Images/PluginPreview/PluginPreviewThree.png"; }
        }

        protected override string PreviewRessourceURL
        {
            get { return "pack://application:,,,/NGPluginParagraphTile;component/Images/PluginPreview/BigPreviewThree.png"; }
        }

        public override string Author
        {
            get { return "Example Software Vendor"; }
        }

        #endregion

        #region Constructors

        public NGPluginParagraphFactoryTileThree()
        {
        }
        #endregion

        #region Helper methods
        public override NGPluginParagraphEditorControl CreateEditorControl()
        {
            // Each call creates a new three-tile editor bound to the current Session.
            return new EditorControlDefaultThree(Session);
        }

        #endregion

        /// <summary>
        /// Builds the same path as the one-tile factory's static helper: the executing assembly's
        /// folder plus its name with a .chm extension.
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

        /// <summary>
        /// Returns 100 for a matching drag and -1 otherwise. A null data object goes straight to
        /// -1.
        /// </summary>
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
                    // Only the picture count matters here. Three pictures mixed with other objects
                    // pass, while two or four pictures fall through to the format checks below.
                    if (images == 3)
                        return 100;
                }
                // These checks sit outside the movable-object branch, so they run whether or not
                // DragDataMovableMulti data was present. The format names are the keys under which
                // tile paragraphs travel in drag data, as set by
                // NGPluginParagraphTileTwo.GetRelatedData.
                if (draggedObject.GetDataPresent("NGPluginParagraphTileOne"))
                    return 100;
                if (draggedObject.GetDataPresent("NGPluginParagraphTileTwo"))
                    return 100;
            }
            return -1;
        }
    }
}
