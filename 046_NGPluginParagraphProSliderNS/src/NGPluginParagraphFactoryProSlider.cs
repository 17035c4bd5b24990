/*
 * Registers the slider paragraph type with the host. It gives the caption, summary and category
 * from plugin resources, fixed preview images and a help-file path. It creates an
 * EditorControlDefault bound to itself, and that editor stores the drag-source visibility back
 * here. HandleDragOver decides whether a drag may create a slider: either a multi-object move
 * holding 5 to 15 pictures, or a picture bouquet produced by another slider's GetRelatedData.
 */
using System.IO;
using System.Reflection;
using System.Windows;

using ZalvaRo;
using ZalvaRo.UI;


namespace NGPluginParagraphProSliderNS
{
    public class NGPluginParagraphFactoryProSlider : NGPluginFactoryParagraph<NGPluginParagraphProSlider>
    {
        //Private Attributes
        private PluginResources pluginResources = new PluginResources();


        //Public Attributes
        public override string Caption
        {
            get { 
				// Looked up on each access and cast to string.
				return (string)pluginResources[@"factoryCaption"];
            }
        }
        public override string Summary
        {
            get
            {
                return (string)pluginResources[@"factorySummary"];
            }
        }
        public override string Name
        {
            get { return "NGPluginParagraphProSlider"; }
        }
        public override string CategoryCaption
        {
            get
            {
                return (string)pluginResources[@"factoryCategoryCaption"];
            }
        }
        protected override string ImageRessourceURL
        {
            get { return @"pack://application:,,,/NGPluginParagraphProSlider;component/Images/PluginPreview/PluginPreview.png"; }
        }
        protected override string PreviewRessourceURL
        {
            get { return @"pack://application:,,,/NGPluginParagraphProSlider;component/Images/PluginPreview/BigPreview.png"; }
        }
        public override string Author
        {
            get { return "RALTAVIK GmbH & Co. KG"; }
        }

        /// <summary>
        /// Shared by every editor this factory creates; read and written by EditorControlDefault.
        /// </summary>
        internal bool ShowDragSource = true;



		public NGPluginParagraphFactoryProSlider()
		{

        }

        public override NGPluginParagraphEditorControl CreateEditorControl()
		{
            // Passes itself so the editor can read and store ShowDragSource.
            return new EditorControlDefault(Session, this);
		}

		public override string HelpFile
		{
			get
			{
				// The help file sits beside the plugin assembly and takes its name, so an assembly
				// named ProSlider.dll maps to ProSlider.chm in the same folder.
				string exedir = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
				string assemblyName = Assembly.GetExecutingAssembly().GetName().Name;
				return Path.Combine(exedir, assemblyName + ".chm");
			}
		}

		/// <summary>
		/// Gets the version of the first public release of this plugin.
		/// </summary>
		public override string InitialVersion
		{
			get
			{
				return "5.0";
			}
		}

        /// <summary>
        /// Returns 100 to accept the drag and -1 to reject it, including when draggedObject is
        /// null.
        /// </summary>
        public override int HandleDragOver(IDataObject draggedObject)
        {
            if (draggedObject != null)
            {
                var movedObjects = draggedObject.GetData(typeof (ZalvaRo.UI.DragDataMovableMulti)) as
                    ZalvaRo.UI.DragDataMovableMulti;
                var pictureObjectClass = NGObjectMapped.GetObjectClass(typeof(ZalvaRo.NGPicture));
                int cPictures = 0;

                if (movedObjects != null)
                {
                    // Counts only picture objects, so other moved objects neither help nor block
                    // acceptance.
                    foreach (var movedObject in movedObjects.MovedObjects)
                    {
                        if (movedObject.ObjectClass == pictureObjectClass)
                        {
                            cPictures++;
                        }
                    }

                    // Inclusive range: 4 pictures gives -1, 5 or 15 give 100, and 16 gives -1.
                    if (cPictures >= 5 && cPictures <= 15)
                    {
                        return 100;
                    }
                }
                else
                {
                    // This branch is reached only when there is no multi-object move payload.
                    if (draggedObject.GetDataPresent("NGPictureBouquet"))
                    {
                        return 100;
                    }
                }
            }

            return -1;
        }
    }
}
