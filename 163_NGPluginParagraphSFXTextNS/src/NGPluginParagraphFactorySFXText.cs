/*
 * Factory that presents the SFX text paragraph to the host. It supplies the caption, summary and
 * category from plugin resources, and fixed values for the name, version and author. It also
 * builds the help file path and pack URIs for the library images, and creates an editor bound to
 * the factory's Session. HandleDragOver accepts the same two drag formats that
 * NGPluginParagraphSFXText.ApplyDraggedData later reads to set PictureUID.
 */
using ZalvaRo;
using System.Windows;
using ZalvaRo.UI;
using System.Windows.Controls;
using System.IO;
using System.ComponentModel;
using System.Runtime.ConstrainedExecution;

namespace NGPluginParagraphSFXTextNS
{
    public class NGPluginParagraphFactorySFXText : NGPluginFactoryParagraph<NGPluginParagraphSFXText>
    {
        
        /// <summary>
        /// Resource helper for Plugin
        /// </summary>
        private PluginResources pluginResources = new PluginResources();

        /// <summary>
        /// Constructor for Factory Class of Plugin
        /// </summary>
        public NGPluginParagraphFactorySFXText()
        {
           
        }

        /// <summary>
        /// Creates an instance of the Default Editor control for plugin.
        /// </summary>
        /// <returns>EditorControlDefault</returns>
        public override NGPluginParagraphEditorControl CreateEditorControl()
        {
            // Each call builds a new editor sharing the factory's Session.
            return new EditorControlDefault(Session);
        }

        ///<inheritdoc cref="ZalvaRo.NGPluginFactoryParagraph.Caption"/>
        public override string Caption
        {
            get
            {
                // The text is looked up by key in PluginResources and cast to string, so a
                // resource of another type makes the cast throw.
                return (string)pluginResources["factoryCaption"];
            }
        }

        ///<inheritdoc cref="ZalvaRo.NGPluginFactoryParagraph.Summary"/>
        public override string Summary
        {
            get
            {
                return (string)pluginResources["factorySummary"];
            }
        }

        ///<inheritdoc cref="ZalvaRo.NGPluginFactoryParagraph.Name"/>
        public override string Name
        {
            get
            {
                // This must match the PluginName set in the NGPluginParagraphSFXText constructor,
                // since both identify the same plugin.
                return "NGPluginParagraphSFXText";
            }
        }

        ///<inheritdoc cref="ZalvaRo.NGPluginFactoryParagraph.CategoryCaption"/>
        public override string CategoryCaption
        {
            get
            {
                return (string)pluginResources["factoryCategoryCaption"];
            }
        }

        /// <summary>
        /// Returns the path to Plugin help file
        /// </summary>
        public override string HelpFile
        {
            get
            {
                // The help file sits beside the plugin assembly and takes its name. An assembly
                // Foo loaded from C:\Plugins gives C:\Plugins\Foo.chm.
                string executionPath = System.IO.Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().Location);
                string assemblyName = System.Reflection.Assembly.GetExecutingAssembly().GetName().Name;
                return System.IO.Path.Combine(executionPath, assemblyName + ".chm");
            }
        }

        /// <inheritdoc cref="ZalvaRo.NGPluginFactoryParagraph.InitialVersion"/>
        public override string InitialVersion
        {
            get
            {
                return "5.0";
            }
        }

        /// <inheritdoc cref="ZalvaRo.NGPluginFactoryParagraph.HandleDragOver"/>
        public override int HandleDragOver(IDataObject draggedObject)
        {
            // A null dragged object skips both checks and returns -1.
            if (draggedObject != null)
            {
                // The 'as' cast gives null when no DragDataMovableMulti is present.
                DragDataMovableMulti dragData = draggedObject.GetData(typeof(DragDataMovableMulti)) as DragDataMovableMulti;
                
                // Only a drag of exactly one object whose class is NGPicture matches. Several
                // pictures, or any other object, fall through to the next check.
                if ((dragData != null) && (dragData.MovedObjects.Count == 1) && (dragData.MovedObjects[0].ObjectClass == NGObjectMapped.GetObjectClass(typeof(NGPicture))))
                {
                    return 100;
                }

                // This second format is the raw "NGPicture" entry that GetRelatedData sets on a
                // copied paragraph, so pasted paragraph data is also accepted.
                if (draggedObject.GetDataPresent("NGPicture"))
                {
                    return 100;
                }
            }
            // Returned when neither format is found.
            return -1;
        }


        /// <summary>
        /// The image of the plugin, drawn in the element Library window.
        /// </summary>
        protected override string ImageRessourceURL
        {
            get
            {
                // Pack URIs resolve against the NGPluginParagraphSFXText assembly, so renaming the
                // assembly or moving the image breaks this lookup.
                return "pack://application:,,,/NGPluginParagraphSFXText;component/Images/PluginPreview/PluginPreview.png";
            }
        }

        /// <summary>
        /// The Preview of the plugin, drawn while dragged.
        /// </summary>
        protected override string PreviewRessourceURL
        {
            get
            {
                // This is the larger image shown while dragging, resolved the same way as the
                // library image.
                return "pack://application:,,,/NGPluginParagraphSFXText;component/Images/PluginPreview/BigPreview.png";
            }
        }

        ///<inheritdoc cref="ZalvaRo.NGPluginFactoryParagraph.Author"/>
        public override string Author
        {
            get
            {
                return "Example Plugin Works";
            }
        }
    }
}
