/*
 * Registers the side-caption paragraph with the host. It supplies the display strings from the
 * plugin's resource dictionary, the fixed name used in configuration, and the preview image URLs.
 * It creates the editor control with the factory's session, locates the help file, and tells the
 * host which dragged data this paragraph type accepts.
 */
using System.Windows;
using System.Windows.Controls;
using ZalvaRo;

namespace NGPluginParagraphTextWithSideCaptionNS
{
	public class NGPluginParagraphFactoryTextWithSideCaption : NGPluginFactoryParagraph<NGPluginParagraphTextWithSideCaption>
	{
		/// <summary>
		/// Each factory instance loads its own copy of the resource dictionary; the display
		/// properties look up strings in it by key.
		/// </summary>
		PluginResources pluginResources = new PluginResources();

		public override string Caption
		{
			get { return (string)pluginResources["factoryCaption"];}
		}
		
		public override string Summary
		{
			get { return (string)pluginResources["factorySummary"]; }
		}

		public override string Name
		{
			get { return "NGPluginParagraphTextWithSideCaption"; } // Name is, how the plugin is referenced in the config files; so this name MUST NOT be changed;
		}

		public override string CategoryCaption
		{
			get { return (string)pluginResources["factoryCategoryCaption"]; }
		}

		protected override string ImageRessourceURL
		{
			get { return "pack://application:,,,/NGPluginParagraphTextWithSideCaption;component/Images/PluginPreview/PluginPreview.png"; }
		}
		
		protected override string PreviewRessourceURL
		{
			get { return "pack://application:,,,/NGPluginParagraphTextWithSideCaption;component/Images/PluginPreview/BigPreview.png"; }
		}

		public NGPluginParagraphFactoryTextWithSideCaption() : base()
		{
		}
		
		public override string Author
		{
			get { return "Example Plugin Vendor"; }
		}

		public override NGPluginParagraphEditorControl CreateEditorControl()
		{
			// Passes the factory's session so the editor can later hand it to the
			// advanced-settings dialog.
			return new EditorControlDefault(Session);
		}

		//For help files
		public override string HelpFile
		{
			get { return HelpFileHelper; }
		}
		/// <summary>
		/// Builds the help path from the executing assembly's folder and its assembly name plus
		/// ".chm"; the settings dialog's help command uses the same path.
		/// </summary>
		public static string HelpFileHelper
		{
			get
			{
				string pluginDir = System.IO.Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().Location);
				string pluginName = System.Reflection.Assembly.GetExecutingAssembly().GetName().Name;
				return System.IO.Path.Combine(pluginDir, pluginName + ".chm");
			}
		}
		public override string InitialVersion
		{
			get { return "8.0"; }
		}
		
		/// <summary>
		/// Returns 100 when the dragged object carries data under "NGHTMLText", the format
		/// GetRelatedData writes, and -1 for null or any other data.
		/// </summary>
		public override int HandleDragOver(IDataObject draggedObject)
		{
			if (draggedObject != null)
				if (draggedObject.GetDataPresent("NGHTMLText"))
					return 100;
			return -1;
		}
	}
}
