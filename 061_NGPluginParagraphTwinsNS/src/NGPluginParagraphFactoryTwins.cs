/*
 * Registers the twins paragraph plugin. It supplies its captions from plugin resources, its
 * preview image locations, its help-file path and a fixed name. CreateEditorControl passes the
 * factory itself to each editor, which lets the ShowDragSource flag be shared between editors.
 * HandleDragOver scores data dragged over a paragraph template. A multi-object drag returns 50
 * when the number of pictures in it matches one of the layouts' picture counts, and -1 otherwise.
 * Bouquet data under the "NGPictureBouquet" format returns 100, and anything else returns -1.
 */
using System.IO;
using System.Windows;
using System.Reflection;
using ZalvaRo;

namespace NGPluginParagraphTwinsNS
{
    public class NGPluginParagraphFactoryTwins : NGPluginFactoryParagraph<NGPluginParagraphTwins>
    {
        /// <summary>
        /// Shared by every editor this factory creates; it starts as true and is updated by
        /// EditorControlDefault.ReadFromControls.
        /// </summary>
        internal bool ShowDragSource = true;

        /// <summary>
        /// Supplies the localized caption, summary and category strings looked up by key below.
        /// </summary>
        private PluginResources pluginResources = new PluginResources();

        #region Plugin factory interface implementation

        public override string Caption { get => (string)pluginResources["factoryCaption"]; }
        public override string Summary { get => (string)pluginResources["factorySummary"]; }
        public override string Name { get => "NGPluginParagraphTwins"; }
        public override string CategoryCaption { get => (string)pluginResources["factoryCategoryCaption"]; }

        protected override string ImageRessourceURL
        {
            get { return "pack://application:,,,/NGPluginParagraphTwins;component/Images/PluginPreview/PluginPreview.png"; }
        }

        protected override string PreviewRessourceURL
        {
            get { return "pack://application:,,,/NGPluginParagraphTwins;component/Images/PluginPreview/BigPreview.png"; }
        }

        public override string Author
        {
            get
            {
                return "Example Software GmbH";
            }
        }

        public override NGPluginParagraphEditorControl CreateEditorControl()
        {
            // Passing this factory gives the editor access to ShowDragSource.
            return new EditorControlDefault(Session, this);
        }

        public override string HelpFile
        {
            get { return HelpFileHelper; }
        }

        /// <summary>
        /// Builds the help path from the executing assembly's folder and its simple name plus
        /// ".chm"; for example, an assembly named Foo in folder D gives D\Foo.chm.
        /// </summary>
        public static string HelpFileHelper
        {
            get
            {
                string iPath = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
                string iAssemblyName = Assembly.GetExecutingAssembly().GetName().Name;
                iAssemblyName += ".chm";
                return Path.Combine(iPath, iAssemblyName);
            }
        }

        public override string InitialVersion
        {
            get { return "8.0"; }
        }
        #endregion



        // HandleDragOver wird von der Plugin-Factory aufgerufen, 
        // wenn NGObjekte über eine Absatz-Temmplate gezogen werden.
        // Liefert also eine andere Zahl, wenn MovedObject ein anderer Objekttyp ist.
        public override int HandleDragOver(System.Windows.IDataObject draggedObject)
        {
            if (draggedObject != null)
            {
                // A null result means the drag holds no multi-object data, and control falls
                // through to the bouquet check.
                ZalvaRo.UI.DragDataMovableMulti dragMulti = draggedObject.GetData(typeof(ZalvaRo.UI.DragDataMovableMulti)) as ZalvaRo.UI.DragDataMovableMulti;
                // The class string of NGPicture is compared with each moved object's ObjectClass;
                // objects of any other class are ignored in the count but do not block the drop.
                string tilePictureClass = NGObjectMapped.GetObjectClass(typeof(NGPicture));
                int count = 0;
                if (dragMulti != null)
                {
                    foreach (NGObjectNamed movedObject in dragMulti.MovedObjects)
                    {
                        if (movedObject.ObjectClass == tilePictureClass)
                        {
                            count++;
                        }
                    }

                    // 3, 6, 8, oder 12 gezogene ngPictures , Leiste wird bereit zum Ablegen
                    if (count == NGPluginParagraphTwins.RequiredPicturesForLayout(NGPluginParagraphTwins.TileLayouts.TileLayout2by3) ||
                        count == NGPluginParagraphTwins.RequiredPicturesForLayout(NGPluginParagraphTwins.TileLayouts.TileLayout3by2) ||
                        count == NGPluginParagraphTwins.RequiredPicturesForLayout(NGPluginParagraphTwins.TileLayouts.TileLayout4by3) ||
                        count == NGPluginParagraphTwins.RequiredPicturesForLayout(NGPluginParagraphTwins.TileLayouts.TileLayout3by4) ||
                        count == NGPluginParagraphTwins.RequiredPicturesForLayout(NGPluginParagraphTwins.TileLayouts.TileLayout4by4) ||
                        count == NGPluginParagraphTwins.RequiredPicturesForLayout(NGPluginParagraphTwins.TileLayouts.TileLayout6by4))
                    {
                        return 50;
                    }
                    else
                    {
                        // Once multi-object data is present, the decision is made here and the
                        // bouquet format below is never checked.
                        return -1; // wir wollen nichts ablegen
                    }
                }

                // Reached only when there is no multi-object data; this is the format that
                // NGPluginParagraphTwins.GetRelatedData produces.
                if (draggedObject.GetDataPresent("NGPictureBouquet"))
                {
                    return 100;
                }
            }

            return -1;
        }
    }
}
