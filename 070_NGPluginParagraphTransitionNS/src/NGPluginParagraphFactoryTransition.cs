using ZalvaRo;
using System.Windows;

namespace NGPluginParagraphTransitionNS {
    // Factory - Zentrales Element des Plugins, das von ZalvaRoConnector erkannt wird 
    // Factory - Erstellt Editorcontrol, gibt Informationen zum Plugin (Icon, Name, Author) und wird im Editor angezeigt
    public class NGPluginParagraphFactoryTransition : NGPluginFactoryParagraph<NGPluginParagraphTransition> {

        /// <summary>
        /// Resource table for the localized caption, summary and category strings shown by the
        /// host.
        /// </summary>
        PluginResources pluginResources = new PluginResources();

        public NGPluginParagraphFactoryTransition() : base() {
        }

        /// <summary>
        /// Each call creates a new editor tied to the current session, so editors are never shared
        /// between calls.
        /// </summary>
        public override NGPluginParagraphEditorControl CreateEditorControl() {
            return new EditorControlDefault(Session);
        }

        // Bezeichnung des Plugins - sollte möglichst knapp und sprechend sein
        public override string Caption {
            get {
                return ((string)pluginResources["factoryCaption"]);
            }
        }

        // Beschreibung des Plugins im Plugin-Explorer des Editors
        public override string Summary {
            get {
                return ((string)pluginResources["factorySummary"]);
            }
        }

        // Name des Plugins
        public override string Name {
            get {
                // Keep this identical to the PluginName set in the paragraph constructor; both
                // spell the same plugin name.
                return ("NGPluginParagraphTransition");
            }
        }

        // Name der Kategorie, unter der das Plugin im Editor und Programm-Menü sortiert wird
        public override string CategoryCaption {
            get {
                return ((string)pluginResources["factoryCategoryCaption"]);
            }
        }

        // Icon aus Plugin-Ressource, wird in Factory-Beschreibung angezeigt
        protected override string ImageRessourceURL {
            get {
                // The pack URI points into the assembly named NGPluginParagraphTransition, so
                // renaming that assembly makes the icon and preview unresolvable.
                return ("pack://application:,,,/NGPluginParagraphTransition;component/Images/PluginPreview/PluginPreview.png");
            }
        }

        // großes Preview aus Plugin-Ressource, wird in Factory-Anleitung angezeigt
        protected override string PreviewRessourceURL {
            get {
                return ("pack://application:,,,/NGPluginParagraphTransition;component/Images/PluginPreview/BigPreview.png");
            }
        }

        // Autor-Information
        public override string Author {
            get {
                return ("Example Plugin Vendor");
            }
        }

        // Pfad zur chm-Datei im Plugin-Verzeichnis (gleicher Name wie das Plugin, nur die Endung ist anders)
        public override string HelpFile {
            get {
                // The help file sits next to the plugin assembly and shares its name, e.g. an
                // assembly named X in folder D gives D\X.chm.
                string dir = System.IO.Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().Location);
                string pluginFilename = System.Reflection.Assembly.GetExecutingAssembly().GetName().Name;
                string pluginHelpfile = System.IO.Path.Combine(dir, pluginFilename + ".chm");
                return (pluginHelpfile);
            }
        }


        public override string InitialVersion {
            get {
                return ("8.0");
            }
        }


    }

}
