/*
 * Registers the HTML paragraph plugin with the host. The factory builds the editor control with
 * its own session and takes its caption, summary and category text from plugin resources. Name,
 * version and image URIs are fixed strings. Drag-over queries are claimed for data in the "NGHTML"
 * format, the format that NGPluginParagraphHTML.GetRelatedData produces.
 */
using System.Windows;
using System.Reflection;
using System.IO;

namespace NGPluginParagraphHTMLNS
{
	public class NGPluginParagraphFactoryHTML : ZalvaRo.NGPluginFactoryParagraph<NGPluginParagraphHTML>
	{
		public override ZalvaRo.NGPluginParagraphEditorControl CreateEditorControl()
		{
			return new EditorControlDefault(this.Session);
		}

		public override string HelpFile
		{
			get
			{
				// The help file sits next to the assembly and shares its name: an assembly named A
				// in folder D gives D\A.chm.
				string directoryName = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
				string name = Assembly.GetExecutingAssembly().GetName().Name;
				return Path.Combine(directoryName, name + ".chm");
			}
		}

		public override string InitialVersion
		{
			get
			{
				return "1.0";
			}
		}
		public override string Caption
		{
			get
			{
				return (string)this.pluginResources["factoryCaption"];
			}
		}

		public override string Author
		{
			get
			{
				return "Example Plugin Vendor";
			}
		}

		public override string Summary
		{
			get
			{
				return (string)this.pluginResources["factorySummary"];
			}
		}

		public override string Name
		{
			get
			{
				// Same string as the PluginName set in the NGPluginParagraphHTML constructor.
				return "NGPluginParagraphHTML";
			}
		}

		public override string CategoryCaption
		{
			get
			{
				return (string)this.pluginResources["factoryCategoryCaption"];
			}
		}
		protected override string ImageRessourceURL
		{
			get
			{
				// Pack URIs point at images compiled into the NGPluginParagraphHTML assembly.
				return "pack://application:,,,/NGPluginParagraphHTML;component/Images/PluginPreview/PluginPreview.png";
			}
		}

		protected override string PreviewRessourceURL
		{
			get
			{
				return "pack://application:,,,/NGPluginParagraphHTML;component/Images/PluginPreview/BigPreview.png";
			}
		}
		public override int HandleDragOver(IDataObject draggedObject)
		{
			// Returns 100 for a drag carrying "NGHTML" data, and -1 otherwise, including for a
			// null object.
			if (draggedObject != null && draggedObject.GetDataPresent("NGHTML"))
			{
				return 100;
			}
			return -1;
		}
		/// <summary>
		/// One resource set per factory, read by the caption, summary and category properties.
		/// </summary>
		private PluginResources pluginResources = new PluginResources();
	}
}
