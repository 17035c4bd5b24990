/*
 * Registers the tile video paragraph with the host. It creates the editor panel, supplies
 * localized captions from the plugin resources, and points to the help file and preview images. In
 * HandleDragOver it decides whether a drag can become this paragraph. A score of 100 accepts a
 * download object whose name ends in a supported video extension, or any data offered under the
 * "NGVideo" format. Anything else scores -1.
 */
using System;
using System.IO;
using System.Reflection;
using System.Windows;

using ZalvaRo;
using ZalvaRo.UI;

namespace NGPluginParagraphTileVideoNS
{
    public class NGPluginParagraphFactoryTileVideo : NGPluginFactoryParagraph<NGPluginParagraphTileVideo>
    {
        /// <summary>
        /// Supplies the localized caption, summary and category caption by key.
        /// </summary>
        private PluginResources pluginResources = new PluginResources();

        public NGPluginParagraphFactoryTileVideo() : base()
        { 
        }

        public override NGPluginParagraphEditorControl CreateEditorControl()
        {
            return new EditorControlDefault(Session);            // Einfach hier die Instanz des gewünschten Editor-Controls zurückgeben.
        }

        public override String Caption
        {
            get { return (String)pluginResources["factoryCaption"]; }
        }

        public override String Summary
        {
            get { return (String)pluginResources["factorySummary"]; }
        }

        public override String Name
        {
            // Matches the PluginName assigned in the paragraph's constructor.
            get { return "NGPluginParagraphTileVideo"; }
        }

        public override String CategoryCaption
        {
            get { return (String)pluginResources["factoryCategoryCaption"]; }
        }

        public override String HelpFile
        {
            get
            {
                // The help file sits beside the plugin assembly and takes its name from it. For
                // example, an assembly named NGPluginParagraphTileVideo resolves to
                // NGPluginParagraphTileVideo.chm in the same folder.
                string path = System.IO.Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().Location);
                string name = System.Reflection.Assembly.GetExecutingAssembly().GetName().Name;
                return System.IO.Path.Combine(path, name + ".chm");
            }

        }

        protected override string ImageRessourceURL
        {
            get
            {
                return "pack://application:,,,/NGPluginParagraphTileVideo;component/Images/PluginPreview/PluginPreview.png";
            }
        }

        protected override string PreviewRessourceURL
        {
            get
            {
                return "pack://application:,,,/NGPluginParagraphTileVideo;component/Images/PluginPreview/BigPreview.png";
            }
        }

        public override string Author
        {
            get { return "Example Software Ltd."; }
        }

        public override string InitialVersion
        {
            get { return "8.0"; }
        }

        /// <summary>
        /// Returns at the first acceptable item. Objects of other classes, or with other
        /// extensions, are skipped, and the "NGVideo" format is checked only after all moved
        /// objects.
        /// </summary>
        public override int HandleDragOver(IDataObject draggedObject)
        {
            if (draggedObject != null)
            {
                // The "as" cast gives null when the drag carries no multi-object payload, so the
                // loop is skipped.
                DragDataMovableMulti dragDataMovableMulti = draggedObject.GetData(typeof(DragDataMovableMulti)) as DragDataMovableMulti;
                string downloadClass = NGObjectMapped.GetObjectClass(typeof(NGDownload));

                if (dragDataMovableMulti != null)
                {
                    foreach (NGObjectNamed downloadNamed in dragDataMovableMulti.MovedObjects)
                    {
                        if (downloadNamed.ObjectClass == downloadClass)
                        {
                            // EndsWith is case-sensitive here, so a name ending ".MP4" does not
                            // match and the drag is not accepted on that item.
                            if (downloadNamed.Name.EndsWith(".mp4"))
                            {
                                return 100;
                            }
                            else if (downloadNamed.Name.EndsWith(".ogg"))
                            {
                                return 100;
                            }
                            else if (downloadNamed.Name.EndsWith(".ogv"))
                            {
                                return 100;
                            }
                            else if (downloadNamed.Name.EndsWith(".webm"))
                            {
                                return 100;
                            }
                        }
                    }
                }

                // Video from Widget
                if (draggedObject.GetDataPresent("NGVideo"))
                {
                    // Only the presence of the format is checked here. ApplyDraggedData reads the
                    // dictionary itself.
                    return 100;
                }

            }
            // Reached for a null drag, or when nothing above matched.
            return -1;
        }
    }
}
