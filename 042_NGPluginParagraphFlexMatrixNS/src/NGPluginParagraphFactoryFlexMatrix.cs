/*
 * Registers the FlexMatrix paragraph with the host by giving it captions from plugin resources,
 * preview image URIs, a help file path and an editor factory method. HandleDragOver decides
 * whether a drop can create this paragraph: it returns 100 to accept and -1 to refuse. The public
 * ShowDragSource field is shared by every EditorControlDefault this factory creates, which both
 * read and write it.
 */
using System;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using ZalvaRo;
using ZalvaRo.UI;

namespace NGPluginParagraphFlexMatrixNS
{
	public class NGPluginParagraphFactoryFlexMatrix : NGPluginFactoryParagraph<NGPluginParagraphFlexMatrix>
	{
		PluginResources pluginResources = new PluginResources();

		public override string Caption
		{
			get { return (String)pluginResources["factoryCaption"]; }
		}

		public override string Author
		{
			get { return "Sample Plugin Works"; }
		}

		public override string Summary
		{
			get { return (String)pluginResources["factorySummary"]; }
		}

		public override string Name
		{
			get { return "NGPluginParagraphFlexMatrix"; }
		}

		public override string CategoryCaption
		{
			get { return (String)pluginResources["factoryCategoryCaption"]; }
		}

		protected override string ImageRessourceURL
		{
			get { return @"pack://application:,,,/NGPluginParagraphFlexMatrix;component/Images/PluginPreview/PluginPreview.png"; }
		}

		protected override string PreviewRessourceURL
		{
			get { return @"pack://application:,,,/NGPluginParagraphFlexMatrix;component/Images/PluginPreview/BigPreview.png"; }
		}

		/// <summary>
		/// Shared across all editors from this factory; EditorControlDefault reads it into its
		/// bouquet editor and writes it back on save.
		/// </summary>
		public bool ShowDragSource = true;

		public NGPluginParagraphFactoryFlexMatrix()
		{

		}


		/// <summary>
		/// A multi-object drag is accepted only when at least 10 of the moved objects are pictures.
		/// For example, 12 objects with 9 pictures returns -1. A drag carrying the
		/// "NGPictureBouquet" format is accepted regardless of its contents, but only when no
		/// multi-object data is present. A null drag returns -1.
		/// </summary>
		public override int HandleDragOver(IDataObject draggedObject)
		{
			if (draggedObject != null)
			{
				DragDataMovableMulti dragDataMulti = draggedObject.GetData(typeof(DragDataMovableMulti)) as DragDataMovableMulti;
				String picClass = NGObjectMapped.GetObjectClass(typeof(NGPicture));
				int count = 0;

				if (dragDataMulti != null)
				{
					foreach (NGObjectNamed obj in dragDataMulti.MovedObjects)
					{
						if (obj.ObjectClass == picClass)
							count++;
					}
					// Akzeptieren, wenn 10 Pictures oder mehr bewegt werden
					if (count >= 10)
						return 100;
					// andernfalls nicht aktzeptieren
					else
						return -1;

				}
				// NGPictureBouquet
				else if (draggedObject.GetDataPresent("NGPictureBouquet"))
				{
					return 100;
				}
			}
			return -1;
		}


		public override NGPluginParagraphEditorControl CreateEditorControl()
		{
			return new EditorControlDefault(Session, this);
		}


		// Helpfahigkeit beim Plugin
		public override string HelpFile
		{
			get
			{
				// The help file sits next to the assembly and is named after it: assembly X in
				// folder D gives D\X.chm.
				string pathHelpFile = System.IO.Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().Location);
				string helpFile = System.Reflection.Assembly.GetExecutingAssembly().GetName().Name;
				return System.IO.Path.Combine(pathHelpFile, helpFile + ".chm");
			}
		}

		// Version = 1.0 ist die erste Version eines Plugins
		public override string InitialVersion
		{
			get { return "1.0"; }
		}
	}
}
