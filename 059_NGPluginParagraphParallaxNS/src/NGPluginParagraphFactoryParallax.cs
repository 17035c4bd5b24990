/*
 * Factory that registers the parallax paragraph plugin with the host. It creates the editor
 * control bound to its session and supplies caption, summary and category text from plugin
 * resources. It also provides the preview image pack URIs and a help file path, and tells
 * drag-and-drop whether a dragged object can become this paragraph.
 */
using ZalvaRo;
using ZalvaRo.UI;
using System.Windows;

namespace NGPluginParagraphParallaxNS
{
    public class NGPluginParagraphFactoryParallax : NGPluginFactoryParagraph<NGPluginParagraphParallax>
    {
        PluginResources pluginResources = new PluginResources();

        public NGPluginParagraphFactoryParallax() : base()
        {}

        public override NGPluginParagraphEditorControl CreateEditorControl()
        {
            return new EditorControlDefault(Session);
        }

        public override string HelpFile
        {
            get
            {
                // The help file sits next to the executing assembly and shares its name, so an
                // assembly named Parallax in folder X gives X\Parallax.chm.
                string assemblyPath = System.IO.Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().Location);
                string assemblyName = System.Reflection.Assembly.GetExecutingAssembly().GetName().Name;
                return System.IO.Path.Combine(assemblyPath, assemblyName + ".chm");
            }
        }

        /// <summary>
        /// Returns 100 when the drag carries exactly one moved object of the picture class, or data
        /// in the "NGPicture" format, and -1 otherwise, including for a null drag object. A single
        /// non-picture object or several moved pictures fall through to the format check.
        /// </summary>
        public override int HandleDragOver(IDataObject draggedObject)
        {
            if (draggedObject != null)
            {
                // handling for dragged NGPictures
                DragDataMovableMulti mv = draggedObject.GetData(typeof(DragDataMovableMulti)) as DragDataMovableMulti;
                if ((mv != null) && (mv.MovedObjects.Count == 1) && (mv.MovedObjects[0].ObjectClass == ZalvaRo.NGObjectMapped.GetObjectClass(typeof(ZalvaRo.NGPicture))))
                    return 100;
                if (draggedObject.GetDataPresent("NGPicture"))
                    return 100;
            }
            return -1;
        }

        public override string InitialVersion
        {
            get
            {
                return "2.0";
            }
        }
        public override string Caption
        {
            // Caption, summary and category texts are looked up by key in the plugin resources and
            // cast to string.
            get { return (string)pluginResources["factoryCaption"]; }
        }

        public override string Summary
        {
            get { return (string)pluginResources["factorySummary"]; }
        }

        public override string Name
        {
            get { return "NGPluginParagraphParallax"; }
        }

        public override string CategoryCaption
        {
            get { return (string)pluginResources["factoryCategoryCaption"]; }
        }

        protected override string ImageRessourceURL
        {
            get { return @"pack://application:,,,/NGPluginParagraphParallax;component/Images/PluginPreview/PluginPreview.png"; }
        }

        protected override string PreviewRessourceURL
        {
            get { return @"pack://application:,,,/NGPluginParagraphParallax;component/Images/PluginPreview/BigPreview.png"; }
        }

        public override string Author
        {
            get { return "Example Vendor Ltd."; }
        }
    }
}
