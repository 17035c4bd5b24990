using ZalvaRo;
using ZalvaRo.UI;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Controls;

namespace NGPluginParagraphPicturesNS
{
    /// <summary>
    /// Carries a drag of picture items out of a list box, together with the list box it started
    /// from and the index where the drag began.
    /// </summary>
    public class DragDataListItemPicture
    {
        public ListBox InvokingControl;
        public List<ListItemPicture> DraggedItems;
        /// <summary>
        /// Index inside InvokingControl where the drag started, which lets a drop back into the
        /// same list be handled as a reorder.
        /// </summary>
        public int DragIndex;

        public DragDataListItemPicture(ListBox invokingControl, List<ListItemPicture> draggedItems, int dragIndex)
        {
            InvokingControl = invokingControl;
            DraggedItems = draggedItems;
            DragIndex = dragIndex;
        }
    }

    /// <summary>
    /// An object factory that creates object instances of NGPluginParagraphPictures.
    /// </summary>
    public class NGPluginParagraphFactoryPictures : NGPluginFactoryParagraph<NGPluginParagraphPictures>
    {
        /// <summary>
        /// One resource instance per factory; Caption, Summary and CategoryCaption read their
        /// localized strings from it by key.
        /// </summary>
        private PluginResources pluginResources = new PluginResources();

        /// <summary>
        /// Creates a new factory.
        /// </summary>
        public NGPluginParagraphFactoryPictures() : base()
        {
        }

        /// <summary>
        /// Creates an editor control instance that can be used to edit a NGPluginParagraph instance. The editor control is supposed
        /// to read from and write to the controls of the editor control. 
        /// </summary>
        /// <returns>An editor control instance.</returns>
        public override NGPluginParagraphEditorControl CreateEditorControl()
        {
            // Each call returns a new editor control bound to the current session; it holds no
            // paragraph data until WriteToControls is called.
            return new EditorControlDefault(Session);
        }
        
        /// <summary>
        /// Returns the caption of that plugin, which will be displayed to the user in lists, menus, etc.
        /// </summary>
        public override string Caption
        {
            get
            {
                return (string)pluginResources["factoryCaption"];
            }
        }

        /// <summary>
        /// Returns a string that represents which NEXT-Generation-Version of IceBreakers or ZalvaRo can load this plugin.
        /// Anything below 2.x or an empty string means: Any version can load it.
        /// </summary>
        public override string InitialVersion
        {
            get
            {
                // Versions below 2.x or an empty string would let any version load the plugin, so
                // this value limits loading to hosts at 3.0 or higher.
                return "3.0";
            }
        }

        /// <summary>
        /// Returns the summary of that plugin, which will be displayed to the user in lists, menus, etc. and explains what 
        /// the plugin does.
        /// </summary>
        public override string Summary
        {
            get
            {
                return (string)pluginResources["factorySummary"];
            }
        }

        /// <summary>
        /// Returns the pathname of the plugin's help file. 
        /// </summary>
        public override string HelpFile
        {
            get
            {
                return HelpFileHelper;
            }
        }

        /// <summary>
        /// Returns the filename of the plugin's help file, assuming it is located in the same directory as this library file.
        /// </summary>
        public static String HelpFileHelper
        {
            get
            {
                // The help file is expected next to the plugin assembly and named after it, so
                // renaming the assembly also changes the .chm name that is looked up.
                string folder = Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().Location);
                string library = System.Reflection.Assembly.GetExecutingAssembly().GetName().Name;

                return Path.Combine(folder, library + ".chm");
            }
        }
        
        /// <summary>
        /// Returns the name of that plugin, which without doubt uniquely identifies the plugin with NEXT-generation
        /// products. Implementations should return their project names, providing that they are already
        /// unique.
        /// </summary>
        public override string Name
        {
            get
            {
                // This name must match the PluginName that the paragraph sets in its constructor,
                // because it is what ties saved paragraphs to this factory.
                return "NGPluginParagraphPictures";
            }
        }

        /// <summary>
        /// Returns the caption of that plugin's category, which will be displayed to the user in catalogs, menus, etc.
        /// </summary>
        public override string CategoryCaption
        {
            get
            {
                return (string)pluginResources["factoryCategoryCaption"];
            }
        }

        /// <summary>
        /// Returns the url for the paragraph images.
        /// </summary>
        protected override string ImageRessourceURL
        {
            get
            {
                return "pack://application:,,,/NGPluginParagraphPictures;component/Images/PluginPreview/PluginPreview.png";
            }
        }

        protected override string PreviewRessourceURL
        {
            get
            {
                return "pack://application:,,,/NGPluginParagraphPictures;component/Images/PluginPreview/BigPreview.png";
            }
        }

        /// <summary>
        /// Retrieves the name of the plugin's author.
        /// </summary>
        public override string Author
        {
            get
            {
                return "Example Plugin Makers";
            }
        }

        /// <summary>
        /// Queries if the drop of the given draggedObject over a paragraph is allowed. If yes, the factory will show the 
        /// drop preview. If not, the drop symbol will mark the drop action as disallowed.
        /// </summary>
        /// <param name="draggedObject">The dragged object. This has to be a DragDataMovableMulti object.</param>
        /// <returns>A value if the preview is OK to display.</returns>
        public override int HandleDragOver(System.Windows.IDataObject draggedObject)
        {
            // A null data object or one with another payload falls through and returns -1, which
            // marks the drop as disallowed.
            if (draggedObject != null)
            {
                DragDataMovableMulti data = draggedObject.GetData(typeof(DragDataMovableMulti)) as DragDataMovableMulti;

                if (data != null)
                {
                    // Only objects whose class matches NGPicture are counted, so other moved
                    // objects are ignored and do not block the drop.
                    string pictureClass = NGObjectMapped.GetObjectClass(typeof(NGPicture));
                    int count = 0;

                    foreach (NGObjectNamed o in data.MovedObjects)
                    {
                        if (o.ObjectClass == pictureClass)
                        {
                            count++;
                        }
                    }

                    // Only two to five pictures are accepted; one picture or six would be refused.
                    // The non-short-circuit & gives the same result here because both sides are
                    // plain comparisons.
                    if (count >= 2 & count <=5)
                    {
                        // A non-negative value lets the host show the drop preview, and -1 refuses
                        // it.
                        return 100;
                    }
                }
            }

            return -1;
        }
    }
}
