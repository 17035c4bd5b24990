/*
 * Registers the video teaser paragraph type with the host. It supplies display texts from plugin
 * resources, preview images as pack URIs, a help file path and an editor control built with the
 * factory's session. HandleDragOver decides whether a drop can create this paragraph. It accepts
 * the same two kinds of dragged data that NGPluginParagraphVideoTeaser.ApplyDraggedData later
 * reads: download objects and an "NGVideo" entry.
 */
using System;
using System.IO;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using ZalvaRo.UI;

namespace NGPluginParagraphVideoTeaserNS
{
	public class NGPluginParagraphFactoryVideoTeaser : ZalvaRo.NGPluginFactoryParagraph<NGPluginParagraphVideoTeaser>
	{
		PluginResources pluginResources = new PluginResources();

		public NGPluginParagraphFactoryVideoTeaser() { }

		public override string Author { get { return "Example Software"; } }
		public override string Caption { get { return (string)pluginResources["factoryCaption"]; } }
		public override string Summary { get { return (string)pluginResources["factorySummary"]; } }
		public override string Name { get { return "NGPluginParagraphVideoTeaser"; } }
		public override string CategoryCaption { get { return (string)pluginResources["factoryCategoryCaption"]; } }

		protected override string ImageRessourceURL { get { return "pack://application:,,,/NGPluginParagraphVideoTeaser;component/Images/Preview/PluginPreview.png"; } }
		protected override string PreviewRessourceURL { get { return "pack://application:,,,/NGPluginParagraphVideoTeaser;component/Images/Preview/BigPreview.png"; } }

		#region Specific members
		public override ZalvaRo.NGPluginParagraphEditorControl CreateEditorControl() {
			return new EditorControlDefault(Session);
		}

		/// <summary>
		/// The help file is expected beside the plugin assembly with the same base name, so an
		/// assembly NGPluginParagraphVideoTeaser loaded from a Plugins folder gives
		/// Plugins\NGPluginParagraphVideoTeaser.chm.
		/// </summary>
		public override string HelpFile
		{
			get {
				string strHelpDir = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
				string strAssemblyName = Assembly.GetExecutingAssembly().GetName().Name;
				return Path.Combine(strHelpDir, strAssemblyName + ".chm");
			}
		}

		/// <summary>
		/// Returns 100 at the first NGDownload item whose name ends in .mp4, .ogg, .ogv or .webm,
		/// or when an "NGVideo" format is present. It returns -1 otherwise, including for a null
		/// data object. The extension test is case-sensitive, so clip.MP4 is not accepted.
		/// </summary>
		public override int HandleDragOver(IDataObject draggedObject)
		{
			if (draggedObject != null)
			{
				DragDataMovableMulti ddm = draggedObject.GetData(typeof(DragDataMovableMulti)) as DragDataMovableMulti;
				string downloadClass = ZalvaRo.NGObjectMapped.GetObjectClass(typeof(ZalvaRo.NGDownload));

				if (ddm != null)
				{
					foreach (var item in ddm.MovedObjects)
					{
						if (item.ObjectClass == downloadClass)
						{
							if (item.Name.EndsWith(".mp4"))
								return 100;
							if (item.Name.EndsWith(".ogg"))
								return 100;
							if (item.Name.EndsWith(".ogv"))
								return 100;
							if (item.Name.EndsWith(".webm"))
								return 100;
						}
					}
				}

				if (draggedObject.GetDataPresent("NGVideo"))
					return 100;
			}

			return -1;
		}

		public override string InitialVersion {
			get { return "3.0"; } 
		}

		#endregion
	}
}
