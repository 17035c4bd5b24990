/*
 * Describes the calendar paragraph plugin to the host. Caption, summary and category are looked up
 * in its PluginResources, while the name, image URIs, language file path, help file location and
 * initial version are fixed. CreateEditorControl builds the editor for the current session.
 */
using ZalvaRo;

namespace NGPluginParagraphCalendarNS
{
    public class NGPluginParagraphFactoryCalendar : NGPluginFactoryParagraph<NGPluginParagraphCalendar>
    {
        /// <summary>
        /// A private instance, separate from the PluginResources.Instance that CalendarEvent reads.
        /// </summary>
        private PluginResources pluginResources = new PluginResources();

        public override string Caption
        {
            get { return (string)this.pluginResources["factoryCaption"]; }
        }

        public override string Summary
        {
            get { return (string)this.pluginResources["factorySummary"]; }
        }

        public override string Name
        {
            get { return "NGPluginParagraphCalendar"; }
        }

        public override string CategoryCaption
        {
            get { return (string)this.pluginResources["factoryCategoryCaption"]; }
        }


        // ImageRessourceURL
        protected override string ImageRessourceURL
        {
            get
            {
                // Pack URIs point into the plugin assembly's own resources, so the preview images
                // must be built into that assembly at these paths.
                return @"pack://application:,,,/NGPluginParagraphCalendar;component/Images/PluginPreview/PluginPreview.png";
            }
        }

        protected override string PreviewRessourceURL
        {
            get
            {
                return @"pack://application:,,,/NGPluginParagraphCalendar;component/Images/PluginPreview/BigPreview.png";
            }
        }

        // LanguageResourceDictionaryURL
        protected override string LanguageResourceDictionaryURL
        {
            get
            {
                return @"classes/plugins/ngpluginparagraph/ngpluginparagraphcalendar/language/langcalendar.xml";
            }
        }

        public override string Author
        {
            get { return "RALTAVIK GmbH & Co. KG"; }
        }
        public override string HelpFile
        {
            get { return HelpFileHelper; }
        }

        /// <summary>
        /// Builds the help path next to the running assembly: an assembly named Foo loaded from
        /// folder D yields D\Foo.chm.
        /// </summary>
        public static string HelpFileHelper
        {
            get
            {
                string path = System.IO.Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().Location);
                string assemblyName = System.Reflection.Assembly.GetExecutingAssembly().GetName().Name;
                return System.IO.Path.Combine(path, assemblyName + ".chm");
            }
        }

        public override string InitialVersion
        {
            get { return "2.0"; }
        }

        /// <summary>
        /// Each call returns a new EditorControlDefault bound to the factory's Session.
        /// </summary>
        public override NGPluginParagraphEditorControl CreateEditorControl()
        {
            return new EditorControlDefault(this.Session);
        }


    }
}
