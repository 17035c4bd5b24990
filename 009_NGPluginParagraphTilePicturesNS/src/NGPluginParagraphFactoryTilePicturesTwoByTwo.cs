/*
 * Registers the two-by-two picture paragraph with the editor. It reads the caption, summary and
 * category text from a resource dictionary, and it supplies the preview image locations, the help
 * file path and the editor control. HandleDragOver answers 100 for exactly four dragged pictures
 * or a two-tile, three-tile or four-tile paragraph, and -1 otherwise. These are the sources that
 * the paragraph's ApplyDraggedData reads.
 */
using System;
using System.Windows;
using System.Reflection;
using System.IO;

using ZalvaRo;
using ZalvaRo.UI;

namespace NGPluginParagraphTilePicturesNS
{
    public class NGPluginParagraphFactoryTilePicturesTwoByTwo : NGPluginFactoryParagraph<NGPluginParagraphTilePicturesTwoByTwo>
    {
        #region Properties

        /// <summary>
        /// Each instance owns a dictionary, and the casts below require that every looked-up
        /// resource is a string.
        /// </summary>
        private PluginResources pluginResources = new PluginResources();
        public override string Caption
        {
            get { return (string)pluginResources["factoryCaptionTwoByTwo"]; }
        }
        public override string Summary
        {
            get { return (string)pluginResources["factorySummaryTwoByTwo"]; }
        }
        public override string Name
        {
            // Same string that GetRelatedData of the two-by-two paragraph uses as its format and
            // that the four-tile factory tests for.
            get { return "NGPluginParagraphTilePicturesTwoByTwo"; }
        }
        public override string CategoryCaption
        {
            get { return (string)pluginResources["factoryCategoryCaption"]; }
        }
        protected override string ImageRessourceURL
        {
            get { return "pack://application:,,,/NGPluginParagraphTilePictures;component/Images/PluginPreview/PluginPreviewTwoByTwo.png"; }
        }
        protected override string PreviewRessourceURL
        {
            get { return "pack://application:,,,/NGPluginParagraphTilePictures;component/Images/PluginPreview/BigPreviewTwoByTwo.png"; }
        }
        public override string Author
        {
            get { return "Example Software Ltd."; }
        }

        #endregion

        public NGPluginParagraphFactoryTilePicturesTwoByTwo()
        {
        }
        public override NGPluginParagraphEditorControl CreateEditorControl()
        {
            return new EditorControlDefaultTwoByTwo(this.Session);
        }
        public override string HelpFile
        {
            get
            {
                // Combines the folder of the assembly holding this code with that assembly's
                // simple name. A DLL named X in folder F gives F/X.chm.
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
                // Only objects of the picture class are counted. Four pictures and one other
                // object give 4 and are accepted, while three pictures fall through to the format
                // checks below.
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

                // Tile paragraphs publish themselves under their class names, so these accept a
                // two-tile, three-tile or four-tile paragraph to be converted into a two-by-two
                // layout, including a four-tile row switching to a grid.
                if (draggedObject.GetDataPresent("NGPluginParagraphTilePicturesTwo"))
                    return 100;
                if (draggedObject.GetDataPresent("NGPluginParagraphTilePicturesThree"))
                    return 100;
                if (draggedObject.GetDataPresent("NGPluginParagraphTilePicturesFour"))
                    return 100;
            }
            return -1;
        }
    }
}
