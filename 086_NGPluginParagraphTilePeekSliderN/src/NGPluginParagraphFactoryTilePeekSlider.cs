using ZalvaRo;
using System.IO;
using System.Reflection;

namespace NGPluginParagraphTilePeekSliderNS
{
    /// <summary>
    /// The most important elements in every plugin factory are:
    /// - Name: A unique and never changed name so ZALVARO can find it.
    /// - Caption: The text which will be displayed in ZALVARO.
    /// - CreateEditorControl: Returns a new user control with the custom settings for the plugin.
    /// </summary>
    public class NGPluginParagraphFactoryTilePeekSlider : NGPluginFactoryParagraph<NGPluginParagraphTilePeekSlider>
    {
        /// <summary>
        /// Caption, Summary and category caption come from the plugin's resource dictionary, so the
        /// displayed texts can be changed there without touching code.
        /// </summary>
        public override string Caption
        {
            get { return (string)pluginResources["factoryCaption"]; }
        }

        public override string Summary
        {
            get { return (string)pluginResources["factorySummary"]; }
        }

        /// <summary>
        /// This name must match the PluginName set in the paragraph constructor and stay unchanged,
        /// because saved projects look the plugin up by it.
        /// </summary>
        public override string Name
        {
            get { return "NGPluginParagraphTilePeekSlider"; }
        }

        public override string CategoryCaption
        {
            get { return (string)pluginResources["factoryCategoryCaption"]; }
        }

        protected override string ImageRessourceURL
        {
            get { return "pack://application:,,,/NGPluginParagraphTilePeekSlider;component/Images/PluginPreview/PluginPreview.png"; }
        }

        protected override string PreviewRessourceURL
        {
            get { return "pack://application:,,,/NGPluginParagraphTilePeekSlider;component/Images/PluginPreview/BigPreview.png"; }
        }

        public override string Author
        {
            get { return "Example Media GmbH"; }
        }

        public NGPluginParagraphFactoryTilePeekSlider() : base() { }

        #region Mandatory Implementation

        /// <summary>
        /// This method is called by ZALVARO when a new editor control should be created.
        /// </summary>
        /// <returns>A new editor control.</returns>
        public override NGPluginParagraphEditorControl CreateEditorControl()
        {
            return new EditorControlDefault(this.Session);
        }

        #endregion

        #region Optional Implementation

        PluginResources pluginResources = new PluginResources();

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

                // The help file is expected beside the plugin assembly and named after it, e.g. a
                // plugin assembly "X.dll" gives "X.chm" in the same folder.
                string path = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
                string dllName = Assembly.GetExecutingAssembly().GetName().Name;
                return Path.Combine(path, dllName + ".chm");
            }
        }

        /// <summary>
        /// The plugin factory releases need to have a version to make sure that plugins created in SIQUANDO NGx published with that version works fine in new ZALVARO 
        /// releases.
        /// </summary>
        public override string InitialVersion
        {
            get { return "8.0"; }
        }
        #endregion

        /// <summary>
        /// Returns 100 to accept a drop and -1 to refuse it.
        /// </summary>
        public override int HandleDragOver(System.Windows.IDataObject draggedObject)
        {
            if (draggedObject != null)
            {
                ZalvaRo.UI.DragDataMovableMulti movedObjectsData = draggedObject.GetData(typeof(ZalvaRo.UI.DragDataMovableMulti)) as ZalvaRo.UI.DragDataMovableMulti;
                string ngPictureName = NGObjectMapped.GetObjectClass(typeof(NGPicture));
                int numPictures = 0;

                if (movedObjectsData != null)
                {
                    // Only objects whose class equals the mapped picture class are counted; other
                    // dragged objects are ignored but do not cause a refusal.
                    foreach (NGObjectNamed obj in movedObjectsData.MovedObjects)
                    {
                        if (obj.ObjectClass == ngPictureName)
                        {
                            numPictures++;
                        }
                    }
                    // The slider accepts between 3 and 12 pictures inclusive; 2 or 13 pictures are
                    // refused.
                    if (numPictures >= 3 && numPictures <= 12)
                    {
                        return 100;
                    }
                    // A multi-object drag with the wrong picture count is refused here, before the
                    // picture set check is reached.
                    return -1;
                }
                // A dragged picture set is accepted without counting its pictures, so the 3 to 12
                // limit does not apply to it.
                if (draggedObject.GetDataPresent("NGPictureBouquet"))
                {
                    return 100;
                }
            }
            return -1;
        }
    }
}
