/*
 * Registers the ultra-slider paragraph type with the host. It creates the editor control, points
 * to a help file next to the assembly, supplies captions and a summary from PluginResources, and
 * decides whether a drag can be dropped to create such a paragraph. HandleDragOver accepts either
 * a set of moved objects containing three to seven pictures or data in the "NGPictureBouquet"
 * format, which is the format the paragraph's GetRelatedData produces.
 */
using ZalvaRo;
using ZalvaRo.UI;
using System.IO;
using System.Reflection;
using System.Windows;

namespace NGPluginParagraphUltraSliderNS
{
    public class NGPluginParagraphFactoryUltraSlider : NGPluginFactoryParagraph<NGPluginParagraphUltraSlider>
    {
        private PluginResources pluginResources = new PluginResources();

        /// <summary>
        /// Shared by every editor control this factory creates, and it starts as true. Each editor
        /// reads it in WriteToControls and writes it back in ReadFromControls.
        /// </summary>
        internal bool ShowDragSource = true;

        public NGPluginParagraphFactoryUltraSlider()
        {
        }

        public override NGPluginParagraphEditorControl CreateEditorControl()
        {
            // Passes itself so the editor can read and update ShowDragSource.
            return new EditorControlDefault(Session, this);
        }

        public override string HelpFile
        {
            get
            {
                // Points to a file with the assembly's name and a .chm extension, in the folder
                // the running assembly was loaded from.
                return Path.Combine(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location), Assembly.GetExecutingAssembly().GetName().Name + ".chm");
            }
        }

        public override string InitialVersion
        {
            get
            {
                return "6.0";
            }
        }

        public override string Caption
        {
            get
            {
                return (string)this.pluginResources["factoryCaption"];
            }
        }

        public override string Summary
        {
            get
            {
                return (string)this.pluginResources["factorySummary"];
            }
        }

        public override string Name
        {
            get
            {
                // nameof keeps this equal to the class name, which the paragraph constructor also
                // assigns to PluginName.
                return nameof(NGPluginParagraphUltraSlider);
            }
        }

        public override string CategoryCaption
        {
            get
            {
                return (string)this.pluginResources["factoryCategoryCaption"];
            }
        }

        protected override string ImageRessourceURL
        {
            get
            {
                return "pack://application:,,,/NGPluginParagraphUltraSlider;component/Images/PluginPreview/PluginPreview.png";
            }
        }

        protected override string PreviewRessourceURL
        {
            get
            {
                return "pack://application:,,,/NGPluginParagraphUltraSlider;component/Images/PluginPreview/BigPreview.png";
            }
        }

        public override string Author
        {
            get
            {
                return "Example Plugin Vendor";
            }
        }

        /// <summary>
        /// Returns 100 to accept the drop and -1 to refuse it. A null drag object falls through to
        /// -1.
        /// </summary>
        public override int HandleDragOver(IDataObject draggedObject)
        {
            if (draggedObject != null)
            {
                DragDataMovableMulti data = draggedObject.GetData(typeof(DragDataMovableMulti)) as DragDataMovableMulti;
                // Class name that identifies pictures among the moved objects. Objects of any
                // other class are not counted.
                string objectClass = NGObjectMapped.GetObjectClass(typeof(NGPicture));
                int pictureCount = 0;
                if (data != null)
                {
                    foreach (NGObjectNamed movedObject in data.MovedObjects)
                    {
                        if (movedObject.ObjectClass == objectClass)
                            ++pictureCount;
                    }
                    // Only the picture count matters: 5 pictures plus 2 other objects give 100,
                    // while 2 or 8 pictures give -1. Once moved-object data is present, the
                    // bouquet format below is not checked.
                    if (pictureCount >= 3 && pictureCount <= 7)
                        return 100;
                    return -1;
                }
                // Accepts a bouquet such as the one another ultra-slider paragraph's
                // GetRelatedData produces.
                if (draggedObject.GetDataPresent("NGPictureBouquet"))
                    return 100;
            }
            return -1;
        }
    }
}
