using ZalvaRo;
using ZalvaRo.UI;
using System;
using System.IO;
using System.Reflection;
using System.Windows;

namespace NGPluginParagraphTileAudioNS
{
    // This class is instanciated once by ZALVARO during startup or if a plugin is added.
    // It is part of the additional information that is stored together with a plugin and
    // describes the plugin to the system. Use it to define additional parameters such as
    // caption, author and to export a factory method to let the system ask your plugin what
    // class should be used for instances of the specific plugin. There needs to be at least
    // one factory class per plugin, otherwise ZALVARO will not be aware of the classes.

    public class NGPluginParagraphFactoryTileAudio : NGPluginFactoryParagraph<NGPluginParagraphTileAudio>
    {
        PluginResources pluginResources = new PluginResources();

        public NGPluginParagraphFactoryTileAudio()
        {
        }

        // This property is used as part of the caption of the paragraph in the "add paragraph" menu.

        public override string Caption { get => (string)pluginResources["factoryCaption"]; }

        // This property is also used as part of the caption of the paragraph in the "add paragraph" menu.

        public override string Summary { get => (string)pluginResources["factorySummary"]; }

        // Name of the plugin, must be equal to the paragraph plugin (without "Factory").

        public override string Name => "NGPluginParagraphTileAudio";

        // Used for categorizing plugins paragraphs in the "add paragraph" menu.

        public override string CategoryCaption => (string)pluginResources["factoryCategoryCaption"];

        // This is used to derive an URL (pack://) to a small preview image for your plugin paragraph. If you provide this URL, the system
        // will display the referenced image to the editor. 
        //
        // Make sure to provide an image in GIF, PNG or JPEG format with 100x100 px. The image needs to be marked as content for
        // the plugin in Visual Studio and must be embedded in the assembly. 

        protected override string ImageRessourceURL { get => @"pack://application:,,,/" + Name + @";component/Images/PluginPreview/PluginPreview.png"; }
        protected override string PreviewRessourceURL { get => @"pack://application:,,,/" + Name + @";component/Images/PluginPreview/BigPreview.png"; }

        public override string Author => "Example Plugins GmbH";

        // This method is always called when the system wants to instantiate a custom paragraph editor for a plugin paragraph.
        // Within this method, create a new instance of your custom paragraph editor and return it to the system.
        // If you do not override this method, a basic editor will automatically created for your plugin.
        //
        // This method needs to be present for every plugin that uses a custom editor.

        public override NGPluginParagraphEditorControl CreateEditorControl()
        {
            return new EditorControlDefault(Session);
        }

        // Help file definition

        public override string HelpFile => Path.Combine(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location), Assembly.GetExecutingAssembly().GetName().Name + ".chm");

        public override string InitialVersion => "8.0";

        /// <summary>
        /// Returns the drop priority for a drag over the add-paragraph area: 100 accepts the drop
        /// and -1 declines it. A null data object is always declined.
        /// </summary>
        public override int HandleDragOver(IDataObject draggedObject)
        {
            if (draggedObject != null)
            {
                // Items dragged from the project tree arrive as a DragDataMovableMulti. Any other
                // payload leaves this null, and the NGAudio check below still runs.
                DragDataMovableMulti movedObject = draggedObject.GetData(typeof(DragDataMovableMulti)) as DragDataMovableMulti;
                // Object classes are compared as mapped class strings, so the download class is
                // resolved once before the loop.
                string downloadObjectClass = NGObjectMapped.GetObjectClass(typeof(NGDownload));

                if (movedObject != null)
                {
                    // The first download whose name ends in .mp3 or .ogg accepts the whole drag.
                    // Other items in the same drag never cause a refusal.
                    foreach (NGObjectNamed moveObject in movedObject.MovedObjects)
                        if (moveObject.ObjectClass == downloadObjectClass)
                        {
                            // The suffix test is ordinal on the name as stored, so a name ending
                            // in ".MP3" does not match here.
                            if (moveObject.Name.EndsWith(".mp3")) return 100;
                            if (moveObject.Name.EndsWith(".ogg")) return 100;
                        }
                }

                // This format is what GetRelatedData publishes, so audio data from another
                // paragraph of this kind is accepted even without a dragged file.
                if (draggedObject.GetDataPresent("NGAudio")) return 100;
            }

            return -1;
        }

    }
}
