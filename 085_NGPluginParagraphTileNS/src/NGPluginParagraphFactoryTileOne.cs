/*
 * Registers the single-tile paragraph type with the host. The factory supplies localized caption,
 * summary and category text from PluginResources, fixed preview image pack URIs, an editor control
 * built for the current Session, and a help-file path. The generic base parameter ties it to
 * NGPluginParagraphTileOne. HandleDragOver inspects dragged data and answers 100 for a matching
 * drag and -1 otherwise.
 */
using ZalvaRo;
using ZalvaRo.UI;
using System.IO;
using System.Reflection;
using System.Windows;

namespace NGPluginParagraphTileNS
{
    public class NGPluginParagraphFactoryTileOne : NGPluginFactoryParagraph<NGPluginParagraphTileOne>
    {
        #region Properties

        /// <summary>
        /// Resource lookup for this factory. The caption, summary and category getters index it by
        /// key and cast the result to string on every read.
        /// </summary>
        protected PluginResources pluginResources = new PluginResources();

        public override string Caption
        {
            get { return (string)pluginResources["factoryCaptionOne"]; }
        }

        public override string Summary
        {
            get { return (string)pluginResources["factorySummaryOne"]; }
        }

        public override string Name
        {
            // Returned as a literal rather than taken from resources, so it stays the same in
            // every language.
            get { return "NGPluginParagraphTileOne"; }
        }

        public override string CategoryCaption
        {
            get { return (string)pluginResources["factoryCategoryCaption"]; }
        }

        protected override string ImageRessourceURL
        {
            get { return "pack://application:,,,/NGPluginParagraphTile;component/Images/PluginPreview/PluginPreviewOne.png"; }
        }

        protected override string PreviewRessourceURL
        {
            get { return "pack://application:,,,/NGPluginParagraphTile;component/Images/PluginPreview/BigPreviewOne.png"; }
        }

        public override string Author
        {
            get { return "Example Software Vendor"; }
        }

        #endregion

        #region Constructors

        public NGPluginParagraphFactoryTileOne()
        {
        }
        #endregion

        #region Helper methods
        public override NGPluginParagraphEditorControl CreateEditorControl()
        {
            // Each call creates a new editor control around the factory's current Session.
            return new EditorControlDefaultOne(Session);
        }

        #endregion

        public override string HelpFile
        {
            get { return HelpFileHelper; }
        }

        /// <summary>
        /// Static, so the path can be computed without a factory instance. It joins the executing
        /// assembly's folder with the assembly name plus .chm: an assembly named N loaded from
        /// folder D gives D\N.chm.
        /// </summary>
        public static string HelpFileHelper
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
                    // Objects are matched by mapped class name, and only pictures are counted. One
                    // picture plus any number of non-picture objects still yields 100, while two
                    // pictures yield -1.
                    string className = NGObjectMapped.GetObjectClass(typeof(NGPicture));
                    int images = 0;
                    foreach (NGObjectNamed objNamed in movableObjects.MovedObjects)
                    {
                        if (objNamed.ObjectClass == className)
                            ++images;
                    }
                    if (images == 1)
                        return 100;
                }
            }
            // Reached for a null data object, a drag without DragDataMovableMulti data, or a
            // picture count other than one.
            return -1;
        }
    }
}
