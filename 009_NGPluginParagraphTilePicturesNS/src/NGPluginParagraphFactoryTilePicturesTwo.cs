/*
 * Registers the two-tile picture paragraph with the editor. It reads the caption, summary and
 * category text from a resource dictionary, and it supplies the preview image locations, the help
 * file path and the editor control. HandleDragOver accepts only a multi-object drag containing
 * exactly two pictures. Unlike the larger tile factories, it tests for no paragraph format.
 */
using System;
using System.Windows;
using System.Reflection;
using System.IO;

using ZalvaRo;
using ZalvaRo.UI;

namespace NGPluginParagraphTilePicturesNS
{
    public class NGPluginParagraphFactoryTilePicturesTwo : NGPluginFactoryParagraph<NGPluginParagraphTilePicturesTwo>
    {
        #region Properties

        /// <summary>
        /// The getters cast this dictionary's indexer results to string, so a non-string resource
        /// under a used key throws.
        /// </summary>
        private PluginResources pluginResources = new PluginResources();
        public override string Caption
        {
            get { return (string)pluginResources["factoryCaptionTwo"]; }
        }
        public override string Summary
        {
            get { return (string)pluginResources["factorySummaryTwo"]; }
        }
        public override string Name
        {
            // Also the data format name under which the two-tile paragraph publishes itself and
            // which the three-tile, four-tile and two-by-two factories check.
            get { return "NGPluginParagraphTilePicturesTwo"; }
        }
        public override string CategoryCaption
        {
            get { return (string)pluginResources["factoryCategoryCaption"]; }
        }
        protected override string ImageRessourceURL
        {
            get { return  "pack://application:,,,/NGPluginParagraphTilePictures;component/Images/PluginPreview/PluginPreviewTwo.png"; }
        }
        protected override string PreviewRessourceURL
        {
            get { return "pack://application:,,,/NGPluginParagraphTilePictures;component/Images/PluginPreview/BigPreviewTwo.png"; }
        }
        public override string Author
        {
            get { return "Example Software Ltd."; }
        }

        #endregion

        public NGPluginParagraphFactoryTilePicturesTwo()
        {
        }
        public override NGPluginParagraphEditorControl CreateEditorControl()
        {
            return new EditorControlDefaultTwo(this.Session);
        }
        public override string HelpFile
        {
            // Delegates to the static helper, so the path can also be obtained without a factory
            // instance.
            get { return HelpFileHelper; }
        }

        public static string HelpFileHelper
        {
            get
            {
                // GetExecutingAssembly is the assembly containing this code. A DLL named X in
                // folder F gives F/X.chm.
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
                // Non-picture objects are skipped, so one picture plus one text item gives 1 and
                // is refused, while two pictures and a text item give 2 and return 100.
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
                    if (count == 2)
                        return 100;
                }
            }
            // Reached when the data is null, carries no multi-object drag, or has a picture count
            // other than two.
            return -1;
        }
    }
}
