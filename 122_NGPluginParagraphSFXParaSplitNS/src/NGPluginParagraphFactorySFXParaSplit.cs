/*
 * Registers the split paragraph with the host. It creates EditorControlDefault editors bound to
 * the factory's session and names the help file after the assembly. Caption, summary and category
 * text come from PluginResources by key. HandleDragOver accepts the same two picture sources that
 * NGPluginParagraphSFXParaSplit.ApplyDraggedData later reads.
 */
using System.IO;
using System.Windows;
using ZalvaRo;
using ZalvaRo.UI;
using System.Reflection;
using Microsoft.Win32;


namespace NGPluginParagraphSFXParaSplitNS
{
	public class NGPluginParagraphFactorySFXParaSplit : NGPluginFactoryParagraph<NGPluginParagraphSFXParaSplit>
	{
		PluginResources pluginResources = new PluginResources();

		public NGPluginParagraphFactorySFXParaSplit() : base()
		{

		}

		public override NGPluginParagraphEditorControl CreateEditorControl()
		{
			return new EditorControlDefault(Session);
		}

		public override string HelpFile
		{
			get
			{
				// For an assembly named N loaded from folder F the result is F\N.chm; whether that
				// file exists is not checked.
				string folder = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
				string name = Assembly.GetExecutingAssembly().GetName().Name;
				return Path.Combine(folder, name + ".chm");
			}
		}

		public override string InitialVersion
		{
			get
			{
				return "6.0";
			}
		}

		/// <summary>
		/// Returns 100 for a drag carrying exactly one mapped NGPicture object, or for data in the
		/// "NGPicture" format. Returns -1 for a null object or anything else; a list drag of two
		/// pictures also yields -1.
		/// </summary>
		public override int HandleDragOver(IDataObject draggedObject)
		{
			if (draggedObject != null)
			{
				DragDataMovableMulti movableMulti = draggedObject.GetData(typeof(DragDataMovableMulti)) as DragDataMovableMulti;

				// The NGPicture is provided by drag'n'drop in the NGObjectListView
				if (movableMulti != null && movableMulti.MovedObjects.Count == 1 && movableMulti.MovedObjects[0].ObjectClass == NGObjectMapped.GetObjectClass(typeof(NGPicture)))
				{
					return 100;
				}

				// The NGPicture is provided by clipboard in the NGObjectListView
				if (draggedObject.GetDataPresent("NGPicture"))
				{
					return 100;
				}
			}

			return -1;
		}

		protected override string ImageRessourceURL
		{
			get { return @"pack://application:,,,/NGPluginParagraphSFXParaSplit;component/Images/PluginPreview/PluginPreview.png"; }
		}

		protected override string PreviewRessourceURL
		{
			get { return @"pack://application:,,,/NGPluginParagraphSFXParaSplit;component/Images/PluginPreview/BigPreview.png"; }
		}

		public override string Caption
		{
			get { return (string)pluginResources["factoryCaption"]; }
		}

		public override string Summary
		{
			get { return (string)pluginResources["factorySummary"]; }
		}

		public override string Author
		{
			get { return "Sample Vendor Ltd."; }
		}

		public override string Name
		{
			get { return "NGPluginParagraphSFXParaSplit"; }
		}

		public override string CategoryCaption
		{
			get { return (string)pluginResources["factoryCategoryCaption"]; }
		}
	}
}
