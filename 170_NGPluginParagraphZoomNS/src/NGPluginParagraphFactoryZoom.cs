/*
 * Describes the zoom paragraph plugin to the host and creates its editor. Captions are read from
 * the PluginResources dictionary, and the help file is looked up next to the assembly.
 * HandleDragOver accepts a drag that holds one or two pictures, which
 * NGPluginParagraphZoom.ApplyDraggedData then turns into content.
 */
using ZalvaRo;
using System.IO;
using System.Reflection;
using System.Windows;

namespace NGPluginParagraphZoomNS
{
    public class NGPluginParagraphFactoryZoom : NGPluginFactoryParagraph<NGPluginParagraphZoom>
    {
        #region Variables

        /// <summary>
        /// Resource dictionary built once per factory; the caption, summary and category properties
        /// read their strings from it by key.
        /// </summary>
        private PluginResources pluginResources = new PluginResources();
        #endregion


        #region Constructor

        public NGPluginParagraphFactoryZoom()
        {
        }
        #endregion


        #region Properties

        public override string Caption => (string)pluginResources["factoryCaption"];
        public override string Summary => (string)pluginResources["factorySummary"];
        public override string Name => "NGPluginParagraphZoom";
        public override string CategoryCaption => (string)pluginResources["factoryCategoryCaption"];

        protected override string ImageRessourceURL => "pack://application:,,,/NGPluginParagraphZoom;component/Images/PluginPreview/PluginPreview.png";
        protected override string PreviewRessourceURL => "pack://application:,,,/NGPluginParagraphZoom;component/Images/PluginPreview/BigPreview.png";

        public override string Author => "Example Software GmbH & Co. KG";
        #endregion


        #region Public Methods


        public override NGPluginParagraphEditorControl CreateEditorControl()
        {
            return new EditorControlDefault(this.Session);
        }
        #endregion


        #region Help

        /// <summary>
        /// Builds the help path from the assembly's directory and its simple name plus ".chm". For
        /// example, an assembly named Plugin in folder dir gives dir\Plugin.chm.
        /// </summary>
        public static string HelpFileHelper
        {
            get
            {
                var fullPath = Assembly.GetExecutingAssembly().Location;
                var fileName = Assembly.GetExecutingAssembly().GetName().Name;
                return Path.Combine(Path.GetDirectoryName(fullPath), fileName + ".chm");
            }
        }


        public override string HelpFile => NGPluginParagraphFactoryZoom.HelpFileHelper;
        public override string InitialVersion => "3.0";



        /// <summary>
        /// Counts only pictures among the dragged objects, so two pictures plus one other object
        /// still return 50. A count of one or two returns 50. Any other count, a null object or
        /// missing drag data returns -1.
        /// </summary>
        public override int HandleDragOver(IDataObject draggedObject)
        {
            if (draggedObject != null)
            {
                ZalvaRo.UI.DragDataMovableMulti dragdata = draggedObject.GetData(typeof(ZalvaRo.UI.DragDataMovableMulti)) as ZalvaRo.UI.DragDataMovableMulti;

                string classPicture = NGObjectMapped.GetObjectClass(typeof(NGPicture));
                int pictureCount = 0;

                if (dragdata != null)
                {
                    foreach (NGObjectNamed obj in dragdata.MovedObjects)
                    {
                        if (obj.ObjectClass == classPicture) pictureCount++;
                    }

                    if (pictureCount == 1 || pictureCount == 2) return 50;
                    return -1;
                }
            }
            return -1;
        }


        #endregion
    }
}
