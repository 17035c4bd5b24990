using System.Linq;
using System.Windows;

using ZalvaRo;
using ZalvaRo.UI;

namespace NGPluginParagraphPanoramaNS
{
    /// <summary>
    /// Factory for the panorama paragraph; supplies its captions, images, help file, editor control
    /// and drag-over rating.
    /// </summary>
    public class NGPluginParagraphFactoryPanorama : NGPluginFactoryParagraph<NGPluginParagraphPanorama>
    {
        /// <summary>
        /// Captions are looked up by key in this dictionary, so the keys used below must exist in
        /// PluginResources.xaml or the casts yield null.
        /// </summary>
        private PluginResources pluginResources = new PluginResources();

        public bool CaptionIsOpen;

        //
        // The name of the plugin
        //
        public override string Caption => (string)pluginResources["factoryCaption"];

        //
        // A summary about what the plugin does
        //
        public override string Summary => (string)pluginResources["factorySummary"];

        //
        // An internal name used for identifying the plugin within multiple plugin scenarios
        // It is strongly recommended to use the assembly name as the internal name
        //
        public override string Name => "NGPluginParagraphPanorama";

        //
        // The category the plugin belongs to
        //
        public override string CategoryCaption => (string)pluginResources["factoryCategoryCaption"];

        //
        // The (smaller) image which should be displayed within the plugin control area, for example 32x32 pixels
        //
        protected override string ImageRessourceURL => @"pack://application:,,,/NGPluginParagraphPanorama;component/Images/PluginPreview/PluginPreview.png";

        //
        // The (bigger) image which should be displayed within the setup dialog
        //
        protected override string PreviewRessourceURL => @"pack://application:,,,/NGPluginParagraphPanorama;component/Images/PluginPreview/BigPreview.png";

        //
        // The author of the plugin
        //
        public override string Author => "Example Plugin Works";

        //
        // Create the control which is used to edit the settings of this plugin (in the setup dialog)
        //
        public override NGPluginParagraphEditorControl CreateEditorControl()
        {
            // The editor gets the factory itself, so it can reach factory state such as
            // CaptionIsOpen.
            return new EditorControlDefault(Session, this);
        }

		public override string HelpFile
		{
			get
			{
				// The help file is expected beside the plugin assembly, named after it with a .chm
				// extension.
				var executingDirectory = System.IO.Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().Location);
				var assemblyName = System.Reflection.Assembly.GetExecutingAssembly().GetName().Name;
				return System.IO.Path.Combine(executingDirectory, assemblyName + ".chm");
			}
		}

		/// <summary>
		/// Same path as HelpFile, but static so it can be used without a factory instance.
		/// </summary>
		public static string HelpFileHelper
		{
			get
			{
				var helpDirectory = System.IO.Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().Location);
				var helpName = System.Reflection.Assembly.GetExecutingAssembly().GetName().Name;
				return System.IO.Path.Combine(helpDirectory, helpName + ".chm");
			}
		}
		
		public override string InitialVersion => "2.0";

		//
		// Can be overriden to allow the user to drag and drop data to the TemplateEditor. Such data can e.g. come from the Bouquet Area or from the standard Windows file system.
		//
		public override int HandleDragOver(IDataObject draggedObject)
		{
			// A single picture moved inside the tool or a raw "NGPicture" payload scores 100;
			// anything else, including a null object or several moved objects, gives -1.
			if (draggedObject != null)
			{
				var draggedObjects = draggedObject.GetData(typeof(DragDataMovableMulti)) as DragDataMovableMulti;
				if (draggedObjects != null)
				{
					if (draggedObjects.MovedObjects.Count == 1)
					{
						if (draggedObjects.MovedObjects[0].ObjectClass == NGObjectMapped.GetObjectClass(typeof(NGPicture))) return 100;
					}
				}

				// Support drop nGPicture
				if (draggedObject.GetDataPresent("NGPicture")) return 100;
			}
			// Negative means the drop is not accepted.
			return -1;
		}
	}
}
