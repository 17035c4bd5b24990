/*
 * Registers the split-slider paragraph type with the host. It supplies display texts from the
 * plugin resource dictionary, a fixed type name, preview image URIs, a help-file path and the
 * editor control. HandleDragOver decides whether a drag can create this paragraph. It accepts two
 * to fifteen pictures, or a picture bouquet such as the one
 * NGPluginParagraphSplitSlider.GetRelatedData produces.
 */
using ZalvaRo;
using ZalvaRo.UI;
using System.IO;
using System.Reflection;
using System.Windows;

namespace NGPluginParagraphSplitSliderNS
{
	public class NGPluginParagraphFactorySplitSlider : NGPluginFactoryParagraph<NGPluginParagraphSplitSlider>
	{
		/// <summary>
		/// Text lookups by key into the plugin's XAML resource dictionary; each entry is cast to
		/// string.
		/// </summary>
		PluginResources pluginResources = new PluginResources();
    	public override string Caption
    	{
    		get
    		{
    			return (string)pluginResources["factoryCaption"];
    		}
    	}

    	public override string Summary
    	{
    		get
    		{
    			return (string)pluginResources["factorySummary"];
    		}
    	}

    	public override string Name
    	{
    		get
    		{
    			// Must match the PluginName the paragraph sets in its constructor.
    			return "NGPluginParagraphSplitSlider";
    		}
    	}

    	public override string CategoryCaption
    	{
    		get
    		{
    			return (string)pluginResources["factoryCategoryCaption"];
    		}
    	}

        protected override string ImageRessourceURL
        {
            get
            {
                return "pack://application:,,,/NGPluginParagraphSplitSlider;component/Images/PluginPreview/PluginPreview.png";
            }
        }

        protected override string PreviewRessourceURL
        {
            get
            {
                return "pack://application:,,,/NGPluginParagraphSplitSlider;component/Images/PluginPreview/BigPreview.png";
            }
        }

        public override string Author
        {
            get
            {
                return "Example Software Ltd.";
            }
        }

    	/// <summary>
    	/// Public switch that the editor copies onto its bouquet editor in WriteToControls.
    	/// </summary>
    	public bool ShowDragSource = true;
        public override NGPluginParagraphEditorControl CreateEditorControl()
        {
            return new EditorControlDefault(Session, this);
        }

        public override string HelpFile
        {
            get
            {
                return HelpFileHelper;
            }
        }
        /// <summary>
        /// Places the compiled help next to the plugin assembly, using the assembly name; an
        /// assembly X loaded from folder D yields D\X.chm.
        /// </summary>
        public static string HelpFileHelper
        {
            get
            {
                string dir = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
                string name = Assembly.GetExecutingAssembly().GetName().Name;

                return Path.Combine(dir, (name + ".chm"));
            }
        }
        public override string InitialVersion
        {
            get
            {
                return "3.0";
            }
        }

        /// <summary>
        /// Returns 100 to accept the drag and -1 to reject it. With three pictures and one other
        /// object, the count is 3 and the result is 100. With one picture, or sixteen, the result
        /// is -1.
        /// </summary>
        public override int HandleDragOver(IDataObject draggedObject)
        {
            if (draggedObject != null)
            {
                DragDataMovableMulti draggedFiles = draggedObject.GetData(typeof(DragDataMovableMulti)) as DragDataMovableMulti;
                string ngPictureClass = NGObjectMapped.GetObjectClass(typeof(NGPicture));
                int availablePictures = 0;
                // When moved objects are present, their picture count alone decides; the bouquet
                // format below is not consulted.
                if (draggedFiles != null)
                {

                    foreach (NGObjectNamed item in draggedFiles.MovedObjects)
                    {
                        if (item.ObjectClass == ngPictureClass)
                        {
                            availablePictures++;
                        }
                    }

                    if (availablePictures>=2 && availablePictures <= 15)
                    {
                        return 100;
                    }

                    return -1;
                }
                
                // Accepts a whole picture bouquet, the format GetRelatedData puts on the clipboard
                // or drag.
                if (draggedObject.GetDataPresent("NGPictureBouquet"))
                {
                    return 100;
                }
                
            }

            return -1;
        }
    }
}
