/*
 * Registers the tile-matrix paragraph with the host. It supplies the editor control, captions from
 * the plugin's resource dictionary, preview image locations, the help file path and a drag-over
 * score. HandleDragOver accepts either a multi-object drag holding at least three pictures, or
 * data in the "NGPictureBouquet" format, which the paragraph's own GetRelatedData produces. The
 * ShowDragSource flag lives here so every editor the factory creates shares it.
 */
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Shapes;
using System.Reflection;
using ZalvaRo;
using ZalvaRo.UI;
using System.Windows.Automation;

namespace NGPluginParagraphTileMatrixNS
{
    public class NGPluginParagraphFactoryTileMatrix : NGPluginFactoryParagraph<NGPluginParagraphTileMatrix>
    {
        /// <summary>
        /// Caption, summary and category caption are looked up by key in this dictionary and cast
        /// to string.
        /// </summary>
        private PluginResources pluginResources = new PluginResources();

        /// <summary>
        /// Read and written by EditorControlDefault; starts true.
        /// </summary>
        internal bool ShowDragSource = true;

        public NGPluginParagraphFactoryTileMatrix()
        {
        }

        public override NGPluginParagraphEditorControl CreateEditorControl()
        {
            // Passes itself so the editor can read and store ShowDragSource.
            return new EditorControlDefault(Session, this);
        }

        public override string Caption
        {
            get
            {
                return (string)pluginResources["factoryCaption"];
            }
        }

        public override string Summary
        {
            get
            {
                return (string)pluginResources["factorySummary"];
            }
        }

        public override string Name
        {
            get
            {
                return "NGPluginParagraphTileMatrix";
            }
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
                return "pack://application:,,,/NGPluginParagraphTileMatrix;component/Images/PluginPreview/PluginPreview.png";
            }
        }

        protected override string PreviewRessourceURL
        {
            get
            {
                return "pack://application:,,,/NGPluginParagraphTileMatrix;component/Images/PluginPreview/BigPreview.png";
            }
        }

        public override string HelpFile
        {
            get
            {
                return HelpFileHelper;
            }
        }

        public static string HelpFileHelper
        {
            get
            {
                // The help file sits beside the executing assembly and takes its name: an assembly
                // named A in folder D gives D\A.chm.
                string dir = System.IO.Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
                string name = (System.Reflection.Assembly.GetExecutingAssembly().GetName().Name);
                return System.IO.Path.Combine(dir, $"{name}.chm");
            }
        }

        public override string InitialVersion
        {
            get
            {
                return "8.0";
            }
        }

        public override int HandleDragOver(System.Windows.IDataObject draggedObject)
        {
            if (draggedObject != null)
            {
                var dragDataMovableMulti = draggedObject.GetData(typeof(DragDataMovableMulti)) as DragDataMovableMulti;

                // Pictures are recognised by comparing each moved object's mapped class with the
                // class mapped for NGPicture.
                var ObjectClass = NGObjectMapped.GetObjectClass(typeof(NGPicture));
                int cnt = 0;
                if (null != dragDataMovableMulti)
                {
                    foreach (NGObjectNamed o in dragDataMovableMulti.MovedObjects)
                    {
                        if (o.ObjectClass == ObjectClass)
                            cnt++;
                    }

                    // Fewer than three pictures rejects the drop. For example, two pictures plus
                    // one other object gives cnt 2 and returns -1. Other object types neither
                    // count toward the total nor block it.
                    if (cnt >= 3) return 100;
                    else return -1;
                }
                else
                {
                    // The bouquet format is only checked when no multi-object data is present.
                    if (draggedObject.GetDataPresent("NGPictureBouquet")) return 100;
                }
            }

            return -1;
        }

        public override string Author
        {
            get
            {
                return "Example Software GmbH";
            }
        }
    }
}
