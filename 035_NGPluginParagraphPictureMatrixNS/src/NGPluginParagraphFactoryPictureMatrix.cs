/*
 * Describes the picture-matrix paragraph plugin to the host. Caption, summary and category text
 * come from PluginResources, and the preview images are pack URIs into this assembly. It creates
 * EditorControlDefault editors that share its ShowDragSource flag. HandleDragOver rates drag data
 * offered to it, and HelpFileHelper locates the help file next to the plugin assembly.
 */
using ZalvaRo;
using ZalvaRo.UI;
using System.IO;
using System.Windows;

namespace NGPluginParagraphPictureMatrixNS
{
    public class NGPluginParagraphFactoryPictureMatrix : NGPluginFactoryParagraph<NGPluginParagraphPictureMatrix>
    {
        public override string Caption
        {
            get
            {
                return ((string)pluginResources["factoryCaption"]);
            }
        }
        public override string Author
        {
            get
            {
                return ("Example Plugin Makers");
            }
        }
        public override string Summary
        {
            get
            {
                return ((string)pluginResources["factorySummary"]);
            }
        }
        public override string Name
        {
            get
            {
                return ("NGPluginParagraphPictureMatrix");
            }
        }
        public override string CategoryCaption
        {
            get
            {
                return ((string)pluginResources["factoryCategoryCaption"]);
            }
        }
        /// <summary>
        /// Shared by every editor this factory creates; each editor reads it in WriteToControls and
        /// writes it back in ReadFromControls.
        /// </summary>
        public bool ShowDragSource = true;

        protected override string ImageRessourceURL
        {
            get
            {
                return "pack://application:,,,/NGPluginParagraphPictureMatrix;component/Images/Preview/PluginPreview.png";
            }
        }
        protected override string PreviewRessourceURL
        {
            get
            {
                return "pack://application:,,,/NGPluginParagraphPictureMatrix;component/Images/Preview/BigPreview.png";
            }
        }
        private PluginResources pluginResources = new PluginResources();

        public NGPluginParagraphFactoryPictureMatrix()
        {
        }

        public override NGPluginParagraphEditorControl CreateEditorControl()
        {
            // Passes itself so the editor can read and write ShowDragSource.
            return (new EditorControlDefault(Session, this));
        }
        public override string HelpFile
        {
            get
            {
                return (NGPluginParagraphFactoryPictureMatrix.HelpFileHelper);
            }
        }
        /// <summary>
        /// Static so WindowEditLayout can open the same help file. Takes the folder and simple name
        /// of the executing assembly and appends .chm; for an assembly named
        /// NGPluginParagraphPictureMatrix the result is NGPluginParagraphPictureMatrix.chm in the
        /// same folder.
        /// </summary>
        public static string HelpFileHelper
        {
            get
            {
                string executingAssemblyDir = Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().Location);
                string executingAssemblyName = System.Reflection.Assembly.GetExecutingAssembly().GetName().Name;
                return Path.Combine(executingAssemblyDir, executingAssemblyName + ".chm");
            }
        }

        /// <summary>
        /// Returns -1 for null data or for data with no usable pictures. Returns 50 for a
        /// multi-object drag holding exactly one NGPicture. Returns 100 for a drag holding several
        /// pictures, or for an NGPictureBouquet, the format GetRelatedData produces.
        /// </summary>
        public override int HandleDragOver(IDataObject draggedObject)
        {
            if (draggedObject != null)
            {
                DragDataMovableMulti draggedDataMulti = draggedObject.GetData(typeof(DragDataMovableMulti)) as DragDataMovableMulti;
                // Objects are matched by mapped class name, so a drag of two pictures and one
                // other object counts 2 and returns 100.
                string objectClassToCopy = NGObjectMapped.GetObjectClass(typeof(NGPicture));
                int count = 0;
                if (draggedDataMulti != null)
                {
                    foreach (NGObjectNamed onn in draggedDataMulti.MovedObjects)
                    {
                        if (onn.ObjectClass == objectClassToCopy)
                        {
                            count++;
                        }
                    }
                    switch (count)
                    {
                        case 0:
                            return (-1);
                        case 1:
                            return (50);
                        default:
                            return (100);
                    }
                }
                else if (draggedObject.GetDataPresent("NGPictureBouquet"))
                {
                    return (100);
                }
                else
                {
                    return (-1);
                }
            }
            return (-1);
        }

        public override string InitialVersion
        {
            get
            {
                return ("1.0");
            }
        }
    }
}
