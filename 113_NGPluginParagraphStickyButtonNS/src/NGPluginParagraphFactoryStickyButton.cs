/*
 * Supplies the host with everything needed to offer the sticky-button paragraph plugin: display
 * texts read from the plugin's resources, its fixed name, author and initial version, a help file
 * path, pack URIs for two preview images, and a default editor control bound to the current
 * session.
 */
namespace NGPluginParagraphStickyButtonNS
{
    using ZalvaRo;
    using System.Reflection;
    using System.IO;

    public class NGPluginParagraphFactoryStickyButton : NGPluginFactoryParagraph<NGPluginParagraphStickyButton>
    {
        /// <summary>
        /// Resource lookup for the caption, summary and category texts; each value is cast to
        /// string, so a non-string entry would throw InvalidCastException.
        /// </summary>
        private PluginResources pluginResources = new PluginResources();

        public NGPluginParagraphFactoryStickyButton()
            : base()
        {
        }

        public override NGPluginParagraphEditorControl CreateEditorControl()
        {
            return new EditorControlDefault(Session);
        }

        public override string Caption { get => (string)pluginResources["factoryCaption"]; }

        public override string Summary { get => (string)pluginResources["factorySummary"]; }

        /// <summary>
        /// The same literal is assigned to PluginName in the paragraph constructor.
        /// </summary>
        public override string Name { get => "NGPluginParagraphStickyButton"; }

        /// <summary>
        /// Builds the path from the running assembly's folder and simple name; an assembly named
        /// NGPluginParagraphStickyButton in folder D yields D\NGPluginParagraphStickyButton.chm.
        /// </summary>
        public override string HelpFile { get => Path.Combine(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location), Assembly.GetExecutingAssembly().GetName().Name + ".chm"); }

        public override string InitialVersion { get => "3.0"; }

        public override string CategoryCaption => (string)pluginResources["factoryCategoryCaption"];

        protected override string ImageRessourceURL => "pack://application:,,,/NGPluginParagraphStickyButton;component/Images/PluginPreview/PluginPreview.png";

        protected override string PreviewRessourceURL => "pack://application:,,,/NGPluginParagraphStickyButton;component/Images/PluginPreview/BigPreview.png";

        public override string Author => "Example Publisher";
    }
}
