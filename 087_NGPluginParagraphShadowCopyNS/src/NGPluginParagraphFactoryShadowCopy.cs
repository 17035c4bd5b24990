/*
 * Describes the shadow-copy paragraph type to the host. It creates the editor control and gives it
 * this factory's Session. It reads the caption, summary and category texts from plugin resources.
 * It also supplies the help file path and the pack URIs of two preview images. Through the generic
 * base parameter it is tied to NGPluginParagraphShadowCopy, and its Name matches the PluginName
 * that the paragraph's constructor sets.
 */
using System.IO;
using System.Reflection;
using System.Windows;

namespace NGPluginParagraphShadowCopyNS
{
    public class NGPluginParagraphFactoryShadowCopy : ZalvaRo.NGPluginFactoryParagraph<NGPluginParagraphShadowCopy>
    {

        /// <summary>
        /// Caption, Summary and CategoryCaption each look up one key in this instance and cast the
        /// result to string.
        /// </summary>
        PluginResources pluginResources = new PluginResources();

        public NGPluginParagraphFactoryShadowCopy()
        {
        }

        public override ZalvaRo.NGPluginParagraphEditorControl CreateEditorControl()
        {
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
        public override string HelpFile
        {
            get
            {
                // The help file is expected beside the loaded assembly and is named after the
                // assembly name, not its file name. For example, an assembly named Foo in folder D
                // gives D\Foo.chm.
                string assemblyFolder = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
                string assemblyName = Assembly.GetExecutingAssembly().GetName().Name;
                return Path.Combine(assemblyFolder, assemblyName + ".chm");
            }
        }
        public override string Name
        {
            get
            {
                // The same string as PluginName in the paragraph constructor.
                return "NGPluginParagraphShadowCopy";
            }
        }
        public override string CategoryCaption
        {
            get
            {
                return (string)pluginResources["factoryCategoryCaption"];
            }
        }
        public override string InitialVersion
        {
            get
            {
                return "6.0";
            }
        }

        protected override string ImageRessourceURL
        {
            get
            {
                // WPF pack URI for a resource compiled into the NGPluginParagraphShadowCopy
                // assembly, so it resolves only if the built assembly has that name; this is the
                // small image.
                return "pack://application:,,,/NGPluginParagraphShadowCopy;component/Images/PluginPreview/PluginPreview.png";
            }
        }

        protected override string PreviewRessourceURL
        {
            get
            {
                // Same resource path scheme as ImageRessourceURL, pointing at the larger preview
                // image.
                return "pack://application:,,,/NGPluginParagraphShadowCopy;component/Images/PluginPreview/BigPreview.png";
            }
        }

        public override string Author
        {
            get
            {
                return "Example Plugin Works Ltd.";
            }
        }
    }
}
