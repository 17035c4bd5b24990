/*
 * Registers the text-and-picture split paragraph with the host by creating its editor control and
 * supplying captions, images, author and help file path. The captions come from the plugin's
 * resource dictionary, and drag-over handling accepts a dragged picture, which the paragraph then
 * takes in ApplyDraggedData.
 */
using ZalvaRo;
using ZalvaRo.UI;
using System.Windows;

namespace NGPluginParagraphTextPictureSplitNS
{
	public class NGPluginParagraphFactoryTextPictureSplit : NGPluginFactoryParagraph<NGPluginParagraphTextPictureSplit>
	{
		/// <summary>
		/// Source of the localized caption, summary and category strings read by the properties
		/// below.
		/// </summary>
		PluginResources pluginResources = new PluginResources();

		public NGPluginParagraphFactoryTextPictureSplit() : base()
		{
		}

		//--> > Factory interface and base overrides

		public override NGPluginParagraphEditorControl CreateEditorControl()
		{
			// Each call returns a new editor bound to the factory's session.
			return new EditorControlDefault(Session);
		}

		public override string HelpFile => HelpFileHelper;

		public static string HelpFileHelper
		{
			get
			{
				// The help file sits next to the assembly file and is named after the assembly, so
				// an assembly named NGPluginParagraphTextPictureSplit gives
				// NGPluginParagraphTextPictureSplit.chm in the same folder.
				string filePath = System.IO.Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().Location);

				string fileName = System.Reflection.Assembly.GetExecutingAssembly().GetName().Name;
				fileName += ".chm";

				return System.IO.Path.Combine(filePath, fileName);
			}
		}

		public override string InitialVersion
		{
			get
			{
				return "3.0";
			}
		}

		public override string Caption => (string)pluginResources["factoryCaption"];

		public override string Summary => (string)pluginResources["factorySummary"];

		public override string Name => "NGPluginParagraphTextPictureSplit";

		public override string CategoryCaption => (string)pluginResources["factoryCategoryCaption"];

		protected override string ImageRessourceURL
		{
			get
			{
				return "pack://application:,,,/NGPluginParagraphTextPictureSplit;component/Images/PluginPreview/PluginPreview.png";
			}
		}

		protected override string PreviewRessourceURL
		{
			get
			{
				return "pack://application:,,,/NGPluginParagraphTextPictureSplit;component/Images/PluginPreview/BigPreview.png";
			}
		}

		public override string Author
		{
			get
			{
				return "Example Plugin Vendor";
			}
		}

		/// <summary>
		/// Returns 100 to accept a drag and -1 to refuse it.
		/// </summary>
		public override int HandleDragOver(IDataObject draggedObject)
		{
			if (draggedObject != null)
			{
				DragDataMovableMulti dragDataMovableMulti = draggedObject.GetData(typeof(DragDataMovableMulti)) as DragDataMovableMulti;
				// Accepts an internal move only when it carries exactly one object and that object
				// is a picture; a move of two pictures is refused here.
				if (dragDataMovableMulti != null && dragDataMovableMulti.MovedObjects.Count == 1 && dragDataMovableMulti.MovedObjects[0].ObjectClass == NGObjectMapped.GetObjectClass(typeof(NGPicture)))
					return 100;

				// Also accepts a plain picture UID in the "NGPicture" format, the same format
				// ApplyDraggedData reads.
				if (draggedObject.GetDataPresent("NGPicture"))
					return 100;
			}

			return -1;
		}
	}
}
