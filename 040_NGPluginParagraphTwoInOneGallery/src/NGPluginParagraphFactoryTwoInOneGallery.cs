/*
 * Describes the gallery paragraph plugin to the host. The caption, summary and category caption
 * are looked up in PluginResources by key, while the name, image URLs, language path, author and
 * initial version are fixed strings. CreateEditorControl passes the factory into each
 * EditorControlDefault, and those editors read and write the public ShowDragSource flag kept here.
 * HandleDragOver scores dragged data for this paragraph type, and HelpFile builds the path of a
 * .chm file next to the running assembly.
 */
using System.IO;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using ZalvaRo;
using ZalvaRo.UI;

namespace NGPluginParagraphTwoInOneGalleryNS
{
    public class NGPluginParagraphFactoryTwoInOneGallery : NGPluginFactoryParagraph<NGPluginParagraphTwoInOneGallery>
    {
        /// <summary>
        /// Shared by all editors this factory creates. It starts as true, and an editor's
        /// ReadFromControls can change it.
        /// </summary>
        public bool ShowDragSource = true;
        private PluginResources pluginResources = new PluginResources();

        public override string Caption
        {
            get
            {
                // A resource under this key that is not a string makes the cast throw.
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
                // Matches the PluginName that the paragraph's constructor sets.
                return "NGPluginParagraphTwoInOneGallery";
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
                return "pack://application:,,,/NGPluginParagraphTwoInOneGallery;component/Images/PluginPreview/PluginPreview.png";
            }
        }

        protected override string PreviewRessourceURL
        {
            get
            {
                return "pack://application:,,,/NGPluginParagraphTwoInOneGallery;component/Images/PluginPreview/BigPreview.png";
            }
        }

        public override string Author
        {
            get
            {
                return "Example Software";
            }
        }

        public override NGPluginParagraphEditorControl CreateEditorControl()
        {
            return new EditorControlDefault(this.Session, this);
        }

        protected override string LanguageResourceDictionaryURL
        {
            get
            {
                return "classes/plugins/ngpluginparagraph/ngpluginparagraphtwoinonegallery/language/langtwoinonegallery.xml";
            }
        }

        /// <summary>
        /// Returns 100 when the dragged data suits this paragraph, and -1 otherwise, including when
        /// the data is null.
        /// </summary>
        public override int HandleDragOver(IDataObject draggedObject)
        {
            if (draggedObject != null)
            {
                DragDataMovableMulti dataMovable = draggedObject.GetData(typeof(DragDataMovableMulti)) as DragDataMovableMulti;
                string objectClass = NGObjectMapped.GetObjectClass(typeof(NGPicture));
                int numberOfPictures = 0;
                // When a multi-object move is present, it alone decides the result, even if a
                // bouquet format is also present. Only objects of the NGPicture class are counted:
                // 12 objects containing 9 pictures return -1, while 10 pictures return 100.
                if (dataMovable != null)
                {
                    foreach (NGObjectNamed currentObject in dataMovable.MovedObjects)
                    {
                        if (currentObject.ObjectClass == objectClass)
                            numberOfPictures++;
                    }
                    if (numberOfPictures >= 10)
                        return 100;
                    else
                        return -1;
                }

                // A paragraph's GetRelatedData stores its bouquet under this format name, so that
                // data is accepted at once.
                if (draggedObject.GetDataPresent("NGPictureBouquet"))
                    return 100;
            }
            return -1;
        }

        public override string HelpFile
        {
            get
            {
                // The path comes from the assembly's own location and name, so a renamed assembly
                // looks for a help file with the matching new name.
                string assemblyPath = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
                string assemblyName = Assembly.GetExecutingAssembly().GetName().Name;
                return Path.Combine(assemblyPath, assemblyName + ".chm");
            }
        }

        public override string InitialVersion
        {
            get
            {
                return "3.0";
            }
        }
    }
}
