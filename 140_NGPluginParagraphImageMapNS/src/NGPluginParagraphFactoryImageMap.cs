/*
 * Registers the image-map paragraph type with the host. The factory creates the editor control,
 * runs the picture picker when a paragraph is configured, and decides whether a drag can become
 * such a paragraph. Display texts come from plugin resources, and the help file is looked up
 * beside the assembly. Preview images are loaded from pack URIs that point into this assembly's
 * Images/PluginPreview folder.
 */
using System.IO;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using ZalvaRo;
using ZalvaRo.UI;

namespace NGPluginParagraphImageMapNS
{
	public class NGPluginParagraphFactoryImageMap : NGPluginFactoryParagraph<NGPluginParagraphImageMap>
	{
		private PluginResources pluginResources = new PluginResources();

		public NGPluginParagraphFactoryImageMap()
			: base()
		{
		}

		public override NGPluginParagraphEditorControl CreateEditorControl()
		{
			return new EditorControlDefault(Session);
		}

		public override bool OnShowConfigGUI(NGPluginParagraphImageMap paragraph, NGSession session)
		{
			// A null or empty UID leaves the paragraph unchanged and makes the method return
			// false.
			string pictureUID = WindowSelectPicture.SelectPictureUID(Session, "");
            if (!string.IsNullOrEmpty(pictureUID))
			{
				paragraph.PictureUID = pictureUID;
				return true;
			}

			return false;
		}


		public override string Author
		{
			get
			{
				return "RALTAVIK GmbH & Co. KG";
			}
		}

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
				// The .chm path comes from the assembly's folder and name, so an assembly named X
				// loaded from folder D gives D\X.chm.
				string directory = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);

				return Path.Combine(directory, Assembly.GetExecutingAssembly().GetName().Name + @".chm");
			}
		}

		public override string Summary
		{
			get
			{
				return pluginResources["factorySummary"] as string;
			}
		}

		public override int HandleDragOver(IDataObject draggedObject)
		{
			// Returns 100 for a drag of exactly one picture object or a drag carrying the
			// NGPicture format. Any other drag, including null, gets -1.
			if (draggedObject != null)
			{
				DragDataMovableMulti dataMovableMulti = draggedObject.GetData(typeof(DragDataMovableMulti)) as DragDataMovableMulti;
				if (dataMovableMulti != null
					&& dataMovableMulti.MovedObjects.Count == 1
					&& dataMovableMulti.MovedObjects[0].ObjectClass == NGObjectMapped.GetObjectClass(typeof(NGPicture)))
				{
					return 100;
				}
				if (draggedObject.GetDataPresent("NGPicture") == true)
				{
					return 100;
				}
			}
			return -1;
		}

		public override string InitialVersion
		{
			get
			{
				return "1.0";
			}
		}

		public override string Name
		{
			get
			{
				// This must equal the PluginName set in the paragraph constructor.
				return "NGPluginParagraphImageMap";
			}
		}

		public override string Caption
		{
			get
			{
				return pluginResources["factoryCaption"] as string;
			}
		}

		public override string CategoryCaption
		{
			get
			{
				return pluginResources["factoryCategoryCaption"] as string;
			}
		}

		protected override string ImageRessourceURL
		{
			get
			{
				return "pack://application:,,,/NGPluginParagraphImageMap;component/Images/PluginPreview/PluginPreview.png";
			}
		}

		protected override string PreviewRessourceURL
		{
			get
			{
				return "pack://application:,,,/NGPluginParagraphImageMap;component/Images/PluginPreview/BigPreview.png";
			}
		}
	}
}
