/*
 * Registers the carousel paragraph type with the host: it supplies caption, summary and category
 * text from plugin resources, fixed preview image URLs, the editor control, and the help file
 * path. HandleDragOver decides whether a drag can become a carousel, returning 100 to accept and
 * -1 to refuse. The factory also holds ShowDragSource, which every editor it creates reads and
 * writes.
 */
using System.IO;
using System.Reflection;
using System.Windows;
using ZalvaRo;
using ZalvaRo.UI;

namespace NGPluginParagraphCarouselNS {
    public class NGPluginParagraphFactoryCarousel : NGPluginFactoryParagraph<NGPluginParagraphCarousel> {
        /// <summary>
        /// Starts true; EditorControlDefault copies it into its bouquet editor and back.
        /// </summary>
        internal bool ShowDragSource = true;
        PluginResources pluginResources = new PluginResources();
        protected override string ImageRessourceURL {
            get { return "pack://application:,,,/NGPluginParagraphCarousel;component/Images/PluginPreview/PluginPreview.png"; }
        }
        protected override string PreviewRessourceURL {
            get { return "pack://application:,,,/NGPluginParagraphCarousel;component/Images/PluginPreview/BigPreview.png"; }
        }

        public override string Author {
            get { return "Example Software GmbH"; }
        }


        public override string Caption {
            // Looked up by key in the plugin resources and cast to string.
            get { return (string)pluginResources["factoryCaption"]; }
        }


        public override string Summary {
            get { return (string)pluginResources["factorySummary"]; }
        }


        public override string Name {
            get { return "NGPluginParagraphCarousel"; }
        }


        public override string CategoryCaption {
            get { return (string)pluginResources["factoryCategoryCaption"]; }
        }

        public override NGPluginParagraphEditorControl CreateEditorControl() {
            return new EditorControlDefault(Session, this);
        }



        /// <summary>
        /// Only picture objects are counted and others are ignored, not rejected. Example: 5
        /// pictures plus 2 folders gives 5, which is within 3 to 10, so 100; 2 pictures or 11
        /// pictures gives -1.
        /// </summary>
        public override int HandleDragOver(IDataObject draggedObject) {
            if (draggedObject != null) {
                DragDataMovableMulti dragData = draggedObject.GetData(typeof(DragDataMovableMulti)) as DragDataMovableMulti;
                string objectClassPicture = NGObjectMapped.GetObjectClass(typeof(NGPicture));

                if (dragData != null) {
                    int numTiles = 0;
                    foreach (NGObjectNamed objDrag in dragData.MovedObjects) {
                        if (objDrag.ObjectClass == objectClassPicture) {
                            numTiles++;
                        }
                    }

                    if (numTiles >= 3 && numTiles <= 10) {
                        return 100;
                    } else {
                        return -1;
                    }

                } else if (draggedObject.GetDataPresent("NGPictureBouquet")) {
                    // A bouquet, such as the one GetRelatedData produces, is accepted without
                    // counting its items.
                    return 100;
                }
            }
            // Reached for a null drag or one with neither format.
            return -1;
        }

        public override string HelpFile {
            get {
                // The help file sits beside the assembly and takes its name: an assembly named X
                // in folder D gives D\X.chm.
                var assemblyFolder = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
                var assemblyname = Assembly.GetExecutingAssembly().GetName().Name;

                return Path.Combine(assemblyFolder, assemblyname + ".chm");
            }
        }

        /// <summary>
        /// Static copy of HelpFile's path, so WindowConfig can find the help without a factory
        /// instance.
        /// </summary>
        public static string HelpFileHelper {
            get {
                var assemblyFolder = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
                var assemblyname = Assembly.GetExecutingAssembly().GetName().Name;

                return Path.Combine(assemblyFolder, assemblyname + ".chm");
            }
        }

        public override string InitialVersion {
            get { return "1.0"; }
        }
    }

}
