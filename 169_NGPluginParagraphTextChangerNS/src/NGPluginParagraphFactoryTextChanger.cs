/*
 * Describes the text changer paragraph type to the host: caption, summary and category come from
 * plugin resources, while name, author, version and image URIs are fixed strings. It builds the
 * editor control with the factory's session, points help at a .chm file beside the assembly, and
 * accepts drops that carry the "NGHTMLList" format written by the paragraph's GetRelatedData.
 */
using System.IO;
using System.Reflection;
using System.Windows;
using ZalvaRo;

namespace NGPluginParagraphTextChangerNS
{
    public class NGPluginParagraphFactoryTextChanger : NGPluginFactoryParagraph<NGPluginParagraphTextChanger>
    {
        private PluginResources pluginResources = new PluginResources();

        public override string Caption
        {
            get
            {
                return (string)pluginResources["factoryCaption"];
            }
        }

        public override string Author
        {
            get { return "Contoso Software Ltd."; }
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
            // Same string the paragraph constructor assigns to PluginName.
            get { return "NGPluginParagraphTextChanger"; }
        }

        public override string CategoryCaption
        {
            get
            {
                return (string)pluginResources["factoryCategoryCaption"];
            }
        }

        public NGPluginParagraphFactoryTextChanger() : base()
        {

        }
        public override NGPluginParagraphEditorControl CreateEditorControl()
        {
            return new EditorControlDefault(Session);
        }

        protected override string ImageRessourceURL
        {
            get { return @"pack://application:,,,/NGPluginParagraphTextChanger;component/Images/Preview/PluginPreview.png"; }
        }

        protected override string PreviewRessourceURL
        {
            get { return @"pack://application:,,,/NGPluginParagraphTextChanger;component/Images/Preview/BigPreview.png"; }
        }

        public override string HelpFile
        {
            get { return HelpFileHelper; }
        }

        public static string HelpFileHelper
        {
            get
            {
                string resHelpFile = null;
                // The path is built from the running assembly's folder and name, so an assembly
                // named Foo loaded from folder D yields D\Foo.chm.
                resHelpFile = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
                resHelpFile = Path.Combine(resHelpFile, Assembly.GetExecutingAssembly().GetName().Name + ".chm");
                return resHelpFile;

            }
        }

        public override string InitialVersion
        {
            get { return "2.0"; }
        }

        public override int HandleDragOver(IDataObject draggedObject)
        {
            // Returns 100 for a data object offering "NGHTMLList" and -1 for null or any other
            // data.
            if (draggedObject != null)
            {
                if (draggedObject.GetDataPresent("NGHTMLList") == true)
                    return 100;
            }
            return -1;
        }


    }

}
