using System;
using System.IO;
using System.Reflection;
using ZalvaRo;

namespace NGPluginParagraphCalendarViewNS
{
    /// <summary>
    /// PLUGIN-CREATION: Rename the class to NGPluginParagraphFactoryCALENDARVIEW,
    /// where CALENDARVIEW is the name of the control.
    /// </summary>
    
    public class NGPluginParagraphFactoryCalendarView : NGPluginFactoryParagraph<NGPluginParagraphCalendarView>
    {
        /// <summary>
        /// Holds the caption, summary and category strings; the getters below cast them to string,
        /// so those keys must exist in PluginResources.xaml.
        /// </summary>
        private PluginResources pluginResources;

        public NGPluginParagraphFactoryCalendarView() :
            base()
        {
            this.pluginResources = new PluginResources();
        }

        public override NGPluginParagraphEditorControl CreateEditorControl()
        {
            // A new editor is built on each call and gets the factory's session, which it passes
            // on to the calendar selector for loading the linked calendar.
            return new EditorControlDefault(base.Session);
        }
        
        //-- Plugin Factory Informations --

        public override string Caption { get { return (string)pluginResources["factoryCaption"]; } }
        public override string Summary { get { return (string)pluginResources["factorySummary"]; } }
        /// <summary>
        /// Must stay equal to the PluginName set in the paragraph's constructor, because the same
        /// text names this plugin in both places.
        /// </summary>
        public override string Name { get { return "NGPluginParagraphCalendarView"; } }
        public override string CategoryCaption { get { return (string)pluginResources["factoryCategoryCaption"]; } }

        /// <summary>
        /// Pack URIs resolve inside this assembly, so the images must stay compiled as resources at
        /// these paths.
        /// </summary>
        protected override string ImageRessourceURL { get { return "pack://application:,,,/NGPluginParagraphCalendarView;component/Images/PluginPreview/PluginPreview.png"; } }
        protected override string PreviewRessourceURL { get { return "pack://application:,,,/NGPluginParagraphCalendarView;component/Images/PluginPreview/BigPreview.png"; } }
        public override string HelpFile { get { return HelpFileHelper; } }

        public override string Author { get {return "Example Software GmbH"; } }

        // PLUGIN-CREATION BEGIN

        /// <summary>
        /// Don't forget to update this every time the Plugin has changed anything.
        /// </summary>
        public override String InitialVersion
        {
            get
            {
                // Version text reported for this plugin; it changes only when this literal is
                // edited.
                return "2.0";
            }
        }

        // PLUGIN-CREATION END

        /// <summary>
        /// Returns the help file name. This is a static function so that i can be used for forms with own menu bar.
        /// </summary>
        public static string HelpFileHelper
        {
            get 
            {
                // The help file is looked up next to the plugin assembly and named after it, for
                // example NGPluginParagraphCalendarView.chm, so renaming the assembly also renames
                // the help file that is expected.
                string docpath = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
                string assemblyName = Assembly.GetExecutingAssembly().GetName().Name;
                return Path.Combine(docpath, assemblyName+".chm");
            }
        }
    }
}
