/*
 * Describes the fact box plugin to the host: captions come from PluginResources, image pack URIs
 * point into this assembly, and CreateEditorControl builds an EditorControlDefault for the
 * factory's session. Name must match the PluginName set by the paragraph's constructor.
 */
using System.IO;
using System.Reflection;
using ZalvaRo;

namespace NGPluginParagraphFactBoxNS
{
    public class NGPluginParagraphFactoryFactBox : NGPluginFactoryParagraph<NGPluginParagraphFactBox>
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

        public override string Name
        {
            // should be consistent with Plugin Name!
            get { return "NGPluginParagraphFactBox"; }
        }

        public override string CategoryCaption
        {
            get { return (string)pluginResources["factoryCategoryCaption"]; }
        }

        protected override string ImageRessourceURL
        {
            get { return "pack://application:,,,/NGPluginParagraphFactBox;component/Images/PluginPreview/PluginPreview.png"; }
        }

        protected override string PreviewRessourceURL
        {
            get { return "pack://application:,,,/NGPluginParagraphFactBox;component/Images/PluginPreview/BigPreview.png"; }
        }

        public override string Author
        {
            get { return @"Example Plugin Works"; }
        }

        public override NGPluginParagraphEditorControl CreateEditorControl()
        {
            return new EditorControlDefault(Session);
        }

        /// <summary>
        /// Looks for a .chm beside the assembly, named after the assembly name rather than its file
        /// name, so assembly Foo loaded from folder D gives D\Foo.chm.
        /// </summary>
        public override string HelpFile
        {
            get
            {
                string path = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
                string fileName = Assembly.GetExecutingAssembly().GetName().Name;
                return Path.Combine(path, fileName + ".chm");
            }
        }

        public override string InitialVersion
        {
            get { return "6.0"; }
        }

        /// <summary>
        /// Claims the drop with 100 when NGHTMLText data is present, the format ApplyDraggedData
        /// reads, and returns -1 otherwise, including for a null object.
        /// </summary>
        public override int HandleDragOver(System.Windows.IDataObject draggedObject)
        {
            if (draggedObject != null && draggedObject.GetDataPresent("NGHTMLText"))
                return 100; // primary drop target
            else return -1;
        }
    }
}
