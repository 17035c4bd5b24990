/*
 * Describes the protected-download paragraph plugin to the host. It supplies the caption, summary
 * and category text from plugin resources, a fixed name, image URLs, author, help file path and
 * initial version. It also builds the editor control and hands it this factory's Session.
 */
using ZalvaRo;
using System.IO;
using System.Reflection;
using System.Windows;

namespace NGPluginParagraphProtectedDownloadNS
{
	public class NGPluginParagraphFactoryProtectedDownload : NGPluginFactoryParagraph<NGPluginParagraphProtectedDownload>
	{
		/// <summary>
		/// Each factory instance keeps its own resource lookup. The getters below cast its entries
		/// to string.
		/// </summary>
		PluginResources pluginResources = new PluginResources();

		public override string Caption
		{
			get
			{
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
				// This is the same string that the paragraph constructor assigns to PluginName.
				return "NGPluginParagraphProtectedDownload";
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
                // A pack URI that points to an image compiled into the
                // NGPluginParagraphProtectedDownload assembly.
                return "pack://application:,,,/NGPluginParagraphProtectedDownload;component/Images/PluginPreview/PluginPreview.png";

            }
        }


        protected override string PreviewRessourceURL
        {
            get
            {
                return "pack://application:,,,/NGPluginParagraphProtectedDownload;component/Images/PluginPreview/BigPreview.png";

            }
        }

		public override string Author
		{
			get
			{
				return "Example Software GmbH";
			}
		}

		public NGPluginParagraphFactoryProtectedDownload()
		{

		}

		public override NGPluginParagraphEditorControl CreateEditorControl()
		{
			// Passes this factory's Session on, because the control stores it when it is
			// constructed.
			return new EditorControlDefault(Session);
		}

		public override string HelpFile
		{
			get
			{
				// The help file is expected next to the executing assembly and takes its name from
				// it. An assembly named X in folder D gives D\X.chm.
				string dir = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
				string filename = Assembly.GetExecutingAssembly().GetName().Name;
				return Path.Combine(dir, filename + ".chm");
			}
		}
		
		public override string InitialVersion
		{
			get
			{
				return "3.0";
			}
		}

	}
}
