/*
 * Describes the touch-slider paragraph plugin to the host: localized caption, summary and category
 * from PluginResources, preview image URIs, help file location, and the editor it creates.
 * HandleDragOver decides whether a drop is accepted, answering 100 for three to ten dragged
 * pictures or for a dragged picture bouquet, and -1 otherwise. The factory also keeps
 * ShowDragSource, which each EditorControlDefault it creates reads and writes, so the setting is
 * shared across those editors.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace NGPluginParagraphTouchSliderNS
{   
    public class NGPluginParagraphFactoryTouchSlider : ZalvaRo.NGPluginFactoryParagraph<NGPluginParagraphTouchSlider>
    {        
        public override string Caption
        {
            get { return (string)this.pluginResources["factoryCaption"]; }
        }

        public override string Summary
        {
            get { return (string)this.pluginResources["factorySummary"]; }
        }

        public override string Name
        {
            // Fixed identifier; matches the PluginName set in the paragraph constructor.
            get { return "NGPluginParagraphTouchSlider"; }
        }

        public override string CategoryCaption
        {
            get { return (string)this.pluginResources["factoryCategoryCaption"]; }
        }

        protected override string ImageRessourceURL
        {
            get { return "pack://application:,,,/NGPluginParagraphTouchSlider;component/Images/PluginPreview/PluginPreview.png"; }
        }

        protected override string PreviewRessourceURL
        {
            get { return "pack://application:,,,/NGPluginParagraphTouchSlider;component/Images/PluginPreview/BigPreview.png"; }
        }

        public override string Author
        {
            get { return "Example Media Ltd"; }
        }

        #region Fields

        PluginResources pluginResources = new PluginResources();
        /// <summary>
        /// Starts as true; editors copy it into their control in WriteToControls and back in
        /// ReadFromControls.
        /// </summary>
        internal bool ShowDragSource = true;

        #endregion
        #region Methods (1)

        /// <summary>
        /// Counts only objects whose ObjectClass equals the class mapped for NGPicture. Example: 5
        /// pictures and 2 other objects give 5, so 100; 2 or 11 pictures give -1. When the
        /// multi-object format is present, the NGPictureBouquet format is not checked at all.
        /// </summary>
        public override int HandleDragOver(IDataObject draggedObject)
        {
            if (draggedObject != null)
            {
                ZalvaRo.UI.DragDataMovableMulti draggedData = draggedObject.GetData(typeof(ZalvaRo.UI.DragDataMovableMulti)) as ZalvaRo.UI.DragDataMovableMulti;
                string objectClassImage = ZalvaRo.NGObjectMapped.GetObjectClass(typeof(ZalvaRo.NGPicture));
                int imageCounter = 0;
                if (draggedData != null)
                {
                    foreach (ZalvaRo.NGObjectNamed obj in draggedData.MovedObjects)
                        if (obj.ObjectClass == objectClassImage)
                            imageCounter++;

                    if (imageCounter >= 3 && imageCounter <= 10)
                        return 100;
                    else
                        return -1;
                }
                else
                {
                    // Same format name that NGPluginParagraphTouchSlider.GetRelatedData sets, so
                    // data packed there is accepted here.
                    if (draggedObject.GetDataPresent("NGPictureBouquet"))
                        return 100;
                }
            }

            return -1;
        }



        #endregion
        #region Constructors (1)

        public NGPluginParagraphFactoryTouchSlider()
            : base()
        {

        }

        #endregion
        #region Methods (3)









        // Public Methods (3) 

        public override ZalvaRo.NGPluginParagraphEditorControl CreateEditorControl()
        {
            // Passes itself so the editor can read and write ShowDragSource.
            return new EditorControlDefault(Session, this);
        }

        public override string HelpFile
        {
            get
            {
                // The help file sits next to the plugin assembly with the assembly's name and a
                // .chm extension; an assembly named NGPluginParagraphTouchSlider gives
                // NGPluginParagraphTouchSlider.chm in the assembly's folder.
                string path = System.IO.Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().Location);
                string name = System.Reflection.Assembly.GetExecutingAssembly().GetName().Name;
                return System.IO.Path.Combine(path, name + ".chm");
            }
        }

        public static string HelpFileHelper
        {
            get
            {
                // Static twin of HelpFile so WindowConfig can find the help file without a factory
                // instance.
                string path = System.IO.Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().Location);
                string name = System.Reflection.Assembly.GetExecutingAssembly().GetName().Name;
                return System.IO.Path.Combine(path, name + ".chm");
            }
        }

        /// <summary>
        /// Gibt die Version an, mit der das Plugin in die NG6 eingeführt wurde. 
        /// </summary>
        public override string InitialVersion
        {
            get { return "2.0"; }
        }
        #endregion
    }
}
