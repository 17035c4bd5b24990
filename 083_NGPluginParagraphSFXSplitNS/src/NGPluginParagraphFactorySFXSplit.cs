/*
 * Registers the split paragraph with the host by supplying its name, texts from resources, preview
 * images and help file path. It also creates the editor control with the factory's session and
 * rates dragged data. The drag rating matches the paragraph's GetRelatedData and ApplyDraggedData,
 * which write and read the same "NGPictureBouquet" format.
 */
using ZalvaRo;
using ZalvaRo.UI;
using System.IO;
using System.Reflection;
using System.Windows;

namespace NGPluginParagraphSFXSplitNS {
    public class NGPluginParagraphFactorySFXSplit : NGPluginFactoryParagraph<NGPluginParagraphSFXSplit> {

        /// <summary>
        /// Resource lookup behind Caption, Summary and CategoryCaption; each key's value is cast to
        /// string.
        /// </summary>
        private PluginResources pluginResources = new PluginResources();

        public override string Caption {
            get { return (string)pluginResources["factoryCaption"]; }
        }

        public override string Summary {
            get { return (string)pluginResources["factorySummary"]; }
        }

        public override string Name {
            get {
                // Fixed name equal to the PluginName that the paragraph's constructor sets.
                return "NGPluginParagraphSFXSplit";
            }
        }

        public override string CategoryCaption {
            get { return (string)pluginResources["factoryCategoryCaption"]; }
        }

        protected override string ImageRessourceURL {
            get {
                return @"pack://application:,,,/NGPluginParagraphSFXSplit;component/Images/PluginPreview/PluginPreview.png";
            }
        }

        protected override string PreviewRessourceURL {
            get {
                return @"pack://application:,,,/NGPluginParagraphSFXSplit;component/Images/PluginPreview/BigPreview.png";
            }
        }

        public override string Author {
            get {
                return "Example Software";
            }
        }

        public NGPluginParagraphFactorySFXSplit() {
        }

        public override NGPluginParagraphEditorControl CreateEditorControl() {
            return new EditorControlDefault(Session); 
        }

        public override string HelpFile { 
            get {
                // The path comes from the executing assembly's folder and name, so an assembly Foo
                // in folder D gives D\Foo.chm.
                string path = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
                string name = Assembly.GetExecutingAssembly().GetName().Name;
                return Path.Combine(path, name + ".chm");
            }
        }

        public override string InitialVersion {
            get {
                return "5.0";
            }
        }

        /// <summary>
        /// Returns 100 or -1. With multi-object drag data, only objects of the picture class are
        /// counted, and 100 requires between 2 and 15 of them inclusive: 3 pictures plus one other
        /// object give 100, while 1 or 16 pictures give -1. Without that data, the NGPictureBouquet
        /// format alone gives 100. A null object gives -1.
        /// </summary>
        public override int HandleDragOver(IDataObject draggedObject) {
            if (draggedObject != null) {
                DragDataMovableMulti dragData = draggedObject.GetData(typeof(DragDataMovableMulti)) as DragDataMovableMulti;
                string pictureClass = NGObjectMapped.GetObjectClass(typeof(NGPicture));
                int numSelectedPictures = 0;
                if (dragData != null) {
                    foreach(NGObjectNamed ng in dragData.MovedObjects) {
                        if (ng.ObjectClass == pictureClass)
                            numSelectedPictures++;
                    }
                    if (numSelectedPictures >= 2 && numSelectedPictures <= 15) {
                        return 100;
                    } else
                        return -1;
                } else if (draggedObject.GetDataPresent("NGPictureBouquet")) {
                    return 100;
                }
            }
            return -1;
        }
    }
}
