/*
 * Describes the slide show paragraph plugin to the host. Display texts come from PluginResources,
 * images come from pack resources, and the help file is found next to the assembly.
 * CreateEditorControl passes the factory itself to each EditorControlDefault, which is how those
 * editors share ShowDragSource. HandleDragOver scores dragged data for this paragraph type,
 * accepting picture objects and the NGPictureBouquet format that NGPluginParagraphSlideShow
 * produces and applies.
 */
using ZalvaRo;
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using ZalvaRo.UI;

namespace NGPluginParagraphSlideShowNS
{
    public class NGPluginParagraphFactorySlideShow : NGPluginFactoryParagraph<NGPluginParagraphSlideShow>
    {
        private PluginResources pluginResources = new PluginResources();

        /// <summary>
        /// Starts true. Each editor copies it into its bouquet editor and writes the user's choice
        /// back, so the setting outlives a single editor.
        /// </summary>
        public bool ShowDragSource = true;

        public override string Author
        {
            get
            {
                return "Sample Works Ltd.";
            }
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
                // Must equal the PluginName set in the NGPluginParagraphSlideShow constructor.
                return "NGPluginParagraphSlideShow";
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
                return "pack://application:,,,/NGPluginParagraphSlideShow;component/Images/PluginPreview.png";
            }
        }

        protected override string PreviewRessourceURL
        {
            get
            {
                return "pack://application:,,,/NGPluginParagraphSlideShow;component/Images/BigPreview.png";
            }
        }

        public override NGPluginParagraphEditorControl CreateEditorControl()
        {
            return new EditorControlDefault(Session, this);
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
                // The .chm name comes from the assembly name, not the file name, and the file sits
                // in the assembly's directory: an assembly named NGPluginParagraphSlideShow loaded
                // from dir gives dir combined with NGPluginParagraphSlideShow.chm.
                String assemblyLocation = Assembly.GetExecutingAssembly().Location;
                String dir = System.IO.Path.GetDirectoryName(assemblyLocation);
                String fileName = Assembly.GetExecutingAssembly().GetName().Name;
                return System.IO.Path.Combine(dir, fileName + ".chm");
            }
        }

        public override int HandleDragOver(IDataObject draggedObject)
        {
            if(draggedObject != null)
            {
                // Moved objects arrive as DragDataMovableMulti; when that format is present, the
                // bouquet check further down is not reached.
                DragDataMovableMulti itemsIML = draggedObject.GetData(typeof(DragDataMovableMulti)) as DragDataMovableMulti;
                if (itemsIML != null)
                {
                    String pictureObjectClass = NGObjectMapped.GetObjectClass(typeof(ZalvaRo.NGPicture));
                    int pictureCount = 0;
                    // Only objects whose class string equals NGObjectMapped.GetObjectClass for
                    // NGPicture are counted, so a drag of 3 pictures and 2 other objects counts 3.
                    foreach (ZalvaRo.NGObjectNamed objectNamed in itemsIML.MovedObjects)
                    {
                        if (objectNamed.ObjectClass == pictureObjectClass)
                        {
                            ++pictureCount;
                        }
                    }

                    // Score by picture count: 0 gives -1, 1 gives 50, 2 to 10 give 100 and more
                    // than 10 give 75; for example, 12 pictures return 75.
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
                else
                {
                    // Handle drag from bouquet
                    if(draggedObject.GetDataPresent("NGPictureBouquet"))
                    {
                        return 100;
                    }
                }
            }

            // Null data, and data with neither recognized format, score -1.
            return -1;
        }      

        public override string InitialVersion
        {
            get
            {
                return "1.0";
            }
        }
    }
}
