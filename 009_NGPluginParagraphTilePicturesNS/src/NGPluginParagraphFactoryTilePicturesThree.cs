/*
 * Registers the three-tile picture paragraph with the editor. It reads the caption, summary and
 * category text from a resource dictionary, and it supplies the preview image locations, the help
 * file path and the editor control. HandleDragOver answers 100 for a drag with exactly three
 * pictures or a two-tile paragraph, and -1 otherwise. The paragraph's ApplyDraggedData reads the
 * same two sources.
 */
using System;
using System.Windows;
using System.Reflection;
using System.IO;

using ZalvaRo;
using ZalvaRo.UI;

namespace NGPluginParagraphTilePicturesNS
{
    public class NGPluginParagraphFactoryTilePicturesThree : NGPluginFactoryParagraph<NGPluginParagraphTilePicturesThree>
    {
        #region Properties

        /// <summary>
        /// A new dictionary per factory instance. The getters cast the indexer's object result to
        /// string, so a resource that is not a string throws.
        /// </summary>
        private PluginResources pluginResources = new PluginResources();
        public override string Caption
        {
            get { return (string)pluginResources["factoryCaptionThree"]; }
        }
        public override string Summary
        {
            get { return (string)pluginResources["factorySummaryThree"]; }
        }
        public override string Name
        {
            // Matches the format name under which the three-tile paragraph publishes itself and
            // which the four-tile and two-by-two factories test for.
            get { return "NGPluginParagraphTilePicturesThree"; }
        }
        public override string CategoryCaption
        {
            get { return (string)pluginResources["factoryCategoryCaption"]; }
        }
        protected override string ImageRessourceURL
        {
            get { return "pack://application:,,,/NGPluginParagraphTilePictures;component/Images/PluginPreview/PluginPreviewThree.png"; }
        }
        protected override string PreviewRessourceURL
        {
            get { return "pack://application:,,,/NGPluginParagraphTilePictures;component/Images/PluginPreview/BigPreviewThree.png"; }
        }
        public override string Author
        {
            get { return "Example Software Ltd."; }
        }

        #endregion

        public NGPluginParagraphFactoryTilePicturesThree()
        {
        }
        public override NGPluginParagraphEditorControl CreateEditorControl()
        {
            return new EditorControlDefaultThree(this.Session);
        }
        public override string HelpFile
        {
            get
            {
                // Builds the help path from the directory and simple name of the assembly holding
                // this code. A DLL named X in folder F yields F/X.chm.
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
                // Only items of the picture object class count, so three pictures dragged along
                // with one other object still give 3 and return 100. Two or four pictures return
                // -1 unless the two-tile format is present.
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
                    if (count == 3)
                        return 100;
                }

                // Accepts a dragged two-tile paragraph so that it can be turned into a three-tile
                // one, keeping its first two slots and its styling.
                if (draggedObject.GetDataPresent("NGPluginParagraphTilePicturesTwo"))
                    return 100;
            }
            return -1;
        }
    }
}
