/*
 * Describes the audio-charts paragraph plugin to the host. Caption, summary and category text are
 * read from PluginResources by key, while the name and author are fixed strings. It also supplies
 * pack URIs for the preview images, builds the editor with the factory's session, and puts the
 * help file next to the plugin assembly. HandleDragOver accepts a drag only when at least one
 * dragged download is an ".mp3", the same check that ApplyDraggedData uses.
 */
using System;
using System.IO;
using System.Reflection;
using System.Windows;
using ZalvaRo;
using ZalvaRo.UI;

namespace NGPluginParagraphAudioChartsNS
{
    public class NGPluginParagraphFactoryAudioCharts : NGPluginFactoryParagraph<NGPluginParagraphAudioCharts>
    {
        public override string Caption
        {
            get
            {
                // pluginResources is a field initializer, so it is set before any constructor body
                // runs and before any property read.
                return (string)pluginResources["factoryCaption"];
            }
        }

        public override string Author
        {
            get
            {
                return "Example Plugin Makers";
            }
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
            get
            {
                return "NGPluginParagraphAudioCharts";
            }
        }

        public override string CategoryCaption
        {
            get
            {
                return (string)pluginResources["factoryCategoryCaption"];
            }
        }

        /// <summary>
        /// Both image URIs point to resources under Images/Preview in the
        /// NGPluginParagraphAudioCharts assembly.
        /// </summary>
        protected override string ImageRessourceURL
        {
            get { return "pack://application:,,,/NGPluginParagraphAudioCharts;component/Images/Preview/PluginPreview.png"; }
        }

        protected override string PreviewRessourceURL
        {
            get { return "pack://application:,,,/NGPluginParagraphAudioCharts;component/Images/Preview/BigPreview.png"; }
        }

        public NGPluginParagraphFactoryAudioCharts()
            : base()
        {
        }

        /// <summary>
        /// A lookup by key; the properties above cast each value to string.
        /// </summary>
        PluginResources pluginResources = new PluginResources();

        public override NGPluginParagraphEditorControl CreateEditorControl()
        {
            // The factory's Session is passed on so the editor's style controller is built from
            // the same session.
            return new EditorControlDefault(this.Session);
        }

        public override string HelpFile
        {
            get
            {
                return HelpFileHelper;
            }
        }

        /// <summary>
        /// Uses the folder and the assembly name of the running assembly; for example, an assembly
        /// named Foo in folder D gives D\Foo.chm.
        /// </summary>
        public static string HelpFileHelper
        {
            get
            {
                string pluginPath = System.IO.Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().Location);
                string pluginName = System.Reflection.Assembly.GetExecutingAssembly().GetName().Name;
                return System.IO.Path.Combine(pluginPath, pluginName + ".chm");
            }
        }

        //Drag over in element
        public override int HandleDragOver(IDataObject draggedObject)
        {
            // Returns 100 as soon as one dragged item is an ".mp3" download and -1 otherwise. The
            // filter is the same as in ApplyDraggedData, so a drop accepted here adds at least one
            // item.
            if (draggedObject != null)
            {
                if (draggedObject.GetData(typeof(DragDataMovableMulti)) is DragDataMovableMulti dragDataMovableMulti)
                {
                    var downloadClass = NGObjectMapped.GetObjectClass(typeof(NGDownload));

                    foreach (var movedObject in dragDataMovableMulti.MovedObjects)
                    {
                        if (movedObject.ObjectClass == downloadClass && movedObject.Name.EndsWith(".mp3", StringComparison.InvariantCultureIgnoreCase))
                            return 100;
                    }
                }
            }
            return -1;
        }

        public override string InitialVersion => "2.0";
    }
}
