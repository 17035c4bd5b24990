using System.IO;
using System.Windows;
using ZalvaRo;
using ZalvaRo.UI;
using System.Reflection;

namespace NGPluginParagraphSFXFixedPictureNS
{
	/// <summary>
	/// Specifies the factory interface for accessing NGPluginParagraphSFXFixedPicture.
	/// </summary>
	public class NGPluginParagraphFactorySFXFixedPicture : NGPluginFactoryParagraph<NGPluginParagraphSFXFixedPicture>
	{
		/// <summary>
		/// Holds the localized strings read by Caption, CategoryCaption and Summary through their
		/// resource keys.
		/// </summary>
		PluginResources pluginResources=new PluginResources();

		/// <summary>
		/// Gets the plugin name.
		/// </summary>
		/// <value>The name of the plugin.</value>
		public override string Name { get { return "NGPluginParagraphSFXFixedPicture"; } }
		/// <summary>
		/// Get's the plugin's caption to be displayed in the title bar of the plugin item.
		/// </summary>
		public override string Caption { get { return (string)this.pluginResources["factoryCaption"]; } }
		/// <summary>
		/// Get's the plugin's category caption related to the caption of the plugin item.
		/// </summary>
		public override string CategoryCaption { get { return (string)this.pluginResources["factoryCategoryCaption"]; } }
		/// <summary>
		/// Gets the plugins summary as displayed in the plugin library.
		/// </summary>
		public override string Summary { get { return (string)this.pluginResources["factorySummary"]; } }		
		/// <summary>
		/// A relative path to an image to be displayed as plugin item (overridden).
		/// </summary>
		protected override string ImageRessourceURL { get { return "pack://application:,,,/NGPluginParagraphSFXFixedPicture;component/Images/PluginPreview/PluginPreview.png"; } }
		/// <summary>
		/// A relative path to an image to be displayed as preview item (overridden).
		/// </summary>
		protected override string PreviewRessourceURL { get { return "pack://application:,,,/NGPluginParagraphSFXFixedPicture;component/Images/PluginPreview/BigPreview.png"; } }	

		/// <summary>
		/// Gets the plugin statt version as string-based release version.
		/// </summary>
		public override string InitialVersion { get { return "8.0"; } }

		/// <summary>
		/// Gets the plugin author.
		/// </summary>
		/// <value>The author.</value>
		public override string Author { get { return "Sample Plugins GmbH & Co. KG"; } }


		/// <summary>
		/// Gets the full qualified path of the CHM help file.
		/// </summary>
		public override string HelpFile
		{
			get
			{
				// The help file is looked up next to this assembly, so it must be deployed in the
				// same folder as the plugin DLL.
				string path=Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
				string name=Assembly.GetExecutingAssembly().GetName().Name;				
				// The file name follows the assembly name, so renaming the assembly also requires
				// renaming the help file.
				return System.IO.Path.Combine(path,name +".chm");
			}
		}

		/// <summary>
		/// Creates an editor control to configure the paragraphs specifics.
		/// <seealso cref="ZalvaRo.NGPluginParagraphEditorControl"/>
		/// </summary>
		public override NGPluginParagraphEditorControl CreateEditorControl()
		{
            return new EditorControlDefault(Session);
		}

        /// <summary>
        /// Returns 100 when the drop holds a picture, either as a single moved picture object or as
        /// an "NGPicture" data entry, and -1 when it holds anything else or is null.
        /// </summary>
        public override int HandleDragOver(IDataObject draggedObject)
        {
            if (draggedObject != null)
            {
                // The "as" cast yields null when the drop carries no DragDataMovableMulti, and
                // that case falls through to the "NGPicture" check.
                DragDataMovableMulti dragData = draggedObject.GetData(typeof(DragDataMovableMulti)) as DragDataMovableMulti;
                // is the dragged object a single object?
                if (dragData != null && dragData.MovedObjects.Count == 1)
                {
                    // is the dragged object a picture?
                    if (dragData.MovedObjects[0].ObjectClass == NGObjectMapped.GetObjectClass(typeof(NGPicture)))
                    {
                        return 100;
                    }
                }

                // The same "NGPicture" format is written by GetRelatedData and read by
                // ApplyDraggedData, so all three places must use the same key.
                if (draggedObject.GetDataPresent("NGPicture"))
                {
                    return 100;
                }
            }

            return -1;
        } 
	}
}
