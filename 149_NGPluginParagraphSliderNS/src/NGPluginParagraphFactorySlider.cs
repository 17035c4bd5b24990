/*
 * Describes the slider paragraph plugin to the host. Display texts come from a PluginResources
 * lookup, images come from pack URIs inside the plugin assembly, and the help file is expected
 * beside the assembly. The factory creates the default editor control. During drag-and-drop it
 * rates how well the dragged data fits a slider by counting the pictures it carries.
 */
using ZalvaRo;
using ZalvaRo.UI;
using System.IO;
using System.Reflection;
using System.Windows;

namespace NGPluginParagraphSliderNS
{
    public class NGPluginParagraphFactorySlider : NGPluginFactoryParagraph<NGPluginParagraphSlider>
    {
        #region Properties, Methods, Events

        public override string Caption {
            get
            {
                // Looks up the text by key in pluginResources and casts it to string; Summary and
                // CategoryCaption use the same pattern.
                return (string)pluginResources["factoryCaption"];
            }
        }

        public override string Summary {
            get
            {
                return (string)pluginResources["factorySummary"];
            }
        }

        public override string Name {
            get
            {
                // Matches the PluginName set in the paragraph's constructor.
                return "NGPluginParagraphSlider";
            }
        }

        public override string CategoryCaption {
            get
            {
                return (string)pluginResources["factoryCategoryCaption"];
            }
        }

        protected override string ImageRessourceURL {
            get
            {
                return "pack://application:,,,/NGPluginParagraphSlider;component/Images/PluginPreview/PluginPreview.png";
            }
        }

        protected override string PreviewRessourceURL {
            get
            {
                return "pack://application:,,,/NGPluginParagraphSlider;component/Images/PluginPreview/BigPreview.png";
            }
        }

        private PluginResources pluginResources = new PluginResources();

        #region Cloning, Editing, Preview, HandleDragOver, HandleDrop, Related, Additional Data

        public override NGPluginParagraphEditorControl CreateEditorControl()
        {
            return new EditorControlDefault(Session);
        }

        public override string Author
        {
            get
            {
                return "Example Plugin Works";
            }
        }

        public override string HelpFile
        {
            get
            {
                // Derives the help path from the running assembly: for an assembly named Foo
                // located in folder D, the result is D combined with Foo.chm. Nothing checks that
                // the file exists.
                string path = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
                string filename = Assembly.GetExecutingAssembly().GetName().Name;
                string guide = Path.Combine(path, filename + ".chm");

                return guide;
            }
        }

        /// <summary>
        /// Scores a drag. For a multi-object drag it counts the objects whose class is the picture
        /// class and maps that count to a score: 0 gives -1, 1 gives 50, 4 gives 100 and 12 gives
        /// 75. A picture bouquet scores 100, and null or any other data gives -1.
        /// </summary>
        public override int HandleDragOver(IDataObject draggedObject)
        {
            if (draggedObject != null)
            {
                var dragData = draggedObject.GetData(typeof(DragDataMovableMulti)) as DragDataMovableMulti;

                if (dragData != null)
                {
                    var pictureClass = NGObjectMapped.GetObjectClass(typeof(NGPicture));

                    var pictureCount = 0;
                    foreach (var obj in dragData.MovedObjects)
                    {
                        if (obj.ObjectClass == pictureClass)
                        {
                            pictureCount++;
                        }
                    }

                    if (pictureCount == 0)
                    {
                        return -1;
                    }
                    else if (pictureCount == 1)
                    {
                        return 50;
                    }
                    else if (pictureCount <= 10)
                    {
                        return 100;
                    }
                    else
                    {
                        return 75;
                    }
                }
                else if (draggedObject.GetDataPresent("NGPictureBouquet"))
                {
                    return 100;
                }
            }

            return -1;
        }

        /// <summary>
        /// Static twin of HelpFile that computes the same .chm path without needing a factory
        /// instance.
        /// </summary>
        public static string HelpFileHelper
        {
            get
            {
                string path = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
                string filename = Assembly.GetExecutingAssembly().GetName().Name;
                string guide = Path.Combine(path, filename + ".chm");

                return guide;
            }
        }
        
        #endregion

        public override string InitialVersion
        {
            get
            {
                return "2.0";
            }
        }

        #endregion
    }
}
