/*
 * Registers the sitemap paragraph plugin. It takes its caption, summary and category caption from
 * plugin resources, and gives a fixed name, preview image URIs, a help file path and an initial
 * version. It also builds the editor control for the current session. HandleDragOver accepts the
 * same drag data that NGPluginParagraphSitemap.ApplyDraggedData uses: a DragDataMovable whose
 * moved object is an NGTopic. A drop accepted here therefore sets the paragraph's parent UID.
 */
using ZalvaRo;
using ZalvaRo.UI;
using System.IO;
using System.Reflection;
using System.Windows;

namespace NGPluginParagraphSitemapNS
{
    public class NGPluginParagraphFactorySitemap : NGPluginFactoryParagraph<NGPluginParagraphSitemap>
    {
        private PluginResources pluginResources = new PluginResources();

        public override string Caption
        {
            // The cast throws if the stored resource entry is not a string.
            get { return (string)pluginResources["factoryCaption"]; }
        }

        public override string Author
        {
            get { return "Sample Plugins Company"; }
        }

        public override string Summary
        {
            get { return (string)pluginResources["factorySummary"]; }
        }

        public override string Name
        {
            // This is the same string that the paragraph constructor assigns to PluginName.
            get { return "NGPluginParagraphSitemap"; }
        }

        public override string CategoryCaption
        {
            get { return (string)pluginResources["factoryCategoryCaption"]; }
        }

        protected override string ImageRessourceURL
        {
            get { return "pack://application:,,,/NGPluginParagraphSitemap;component/Images/PluginPreview/PluginPreview.png"; }
        }

        protected override string PreviewRessourceURL
        {
            get { return "pack://application:,,,/NGPluginParagraphSitemap;component/Images/PluginPreview/BigPreview.png"; }
        }

        public override NGPluginParagraphEditorControl CreateEditorControl()
        {
            return new EditorControlDefault(Session);
        }

        /// <summary>
        /// Returns 100 only for a DragDataMovable that carries an NGTopic. It returns -1 for null
        /// data, for other data formats and for any other moved object.
        /// </summary>
        public override int HandleDragOver(IDataObject draggedObject)
        {
            if (draggedObject != null)
            {
                DragDataMovable dataMovable = draggedObject.GetData(typeof(DragDataMovable)) as DragDataMovable;
                if (dataMovable != null && dataMovable.MovedObject is NGTopic)
                {
                    return 100;
                }
            }
            return -1;
        }

        public override string HelpFile
        {
            get
            {
                // The help file sits beside the plugin assembly and is named after it. For
                // example, an assembly named NGPluginParagraphSitemap gives its directory joined
                // with NGPluginParagraphSitemap.chm.
                string directory = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
                string filename = Assembly.GetExecutingAssembly().GetName().Name;
                return Path.Combine(directory, filename + ".chm"); 
            }
        }
        public override string InitialVersion
        {
            get
            {
                return "1.0";
            }
        }
    }
}
