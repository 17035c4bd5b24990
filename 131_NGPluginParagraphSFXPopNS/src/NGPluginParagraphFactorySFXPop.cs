/*
 * Describes the SFXPop paragraph plugin to the host: its caption, summary and category come from a
 * resource dictionary, while its name, images, author, help file path and version are fixed or
 * derived from the executing assembly. It creates the editor control with the factory's session.
 * It also scores drags, reporting 100 for a single moved picture or for data in the "NGPicture"
 * format and -1 for anything else.
 */
using ZalvaRo;
using System.IO;
using System.Reflection;
using System.Windows;
using ZalvaRo.UI;
namespace NGPluginParagraphSFXPopNS
{
	public class NGPluginParagraphFactorySFXPop : NGPluginFactoryParagraph<NGPluginParagraphSFXPop>
	{
		public override string Caption
		{
			get
			{
				// Looks up the localized text by key in the plugin's resource dictionary and casts
				// it to string.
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
				// Matches the PluginName assigned in the paragraph's constructor.
				return "NGPluginParagraphSFXPop";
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
				return "pack://application:,,,/NGPluginParagraphSFXPop;component/Images/PluginPreview/PluginPreview.png";
			}
		}

		protected override string PreviewRessourceURL
		{
			get
			{
				return "pack://application:,,,/NGPluginParagraphSFXPop;component/Images/PluginPreview/BigPreview.png";
			}
		}

		public override string Author
		{
			get
			{
				return "Example Plugins Ltd.";
			}
		}

		/// <summary>
		/// Initialized before the constructor runs, so the Caption, Summary and CategoryCaption
		/// getters can use it at any time.
		/// </summary>
		private PluginResources pluginResources = new PluginResources();

		public NGPluginParagraphFactorySFXPop()
		{

		}

		public override NGPluginParagraphEditorControl CreateEditorControl()
		{
			return new EditorControlDefault(base.Session);
		}

		public override string HelpFile
		{
			get
			{
				// The help file sits beside the plugin assembly and shares its name, so an
				// assembly Foo.dll in folder dir gives dir/Foo.chm.
				string directoryName = System.IO.Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().Location);
				string name = System.Reflection.Assembly.GetExecutingAssembly().GetName().Name;
				return System.IO.Path.Combine(directoryName, name + ".chm");
			}
		}

		/// <summary>
		/// Uses the same two checks as the paragraph's ApplyDraggedData, so a drop scored 100 here
		/// is one that the paragraph can take its picture from.
		/// </summary>
		public override int HandleDragOver(IDataObject draggedObject)
		{
			if (draggedObject != null)
			{
				DragDataMovableMulti dragDataMovableMulti = draggedObject.GetData(typeof(DragDataMovableMulti)) as DragDataMovableMulti;
				// Exactly one moved object is accepted; several dragged pictures fall through to
				// the "NGPicture" format check.
				if (dragDataMovableMulti != null && dragDataMovableMulti.MovedObjects.Count == 1 && dragDataMovableMulti.MovedObjects[0].ObjectClass == NGObjectMapped.GetObjectClass(typeof(NGPicture)))
				{
					return 100;
				}
				if (draggedObject.GetDataPresent("NGPicture"))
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
				return "5.0";
			}
		}
	}
}
