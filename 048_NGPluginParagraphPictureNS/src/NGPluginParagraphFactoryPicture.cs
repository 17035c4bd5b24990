/*
 * Registers the picture paragraph plugin. It takes display texts from the plugin's resource
 * dictionary, creates editor controls bound to this factory and finds the help file next to the
 * plugin assembly. It also rates how well dragged data fits a picture paragraph. Its two public
 * flags hold panel state that its editor controls read and write.
 */
using System.IO;
using System.Reflection;
using System.Windows;
using ZalvaRo;
using ZalvaRo.UI;

namespace NGPluginParagraphPictureNS
{
    public class NGPluginParagraphFactoryPicture : NGPluginFactoryParagraph<NGPluginParagraphPicture>
    {
        /// <summary>
        /// Open or closed state of the caption and click-behaviour panels, kept here so it survives
        /// from one editor control to the next.
        /// </summary>
        public bool CaptionIsOpen = false;
        public bool ClickBehaviourIsOpen = false;

        public override string Caption { get { return (string)PluginResources.Instance["factoryCaption"]; } }
        public override string Author { get { return "Example Software Ltd"; } }
        public override string Summary { get { return (string)PluginResources.Instance["factorySummary"]; } }
        public override string Name { get { return "NGPluginParagraphPicture"; } }
        public override string CategoryCaption { get { return (string)PluginResources.Instance["factoryCategoryCaption"]; } }
        protected override string ImageRessourceURL { get { return "pack://application:,,,/NGPluginParagraphPicture;component/Images/Preview/PluginPreview.png"; } }
        protected override string PreviewRessourceURL { get { return "pack://application:,,,/NGPluginParagraphPicture;component/Images/Preview/BigPreview.png"; } }

        /// <summary>
        /// Each editor gets this factory, which gives it access to the shared panel flags.
        /// </summary>
        public override NGPluginParagraphEditorControl CreateEditorControl()
        {
            return new EditorControlDefault(Session, this);
        }

        /// <summary>
        /// Builds the help path from the assembly's own folder and name; an assembly named P in
        /// folder D yields D\P.chm.
        /// </summary>
        public override string HelpFile
        {
            get
            {
                var binDirectory = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
                var pluginExecutableName = Assembly.GetExecutingAssembly().GetName().Name;
                return Path.Combine(binDirectory, pluginExecutableName + ".chm");
            }
        }

        /// <summary>
        /// Returns 100 to accept a drop and -1 to refuse it. A drop is accepted when exactly one
        /// moved object of picture class is dragged, or when the data carries the "NGPicture"
        /// format. Null data, several moved objects without that format, or any other content are
        /// refused.
        /// </summary>
        public override int HandleDragOver(System.Windows.IDataObject draggedObject)
        {
            if (draggedObject != null)
            {
                var movableObject = draggedObject.GetData(typeof(DragDataMovableMulti)) as DragDataMovableMulti;
                if (movableObject != null && movableObject.MovedObjects.Count == 1)
                {
                    if (movableObject.MovedObjects[0].ObjectClass == NGObjectMapped.GetObjectClass(typeof(NGPicture)))
                        return 100;
                }
                if (draggedObject.GetDataPresent("NGPicture"))
                {
                    return 100;
                }
            }
            return -1;
        }

        public override string InitialVersion { get { return "1.0"; } }


    }

}
