using System.Windows;

namespace NGPluginParagraphBlogHeadNS
{
    /// <summary>
    /// Factory that registers the blog-head paragraph with the editor; captions come from
    /// PluginResources so they follow the loaded resource dictionary.
    /// </summary>
    public class NGPluginParagraphFactoryBlogHead : ZalvaRo.NGPluginFactoryParagraph<NGPluginParagraphBlogHead>
    {
        public override string Caption
        {
            get { return (string)PluginResources.Instance["factoryCaption"]; }
        }

        public override string Summary
        {
            get { return (string)PluginResources.Instance["factorySummary"]; }
        }

        public override string Name
        {
            // This name must match the PluginName set in the paragraph constructor, or saved
            // paragraphs and the factory no longer pair up.
            get { return "NGPluginParagraphBlogHead"; }
        }

        public override string CategoryCaption
        {
            get { return (string)PluginResources.Instance["factoryCategoryCaption"]; }
        }

        protected override string ImageRessourceURL
        {
            get { return @"pack://application:,,,/NGPluginParagraphBlogHead;component/Images/PluginPreview/PluginPreview.png"; }
        }

        protected override string PreviewRessourceURL
        {
            get { return @"pack://application:,,,/NGPluginParagraphBlogHead;component/Images/PluginPreview/BigPreview.png"; }
        }

        public override string Author
        {
            get { return "Sample Vendor Ltd"; }
        }

        public NGPluginParagraphFactoryBlogHead()
        {
        }

        public override ZalvaRo.NGPluginParagraphEditorControl CreateEditorControl()
        {
            return new EditorControlDefault(this.Session);
        }

        protected override string LanguageResourceDictionaryURL
        {
            get { return @"classes/plugins/ngpluginparagraph/ngpluginparagraphbloghead/language/langbloghead.xml"; }
        }

        /// <summary>
        /// The path to the help chm file.
        /// </summary>
        public override string HelpFile
        {
            get
            {
                // The help file is expected next to the plugin assembly and named after it, e.g.
                // NGPluginParagraphBlogHead.chm.
                string dir = System.IO.Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().Location);
                string name = System.Reflection.Assembly.GetExecutingAssembly().GetName().Name;
                return System.IO.Path.Combine(dir, name + ".chm");
            }
        }

        public override string InitialVersion
        {
            get
            {
                return "3.0";
            }
        }

        /// <summary>
        /// calculates a priority with which our paragraph should handle the drag operation.
        /// </summary>
        /// <param name="draggedObject">the dragged object. Its GetData method can be used for type checks</param>
        /// <returns>A value up to 100 with which the paragraph votes for the operation; -1 means the paragraph
        /// doesn't want to handle the operation at all.</returns>
        public override int HandleDragOver(IDataObject draggedObject)
        {
            // std type for internal passing of a movable set of objects within NG
            if (draggedObject != null)
            {
                // An in-editor drag of exactly one picture object wins with 100; several objects
                // or other classes fall through to the next check.
                var dragData = draggedObject.GetData(typeof(ZalvaRo.UI.DragDataMovableMulti)) as ZalvaRo.UI.DragDataMovableMulti;
                if (dragData != null && dragData.MovedObjects.Count == 1 && dragData.MovedObjects[0].ObjectClass == ZalvaRo.NGObjectMapped.GetObjectClass(typeof(ZalvaRo.NGPicture)))
                    return 100;
                // in this sample we are only interested in single pictures. Of course, you can suggest that your image
                // handler is better suitet (e.g. for handling of rotated images or the like.)
                if (draggedObject.GetDataPresent("NGPicture"))
                    return 100;
            }
            // Any other payload, including a null data object, declines the drop so another
            // handler can take it.
            return -1;
        }
    }
}
