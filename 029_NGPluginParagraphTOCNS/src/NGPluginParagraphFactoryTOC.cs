/*
 * Describes the table-of-contents paragraph plugin to the host. Caption, summary and category text
 * are looked up by key in one PluginResources instance. The plugin name is a fixed string. Preview
 * images come from pack URIs inside the NGPluginParagraphTOC assembly. CreateEditorControl passes
 * the factory's Session to each new EditorControlDefault. HelpFile builds a .chm path next to the
 * running assembly.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Shapes;
using ZalvaRo;
using System.IO;
using System.Reflection;

namespace NGPluginParagraphTOCNS
{
    public class NGPluginParagraphFactoryTOC : NGPluginFactoryParagraph<NGPluginParagraphTOC>
    {
        /// <summary>
        /// Shared by Caption, Summary and CategoryCaption, which each cast the entry for their key
        /// to string.
        /// </summary>
        private PluginResources pluginResources = new PluginResources();

        /// <summary>
        /// Zugriff auf den Anzeigenamen
        /// </summary>
        public override string Caption { get { return (string)pluginResources["factoryCaption"]; } }

        /// <summary>
        /// Zugriff auf die Zusammenfassung
        /// </summary>
        public override string Summary { get { return (string)pluginResources["factorySummary"]; } }

        /// <summary>
        /// Zugriff auf den Plugin namen
        /// </summary>
        public override string Name { get { return "NGPluginParagraphTOC"; } }

        /// <summary>
        /// Zugriff auf die Anzeigetext der Kategorie
        /// </summary>
        public override string CategoryCaption { get { return (string)pluginResources["factoryCategoryCaption"]; } }

        protected override String ImageRessourceURL
        {
            // Pack URI that points at a resource compiled into the NGPluginParagraphTOC assembly,
            // not at a file on disk.
            get { return @"pack://application:,,,/NGPluginParagraphTOC;component/Images/PluginPreview/PluginPreview.png"; }
        }

        protected override String PreviewRessourceURL
        {
            get { return @"pack://application:,,,/NGPluginParagraphTOC;component/Images/PluginPreview/BigPreview.png"; }
        }

        public override string Author
        {
            get { return "Example Plugin Vendor"; }
        }

        public NGPluginParagraphFactoryTOC()
        {
        }

        public override NGPluginParagraphEditorControl CreateEditorControl()
        {
            // Each call creates a new editor, which builds its style controller from this Session.
            return new EditorControlDefault(Session);
        }

        public override string HelpFile
        {
            get
            {
                // Uses the folder of the loaded plugin assembly, so the help file must sit beside
                // that DLL.
                string path = System.IO.Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
                string plugin = Assembly.GetExecutingAssembly().GetName().Name;
                // For example, an assembly named A loaded from folder D gives D\A.chm.
                return System.IO.Path.Combine(path, plugin + ".chm");
            }
        }

        public override string InitialVersion { get { return "3.0"; } }
    }
}
