/*
 * Describes the flow slider paragraph plugin to the host: localized captions read from a
 * PluginResources instance, the preview image pack URIs, the help-file location, and a factory
 * method that builds an EditorControlDefault bound to this factory. It also judges drag-over data.
 * A multi-object drag is accepted only when it carries 3 to 10 pictures, and any other drag is
 * accepted if it carries an NGPictureBouquet like the one the paragraph's GetRelatedData produces.
 */
using System.IO;
using System.Reflection;
using System.Windows;
using ZalvaRo;
using ZalvaRo.UI;

namespace NGPluginParagraphFlowSliderNS
{
    /// <summary>
    /// This class is used to describe the NGPluginParagraph.
    /// This class also instantiates the EditorControl.
    /// </summary>
    public class NGPluginParagraphFactoryFlowSlider : NGPluginFactoryParagraph<NGPluginParagraphFlowSlider>
    {
        #region "Captions"

        public override string Caption => (string)pluginResources["factoryCaption"];

        public override string Summary => (string)pluginResources["factorySummary"];

        /// <summary>
        /// Must match the PluginName set in the paragraph's constructor.
        /// </summary>
        public override string Name => "NGPluginParagraphFlowSlider";

        public override string CategoryCaption => (string)pluginResources["factoryCategoryCaption"];

        /// <summary>
        /// The uri to the DefaultImage Resource.
        /// </summary>
        protected override string ImageRessourceURL => @"pack://application:,,,/NGPluginParagraphFlowSlider;component/Images/PluginPreview/PluginPreview.png";

        /// <summary>
        /// The uri to the DefaultPreviewImage Resource.
        /// </summary>
        protected override string PreviewRessourceURL => @"pack://application:,,,/NGPluginParagraphFlowSlider;component/Images/PluginPreview/BigPreview.png";

        public override string Author => "Example Plugin Works";

        #endregion "Captions"
        #region "Constructor"

        private PluginResources pluginResources = new PluginResources();

        /// <summary>
        /// Shared by every editor this factory creates; each editor loads it in WriteToControls and
        /// stores it back in ReadFromControls. It starts as true.
        /// </summary>
        internal bool ShowDragSource = true;

        public NGPluginParagraphFactoryFlowSlider() : base()
        {
        }

        #endregion "Constructor"

        /// <returns>The EditorControl.</returns>
        public override NGPluginParagraphEditorControl CreateEditorControl()
        {
            // Passes itself so the editor can reach ShowDragSource.
            return new EditorControlDefault(Session, this);
        }

        /// <summary>
        /// Returns the filename of the help file.
        /// </summary>
        public override string HelpFile
        {
            get
            {
                // Built from the executing assembly's folder and name; for the
                // NGPluginParagraphFlowSlider assembly this gives NGPluginParagraphFlowSlider.chm
                // next to the DLL.
                string path = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
                string filename = Assembly.GetExecutingAssembly().GetName().Name;
                return Path.Combine(path, filename + ".chm");
            }
        }

        /// <summary>
        /// A static form of the HelpFile logic, so WindowConfig can find the help file without a
        /// factory instance.
        /// </summary>
        public static string HelpFileHelper
        {
            get
            {
                string path = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
                string filename = Assembly.GetExecutingAssembly().GetName().Name;
                return Path.Combine(path, filename + ".chm");
            }
        }

        public override string InitialVersion => "2.0";

        /// <summary>
        /// Returns 100 to accept the drop and -1 to refuse it.
        /// </summary>
        public override int HandleDragOver(System.Windows.IDataObject draggedObject)
        {
            if (draggedObject != null)
            {
                DragDataMovableMulti moveData = draggedObject.GetData(typeof(DragDataMovableMulti)) as DragDataMovableMulti;
                string classPictureName = NGObjectMapped.GetObjectClass(typeof(NGPicture));
                // Only objects of the picture class are counted, and other moved objects are
                // ignored rather than refused. So 4 pictures plus 2 other objects is accepted,
                // while 2 pictures plus 5 other objects counts 2 and is refused.
                int pictureCount = 0;
                if (moveData != null)
                {
                    foreach (NGObjectNamed obj in moveData.MovedObjects)
                    {
                        if (obj.ObjectClass == classPictureName)
                        {
                            pictureCount++;
                        }
                    }
                    if (pictureCount >= 3 && pictureCount <= 10)  // restrict to 3 to 10 pics max.
                    {
                        return 100;
                    }
                    else
                    {
                        return -1;
                    }
                }
                else if (draggedObject.GetDataPresent("NGPictureBouquet"))
                {
                    return 100;
                }
            }
            // Covers null data and data in neither format.
            return -1;
        }
    }
}
