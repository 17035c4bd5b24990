/*
 * Registers the audio paragraph type with the host. It supplies caption, summary and category text
 * from plugin resources, a fixed name, version and image URLs, an editor control bound to the
 * factory's session, and a help file path. HandleDragOver screens dragged data with the same two
 * tests that NGPluginParagraphAudio.ApplyDraggedData uses. It returns 100 for data holding a
 * matching download or an NGAudio entry, and -1 otherwise.
 */
using System;
using System.IO;
using System.Reflection;
using System.Windows;
using ZalvaRo;
using ZalvaRo.UI;

namespace NGPluginParagraphAudioNS
{
    public class NGPluginParagraphFactoryAudio : NGPluginFactoryParagraph<NGPluginParagraphAudio>
    {
        /// <summary>
        /// This is a resource instance of the factory's own, apart from the one each paragraph
        /// creates, and supplies the caption, summary and category strings.
        /// </summary>
        private PluginResources pluginResources = new PluginResources();
  
        public NGPluginParagraphFactoryAudio() : base() { }

        public override string Author
        {
            get
            {
                return "Example Plugin Vendor";
            }
        }
        public override NGPluginParagraphEditorControl CreateEditorControl()
        {
            return new EditorControlDefault(this.Session);
        }

        public override string Caption
        {
            get
            {
                return (string)pluginResources["factoryCaption"];
            }
        }

        public override string Summary
        {
            get
            {
                return (string)pluginResources["factorySummary"];
            }
        }
        /// <summary>
        /// Matches the PluginName set in the paragraph's constructor.
        /// </summary>
        public override string Name
        {
            get
            {
                return "NGPluginParagraphAudio";
            }
        }

        public override string CategoryCaption
        {
            get
            {
                return (string)pluginResources["factoryCategoryCaption"];
            }
        }

        protected override string ImageRessourceURL
        {
            get
            {
                return "pack://application:,,,/NGPluginParagraphAudio;component/Images/48x48/PluginPreview.png";
            }
        }

        protected override string PreviewRessourceURL
        {
            get
            {
                return "pack://application:,,,/NGPluginParagraphAudio;component/Images/48x48/BigPreview.png";
            }
        }

        public override string HelpFile
        {
            get
            {
                // Looks for a .chm beside the plugin assembly and named after it: an assembly
                // whose simple name is NGPluginParagraphAudio gives NGPluginParagraphAudio.chm in
                // the same folder.
                return Path.Combine(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location),
                            Assembly.GetExecutingAssembly().GetName().Name + ".chm");
            }
        }

        public override int HandleDragOver(IDataObject draggedObject)
        {
            // A null drag returns -1 without inspection.
            if(draggedObject != null)
            {
                DragDataMovableMulti movable = draggedObject.GetData(typeof(DragDataMovableMulti)) as DragDataMovableMulti;
                string downloadClass = NGObjectMapped.GetObjectClass(typeof(NGDownload));

                if (movable != null)
                {
                    foreach(NGObjectNamed objectNamed in movable.MovedObjects)
                    {
                        if (objectNamed.ObjectClass == downloadClass)
                        {
                            // The first moved download with a .mp3 or .ogg suffix (case-sensitive)
                            // ends the check with 100; other objects are skipped.
                            if (objectNamed.Name.EndsWith(".mp3"))
                            {
                                return 100;
                            }
                            else
                                if (objectNamed.Name.EndsWith(".ogg"))
                                {
                                    return 100;
                                }
                        }
                    }
                }

                // Only the format's presence is checked here, not whether the dictionary holds the
                // mp3 or ogg keys.
                if(draggedObject.GetDataPresent("NGAudio"))
                {
                    return 100;
                }
            }

            return -1;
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
