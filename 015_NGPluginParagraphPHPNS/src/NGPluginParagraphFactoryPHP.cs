/*
 * Describes the PHP paragraph plugin to the host. Caption, summary and category come from plugin
 * resources, and the images come from pack URIs inside the NGPluginParagraphPHP assembly.
 * CreateEditorControl builds an EditorControlDefault bound to the current Session.
 */
using ZalvaRo.UI;
using System.Windows;
using System.Windows.Shapes;
using System.Windows.Controls;
using System.IO;
using System.Reflection;

namespace NGPluginParagraphPHPNS
{
    public class NGPluginParagraphFactoryPHP : ZalvaRo.NGPluginFactoryParagraph<NGPluginParagraphPHP>
    {
        PluginResources pluginResources = new PluginResources();

        public override string Caption
        {
            get { return (string)pluginResources["factoryCaption"]; }
        }

        public override string Summary
        {
            get { return (string)pluginResources["factorySummary"]; }
        }

        public override string Author
        {
            get { return "Example Software"; }
        }

        public override string Name
        {
            // Same string that the NGPluginParagraphPHP constructor assigns to PluginName.
            get { return "NGPluginParagraphPHP"; }
        }

        public override string CategoryCaption
        {
            get { return (string)pluginResources["factoryCategoryCaption"]; }
        }

        protected override string ImageRessourceURL
        {
            get { return "pack://application:,,,/NGPluginParagraphPHP;component/Images/PluginPreview/PluginPreview.png"; }
        }

        protected override string PreviewRessourceURL
        {
            get { return "pack://application:,,,/NGPluginParagraphPHP;component/Images/PluginPreview/BigPreview.png"; }
        }

        public override ZalvaRo.NGPluginParagraphEditorControl CreateEditorControl()
        {
            return new EditorControlDefault(Session);
        }

        public override string HelpFile => HelpFileHelper;

        /// <summary>
        /// Static, so WindowCache can reach the help file without a factory instance.
        /// </summary>
        public static string HelpFileHelper
        {
            get
            {
                // Places a .chm named after the assembly beside it; for
                // plugins\NGPluginParagraphPHP.dll the result is plugins\NGPluginParagraphPHP.chm.
                string directory = System.IO.Path.GetDirectoryName(
                                    Assembly.GetExecutingAssembly().Location);
                string assemblyName = Assembly.GetExecutingAssembly().GetName().Name;
                return System.IO.Path.Combine(directory, assemblyName + ".chm");
            }
        }

        public override string InitialVersion => "1.0";
    }
}
