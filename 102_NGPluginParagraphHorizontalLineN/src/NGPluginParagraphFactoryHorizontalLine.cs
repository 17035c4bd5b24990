/*
 * Supplies the horizontal line paragraph plugin to the host: it creates the editor control bound
 * to the factory's session, reads its caption, summary and category texts from PluginResources,
 * and points to pack URIs for the small and big preview images. The help file path is computed
 * from where the running assembly sits.
 */
using System.IO;
using System.Reflection;
using ZalvaRo;

namespace NGPluginParagraphHorizontalLineNS
{
    public class NGPluginParagraphFactoryHorizontalLine : NGPluginFactoryParagraph<NGPluginParagraphHorizontalLine>
    {
        /// <summary>
        /// Resource lookup shared by Caption, Summary and CategoryCaption; each result is cast to
        /// string, so a non-string entry would throw.
        /// </summary>
        private PluginResources pluginResources = new PluginResources();

		/// <summary>
		/// Creates an instance of the Plugin Factory
		/// </summary>
        public NGPluginParagraphFactoryHorizontalLine()
        {
        }

		/// <summary>
		/// Creates an instance of the user control which is used to render and edit the Plugin.
		/// </summary>
		/// <returns>The paragraph editor control.</returns>
        override public NGPluginParagraphEditorControl CreateEditorControl()
        {
            // The editor gets the factory's current Session, so Session should be set before this
            // is called.
            return new EditorControlDefault(Session);
        }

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
                // Same text as the PluginName set in the paragraph's constructor.
                return "NGPluginParagraphHorizontalLine";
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
                return "pack://application:,,,/NGPluginParagraphHorizontalLine;component/Images/PluginPreview/PluginPreview.png";
            }
        }

        protected override string PreviewRessourceURL
        {
            get
            {
                return "pack://application:,,,/NGPluginParagraphHorizontalLine;component/Images/PluginPreview/BigPreview.png";
            }
        }

        public override string Author
        {
            get
            {
                return "Example Publisher";
            }
        }

		public override string HelpFile
		{
			get
			{
				// The help file is expected beside the assembly and named after it, e.g.
				// folder\AssemblyName.chm; the path is returned without checking that the file
				// exists.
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
	}
}
