using System.IO;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using ZalvaRo;

namespace NGPluginParagraphTimelineNS
{
    /// <summary>
    /// DragData Helper class for managing HTML drag and drop operations within the timeline list.
    /// </summary>
    public class DragDataListItemHTML
    {
        public ListBox                   InvokingControl;
        public System.Collections.Generic.List<ListItemTimeline>        DraggedItems;
        public int                       DragIndex;

        public DragDataListItemHTML(ListBox invokingControl, System.Collections.Generic.List<ListItemTimeline> draggedItems, int dragIndex)
        {
            InvokingControl = invokingControl;
            DraggedItems    = draggedItems;
            DragIndex       = dragIndex;
        }
    }

    /// <summary>
    /// Paragraph factory, that creates the plugin-specific editor control and provides metadata about the plugin.
    /// </summary>
    public class NGPluginParagraphFactoryTimeline : NGPluginFactoryParagraph<NGPluginParagraphTimeline>
    {
        /// <summary>
        /// Gets the caption of the factory.
        /// </summary>
        public override string Caption
        {
            // Caption, Summary and CategoryCaption are looked up by key in the plugin resources,
            // so renaming a key there makes the cast return null rather than fail at compile time.
            get { return (string) (pluginResources["factoryCaption"]); }
        }

        /// <summary>
        /// Gets the author of the factory.
        /// </summary>
        public override string Author
        {
            get { return "Example Software GmbH"; }
        }

        /// <summary>
        /// Gets the summary of the factory.
        /// </summary>
        public override string Summary
        {
            get { return (string) (pluginResources["factorySummary"]); }
        }

        /// <summary>
        /// Gets the name of the factory.
        /// </summary>
        public override string Name
        {
            // The same string is assigned to PluginName in the paragraph constructor; the two have
            // to match for the factory and the stored paragraph to refer to the same plugin.
            get { return "NGPluginParagraphTimeline"; }
        }

        /// <summary>
        /// Gets the category caption of the factory.
        /// </summary>
        public override string CategoryCaption
        {
            get { return (string) (pluginResources["factoryCategoryCaption"]); }
        }

        /// <summary>
        /// Gets a pack:// url to the preview image of the plugin, that is shown in the paragraph selection form.
        /// </summary>
        protected override string ImageRessourceURL
        {
            // Pack URLs resolve against the assembly named NGPluginParagraphTimeline, so renaming
            // the assembly or moving the images breaks both previews.
            get { return "pack://application:,,,/NGPluginParagraphTimeline;component/Images/Preview/PluginPreview.png"; }
        }

        /// <summary>
        /// Gets a pack:// url to the bigger preview image of the plugin, that pops up when the mouse hovers the preview image.
        /// </summary>
        protected override string PreviewRessourceURL
        {
            get { return "pack://application:,,,/NGPluginParagraphTimeline;component/Images/Preview/BigPreview.png"; }
        }

        /// <summary>
        /// Initialised at field declaration, so the resource-backed properties above can be read as
        /// soon as the factory exists.
        /// </summary>
        private PluginResources pluginResources = new PluginResources();

        /// <summary>
        /// Constructor
        /// </summary>
        public NGPluginParagraphFactoryTimeline()
        {
        }

        /// <summary>
        /// When subclassed, creates an instance of the plugin-specific editor user control.
        /// </summary>
        /// <returns></returns>
        public override NGPluginParagraphEditorControl CreateEditorControl()
        {
            // The editor receives the factory's session so it can work inside the host session.
            return new EditorControlDefault(this.Session);
        }

        /// <summary>
        /// Gets a path to the help file of the dia-plugin.
        /// </summary>
        public override string HelpFile
        {
            get
            {
                return HelpFileHelper;
            }
        }

        /// <summary>
        /// Gets a path to the help file of the dia-plugin.
        /// </summary>
        public static string HelpFileHelper
        {
            get
            {
                // The help file is expected next to the plugin assembly and named after it, for
                // example a plugin assembly named NGPluginParagraphTimeline yields
                // NGPluginParagraphTimeline.chm in the same folder.
                var path = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
                var name = Assembly.GetExecutingAssembly().GetName().Name;
                return Path.Combine(path, name + ".chm");
            }
        }

        /// <summary>
        /// Gets the version in which the plugin was first introduced.
        /// </summary>
        public override string InitialVersion
        {
            get
            {
                return "3.0";
            }
        }
    }
}
