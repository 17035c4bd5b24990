/*
 * Registers the four-tile picture paragraph with the editor. It reads the caption, summary and
 * category text from a resource dictionary, and it supplies the preview image locations, the help
 * file path and the editor control. HandleDragOver decides whether a drop is accepted: 100 for a
 * drag carrying exactly four pictures or a two-tile, three-tile or two-by-two tile paragraph, and
 * -1 otherwise. The paragraph's ApplyDraggedData later reads the formats accepted here.
 */
using System;
using System.Windows;
using System.Reflection;
using System.IO;

using ZalvaRo;
using ZalvaRo.UI;

namespace NGPluginParagraphTilePicturesNS
{
    public class NGPluginParagraphFactoryTilePicturesFour : NGPluginFactoryParagraph<NGPluginParagraphTilePicturesFour>
    {
        #region Properties

        /// <summary>
        /// Each factory instance builds its own dictionary. The indexer returns object, so a
        /// resource that is not a string makes the casts in the getters below throw.
        /// </summary>
        private PluginResources pluginResources = new PluginResources();
        public override string Caption
        {
            get { return (string)pluginResources["factoryCaptionFour"]; }
        }
        public override string Summary
        {
            get { return (string)pluginResources["factorySummaryFour"]; }
        }
        public override string Name
        {
            // Same string the paragraph uses as its data format in GetRelatedData and that the
            // two-by-two factory tests for.
            get { return "NGPluginParagraphTilePicturesFour"; }
        }
        public override string CategoryCaption
        {
            get { return (string)pluginResources["factoryCategoryCaption"]; }
        }
        protected override string ImageRessourceURL
        {
            get { return "pack://application:,,,/NGPluginParagraphTilePictures;component/Images/PluginPreview/PluginPreviewFour.png"; }
        }
        protected override string PreviewRessourceURL
        {
            get { return "pack://application:,,,/NGPluginParagraphTilePictures;component/Images/PluginPreview/BigPreviewFour.png"; }
        }
        public override string Author
        {
            get { return "Example Software Ltd."; }
        }

        #endregion

        public NGPluginParagraphFactoryTilePicturesFour()
        {
        }
        public override NGPluginParagraphEditorControl CreateEditorControl()
        {
            return new EditorControlDefaultFour(this.Session);
        }
        public override string HelpFile
        {
            get
            {
                // The path sits beside the assembly that contains this code. For example, a DLL
                // named X in folder F gives F/X.chm.
                String file_path = Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().Location);
                String assembly_name = System.Reflection.Assembly.GetExecutingAssembly().GetName().Name;
                return Path.Combine(file_path, assembly_name + ".chm");
            }
        }

        public override  string InitialVersion
        {
            get { return "8.0"; }
        }

        public override int HandleDragOver(IDataObject draggedObject)
        {
            if (draggedObject != null)
            {
                DragDataMovableMulti movedO = draggedObject.GetData(typeof(DragDataMovableMulti)) as DragDataMovableMulti;
                string objClassNGPicture = NGObjectMapped.GetObjectClass(typeof(NGPicture));
                // Counts only items whose object class equals the picture class string, so other
                // moved objects do not block a match. Four pictures plus one text item give 4 and
                // are accepted, while five pictures give 5 and fall through to the format checks.
                int count = 0;
                
                
                if (movedO != null)
                {
                    foreach (NGObjectNamed movedObj in movedO.MovedObjects)
                    {
                        if (movedObj.ObjectClass == objClassNGPicture)
                        {
                            count++;
                        }
                    }
                    if (count == 4)
                        return 100;
                }

                // Tile paragraphs publish themselves under their class names in GetRelatedData, so
                // these checks let a two-tile, three-tile or two-by-two layout be dropped onto
                // this one.
                if (draggedObject.GetDataPresent("NGPluginParagraphTilePicturesTwo"))
                    return 100;
                if (draggedObject.GetDataPresent("NGPluginParagraphTilePicturesThree"))
                    return 100;
                if (draggedObject.GetDataPresent("NGPluginParagraphTilePicturesTwoByTwo"))
                    return 100;
            }
            return -1;
        }
    }
}
