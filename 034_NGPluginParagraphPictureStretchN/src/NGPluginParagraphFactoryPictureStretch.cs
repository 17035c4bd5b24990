using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;

/**************************************************************************/
///  \class  NGPluginParagraphFactoryPictureStretch
///
///  \date   2013/01/21
///
///  \brief  The factory for the picture stretch plugin.
///
/**************************************************************************/

namespace NGPluginParagraphPictureStretchNS
{
	public class NGPluginParagraphFactoryPictureStretch : ZalvaRo.NGPluginFactoryParagraph<NGPluginParagraphPictureStretch>
	{
		public override string Caption
		{
			get { return (string)pluginResources["factoryCaption"]; }
		}

		public override string Summary
		{
			get { return (string)pluginResources["factorySummary"]; }
		}

		public override string Name
		{
			get { return "NGPluginParagraphPictureStretch"; }
		}

		public override string CategoryCaption
		{
			get { return (string)pluginResources["factoryCategoryCaption"]; }
		}

		/// <summary>
		/// The preview image will be loaded using from this URL in the default ui resource.
		/// </summary>
		protected override string ImageRessourceURL
		{
			get { return @"pack://application:,,,/NGPluginParagraphPictureStretch;component/Images/PluginPreview/PluginPreview.png"; }
		}

		/// <summary>
		/// The preview image will be loaded using from this URL in the default ui resource.
		/// </summary>
		protected override string PreviewRessourceURL
		{
			get { return @"pack://application:,,,/NGPluginParagraphPictureStretch;component/Images/PluginPreview/BigPreview.png"; }
		}

		/// <summary>
		/// The language resource dictionary is loaded from this URL in the default language resource, if it is not
		/// empty.
		/// </summary>
		protected override string LanguageResourceDictionaryURL
		{
			// The same path is passed to the language editor in WindowConfig; both must change
			// together.
			get { return @"classes/plugins/ngpluginparagraph/ngpluginparagraphpicturestretch/language/langpicturestretch.xml"; }
		}

		public override string Author
		{
			get { return (@"Sample Plugin Vendor"); }
		}

		private PluginResources pluginResources = new PluginResources();

		/// <summary>
		/// Shared by every editor this factory creates, so the drag source visibility chosen in one
		/// editor carries over to the next one opened.
		/// </summary>
		internal bool ShowDragSource = true;

		public NGPluginParagraphFactoryPictureStretch()
			: base()
		{
		}

		/// <summary>
		/// Returns a new editor control.
		/// </summary>
		public override ZalvaRo.NGPluginParagraphEditorControl CreateEditorControl()
		{
			return new EditorControlDefault(Session, this);
		}		

		public override string HelpFile
		{
			get { return HelpFileHelper; }
		}

		public static string HelpFileHelper
		{
			get
			{
				// The help file sits beside the plugin assembly and shares its name, e.g. a plugin
				// loaded from "C:\Plugins\X.dll" looks for "C:\Plugins\X.chm".
				string location = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
				string pluginname = Assembly.GetExecutingAssembly().GetName().Name;
				return Path.Combine(location, pluginname + ".chm");
			}
		}

		/// <summary>
		/// Version string of the plugin's first release.
		/// </summary>
		public override string InitialVersion
		{
			get { return "3.0"; }
		}

		public override int HandleDragOver(System.Windows.IDataObject draggedObject)
		{
			if (draggedObject != null)
			{
				// A drag from the picture list carries a DragDataMovableMulti; a drag from a
				// picture collection does not, so that case falls through to the bouquet format
				// test below.
				ZalvaRo.UI.DragDataMovableMulti dragData = draggedObject.GetData(typeof(ZalvaRo.UI.DragDataMovableMulti)) as ZalvaRo.UI.DragDataMovableMulti;

				// Objects are compared by their mapped class name, not by CLR type.
				string pictureClass = ZalvaRo.NGObjectMapped.GetObjectClass(typeof(ZalvaRo.NGPicture));

				int numPictures = 0;
				// Only several pictures
				if (dragData != null)
				{
					foreach (ZalvaRo.NGObjectNamed nGObjectNamed in dragData.MovedObjects)
					{
						if (nGObjectNamed.ObjectClass == pictureClass)
							numPictures++;
					}
					// Only a selection of 3 to 15 pictures is accepted; other object classes in
					// the drag are not counted. A collection scores 100 against 50 for loose
					// pictures, and -1 rejects the drop.
					if ((numPictures >= 3) && (numPictures <= 15))
						return 50;
				}
				else
				{
					// From the picture gallery.
					if (draggedObject.GetDataPresent("NGPictureBouquet"))
						return 100;
				}
			}

			return -1;
		}

	}
}
