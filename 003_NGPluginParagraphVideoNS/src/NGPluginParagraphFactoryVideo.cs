/*
 * Registers the video paragraph plugin with the host. It supplies fixed metadata and preview image
 * URIs, plus captions and a summary read from the plugin's resource strings. It creates the editor
 * panel for the current session, finds the help file next to the assembly, and scores drag-over
 * data. The drag test accepts the same download extensions and "NGVideo" data format that
 * NGPluginParagraphVideo.ApplyDraggedData later reads, so a drop the factory accepts can fill in
 * the video sources.
 */
using System;
using System.Windows;

using ZalvaRo;
using ZalvaRo.UI;
using System.Reflection;
using System.IO;

namespace NGPluginParagraphVideoNS
{
    public class NGPluginParagraphFactoryVideo : NGPluginFactoryParagraph<NGPluginParagraphVideo>
    {
        public override string Author
        {
            get { return "Example Media Ltd."; }
        }

        public override string Caption
        {
            // Caption, Summary and CategoryCaption look up their text in pluginResources by key,
            // so the shown text comes from that resource set.
            get { return (string)pluginResources["factoryCaption"];}
        }

        public override string Summary
        {
            get { return (string)pluginResources["factorySummary"]; }
        }

        public override string Name
        {
            get { return "NGPluginParagraphVideo"; }
        }

        public override string CategoryCaption
        {
            get { return (string)pluginResources["factoryCategoryCaption"]; }
        }

        protected override string ImageRessourceURL
        {
            // A WPF pack URI that points to an image compiled into the NGPluginParagraphVideo
            // assembly.
            get { return "pack://application:,,,/NGPluginParagraphVideo;component/Images/48x48/PluginPreview.png"; }
        }

        protected override string PreviewRessourceURL
        {
            get { return "pack://application:,,,/NGPluginParagraphVideo;component/Images/48x48/BigPreview.png"; }
        }

        private PluginResources pluginResources = new PluginResources();

        public NGPluginParagraphFactoryVideo()
        {
        }

        public override NGPluginParagraphEditorControl CreateEditorControl()
        {
            // Each call returns a new panel that shares this factory's Session.
            return new EditorControlDefault(Session);
        }

        public override string HelpFile
        {
            get
            {
                // The help file has the assembly's simple name with a .chm extension and sits in
                // the same folder. For example, an assembly named NGPluginParagraphVideo in folder
                // D gives D\NGPluginParagraphVideo.chm.
                string assemblyPath = System.IO.Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().Location);
                string assemblyName = System.Reflection.Assembly.GetExecutingAssembly().GetName().Name;
                return System.IO.Path.Combine(assemblyPath, assemblyName + ".chm");
            }
        }

        /// <summary>
        /// Returns 100 to accept the drag and -1 to reject it. It accepts a dragged download whose
        /// name ends in .mp4, .ogg, .ogv or .webm, or any data carrying the "NGVideo" format.
        /// </summary>
        public override int HandleDragOver(System.Windows.IDataObject draggedObject)
        {
            if (draggedObject != null)
            {
                DragDataMovableMulti dragDataMovableMulti = draggedObject.GetData(typeof(DragDataMovableMulti)) as DragDataMovableMulti;
                string classNGDownload = NGObjectMapped.GetObjectClass(typeof(NGDownload));
                // Moved objects that are not downloads are skipped. The first matching download
                // ends the search with 100.
                if (dragDataMovableMulti != null) foreach (NGObjectNamed ngObjectNamed in dragDataMovableMulti.MovedObjects) if (ngObjectNamed.ObjectClass == classNGDownload)
                        {
                            // EndsWith is case-sensitive here, so "clip.MP4" does not match and
                            // falls through to the "NGVideo" check.
                            if (ngObjectNamed.Name.EndsWith(".mp4")) return 100;
                            if (ngObjectNamed.Name.EndsWith(".ogg")) return 100;
                            if (ngObjectNamed.Name.EndsWith(".ogv")) return 100;
                            if (ngObjectNamed.Name.EndsWith(".webm")) return 100;
                        }
                // This is the same format that GetRelatedData puts on the clipboard or drag data.
                if (draggedObject.GetDataPresent("NGVideo")) return 100;
            }
            return -1;
        }

        public override string InitialVersion
        { get { return "1.0"; } }

    }
}
