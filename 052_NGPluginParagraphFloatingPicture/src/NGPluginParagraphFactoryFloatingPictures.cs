using ZalvaRo;
using System.Resources;
using System.Reflection;
using System.Windows;
using System.IO;
using ZalvaRo.UI;

namespace NGPluginParagraphFloatingPicturesNS
{
    /// <summary>
    /// Factory class for the NGPluginParagraphFloatingPictures class
    /// </summary>
    public class NGPluginParagraphFactoryFloatingPictures : NGPluginFactoryParagraph<NGPluginParagraphFloatingPictures>
    {
        /// <summary>
        /// Caption of the plugin (to be shown in the UI)
        /// </summary>
        public override string Caption
        {
            get
            {
                return ((string)pluginResources["factoryCaption"]);
            }
        }


        /// <summary>
        /// Summary of the plugin (to be shown in the UI)
        /// </summary>
        public override string Summary
        {
            get
            {
                return ((string)pluginResources["factorySummary"]);
            }
        }


        /// <summary>
        /// Constant name of the plugin
        /// </summary>
        public override string Name
        {
            get
            {
                return ("NGPluginParagraphFloatingPictures");
            }
        }
                
        /// <summary>
        /// Category caption of the plugin (to be shown in the UI)
        /// </summary>
        public override string CategoryCaption
        {
            get
            {
                return ((string)pluginResources["factoryCategoryCaption"]);
            }
        }

        /// <summary>
        /// Resource helper class
        /// </summary>
        private PluginResources pluginResources = new PluginResources();

        /// <summary>
        /// Whether the editor shows the drag source
        /// </summary>
        internal bool ShowDragSource = true;

        /// <summary>
        /// URL of the preview image, delivered as a ressource in the plugin assembly
        /// </summary>
        /// <remarks>See also http://msdn.microsoft.com/en-us/library/system.windows.application.getresourcestream.aspx </remarks>
        protected override string ImageRessourceURL
        {
            get
            {
                // The pack URI uses Name as the assembly name, so Name must match the assembly's
                // name or the image will not resolve.
                return ("pack://application:,,,/" + Name + ";component/Images/PluginPreview/PluginPreview.png");
            }
        }

        /// <summary>
        /// URL of the preview image, delivered as a ressource in the plugin assembly
        /// </summary>
        /// <remarks>See also http://msdn.microsoft.com/en-us/library/system.windows.application.getresourcestream.aspx </remarks>
        protected override string PreviewRessourceURL
        {
            get
            {
                return ("pack://application:,,,/" + Name + ";component/Images/PluginPreview/BigPreview.png");
            }
        }

        /// <summary>
        /// Author of the plugin (to be shown in the UI)
        /// </summary>
        public override string Author
        {
            get
            {
                return ("Example Plugins Company");
            }
        }

        /// <summary>
        /// Constructor
        /// </summary>
        public NGPluginParagraphFactoryFloatingPictures() : base()
        {
        }

        /// <summary>
        /// Create an ZalvaRo.NGPluginParagraphEditorControl for this plugin
        /// </summary>
        public override ZalvaRo.NGPluginParagraphEditorControl CreateEditorControl()
        {
            return (new EditorControlDefault(this.Session, this));
        }

        /// <summary>
        /// Helpfile path
        /// </summary>
        public override string HelpFile
        {
            get
            {
                // Resolves the help file next to the plugin assembly, named after it; for an
                // assembly "X.dll" this gives "X.chm" in the same folder.
                var assembly_path = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
                var plugin_name = Assembly.GetExecutingAssembly().GetName().Name;
                return Path.Combine(assembly_path, plugin_name + ".chm");
            }
        }

        /// <summary>
        /// Helpfile path (helper for WPF-XAML)
        /// </summary>
        public static string HelpFileHelper
        {
            get
            {
                // Same path as HelpFile, but static so XAML and the settings dialog can reach it
                // without a factory instance.
                var assembly_path = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
                var plugin_name = Assembly.GetExecutingAssembly().GetName().Name;
                return Path.Combine(assembly_path, plugin_name + ".chm");
            }
        }

        /// <summary>
        /// Current version of the plugin (to be shown at the entry in object designer)
        /// </summary>
        public override string InitialVersion
        {
            get
            {
                return ("5.0");
            }
        }

        /// <summary>
        /// Determine acceptance for a dragging object
        /// </summary>
        public override int HandleDragOver(IDataObject draggedObject)
        {
            if (draggedObject != null)
            {
                // A drag can carry either loose objects (DragDataMovableMulti) or a saved picture
                // set under the "NGPictureBouquet" format; the loose case is checked first, so a
                // drag carrying both is judged only by its picture count.
                DragDataMovableMulti moved = draggedObject.GetData(typeof(DragDataMovableMulti)) as DragDataMovableMulti;
                string item_class = NGObjectMapped.GetObjectClass(typeof(NGPicture));

                int count = 0;

                if (moved != null)
                {
                    foreach (NGObjectNamed dragged in moved.MovedObjects)
                    {
                        // Only objects whose class string equals the NGPicture class are counted;
                        // other dragged objects are ignored rather than rejecting the drop, so 3
                        // pictures plus 5 folders still passes.
                        if (dragged.ObjectClass == item_class) //check if item is of type NGPicture,NGPicturesSpecial,...
                        {
                            count = count + 1;
                        }
                    }

                    // Inclusive range: 3 to 10 matching pictures are accepted; 2 or 11 return -1
                    // and the drop is refused.
                    if (count >= 3 && count <= 10)//max 10 items allowed.
                    {

                        return 100;//no read-only limit               
                    }
                    else
                    {
                        return -1;//read-only limit
                    }
                }
                else if (draggedObject.GetDataPresent("NGPictureBouquet")) // check bouquet object type         
                {
                    // A picture set is accepted without counting its members, so the 3 to 10 rule
                    // is not applied to this path.
                    return 100;
                }
            }

            // Reached for a null data object, or one carrying neither supported format.
            return -1;
        }


    }
}
