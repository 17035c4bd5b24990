/*
 * Registers the touch-slider paragraph plug-in. It supplies the editor control, the help-file
 * path, resource-backed captions and preview image URIs. It also rates drag-over data so the host
 * can decide whether this plug-in should take a drop. The editor receives the factory itself, so
 * the ShowDragSource flag is kept here across editor instances. Dropped data is either local moved
 * objects or a bouquet under the "NGPictureBouquet" format, the same format the paragraph's
 * GetRelatedData writes.
 */
using System;
using System.Windows;

using ZalvaRo;
using ZalvaRo.UI;

namespace NGPluginParagraphTouchSliderXXLNS
{
    public class NGPluginParagraphFactoryTouchSliderXXL : NGPluginFactoryParagraph<NGPluginParagraphTouchSliderXXL>
    {
        private PluginResources pluginResources = new PluginResources();
        /// <summary>
        /// Shared by every editor this factory creates. It starts true and is updated from the
        /// editor on each ReadFromControls.
        /// </summary>
        internal bool ShowDragSource = true;

        public NGPluginParagraphFactoryTouchSliderXXL()
            : base()
        { }

        public override NGPluginParagraphEditorControl CreateEditorControl()
        {
            return new EditorControlDefault(Session, this);
        }

        public override string HelpFile
        {
            get
            {

                // Builds the help path next to the plug-in assembly from the assembly's simple
                // name. For example, an assembly named NGPluginParagraphTouchSliderXXL in folder D
                // yields D\NGPluginParagraphTouchSliderXXL.chm.
                String dir = System.IO.Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().Location);
                String pluginName = System.Reflection.Assembly.GetExecutingAssembly().GetName().Name;
                return System.IO.Path.Combine(dir, pluginName + ".chm");
            }
        }

        /// <summary>
        /// Gives the same path as HelpFile but is static, so WindowConfig can open help without a
        /// factory instance.
        /// </summary>
        public static string HelpFileHelper
        {
            get
            {
                String dir = System.IO.Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().Location);
                String pluginName = System.Reflection.Assembly.GetExecutingAssembly().GetName().Name;
                return System.IO.Path.Combine(dir, pluginName + ".chm");
            }
        }

        public override string Caption
        {
            // Caption, Summary and CategoryCaption are each looked up by key in the plug-in
            // resources and cast to string.
            get { return (string)pluginResources["factoryCaption"]; }
        }
        public override string Summary
        {
            get { return (string)pluginResources["factorySummary"]; }
        }
        public override string Name
        {
            get { return "NGPluginParagraphTouchSliderXXL"; }
        }
        public override string CategoryCaption
        {
            get { return (string)pluginResources["factoryCategoryCaption"]; }
        }
        protected override string ImageRessourceURL
        {
            get { return "pack://application:,,,/NGPluginParagraphTouchSliderXXL;component/Images/PluginPreview/PluginPreview.png"; }
        }
        protected override string PreviewRessourceURL
        {
            get { return "pack://application:,,,/NGPluginParagraphTouchSliderXXL;component/Images/PluginPreview/BigPreview.png"; }
        }
        public override string InitialVersion
        {
            get { return "2.0"; }
        }
        public override string Author
        {
            get { return "Example Software Ltd."; }
        }

        public override int HandleDragOver(IDataObject draggedObject)
        {
            // Gibt für ein gezogenes Objekt die Priorität zurück, mit der es durch dieses Plug-In verarbeitet wird.
            // Bei Drops, deren HandleDragOver-Wert über dem aller anderen NGPluginskomponenten liegt, wird zuerst
            // dieses Plug-In gefragt, ob es den Drop verarbeiten will.

            if (draggedObject != null)
            {
                DragDataMovableMulti draggedObjects = draggedObject.GetData(typeof(DragDataMovableMulti)) as DragDataMovableMulti;

                // The class name that mapped picture objects carry; it is compared against each
                // dragged object's ObjectClass.
                string objPictureClass = NGObjectMapped.GetObjectClass(typeof(NGPicture));

                if (draggedObjects != null)
                {
                    // lokale objekte
                    int pictureCount = 0;
                    foreach (NGObjectNamed o in draggedObjects.MovedObjects)
                    {
                        if (o.ObjectClass == objPictureClass)
                            pictureCount++;
                    }

                    // Only pictures are counted and other objects are ignored. For example, 4
                    // pictures plus 2 texts give 100, while 2 or 7 pictures give -1.
                    if (pictureCount >= 3 && pictureCount <= 6)
                        return 100;
                    else
                        return -1;
                }
                else if (draggedObject.GetDataPresent("NGPictureBouquet"))
                {
                    // hier kommt der Bouquetinhalt über CliboardData
                    return 100;
                }
            }

            // Reached for null input, or for data that holds neither local moved objects nor a
            // bouquet, so the drop is declined.
            return -1;
        }
    }
}
