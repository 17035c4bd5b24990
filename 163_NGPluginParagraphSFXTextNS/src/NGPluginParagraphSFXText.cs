using ZalvaRo;
using System;
using System.Linq;
using System.Windows;
using System.Windows.Media;
using ZalvaRo.UI;
using System.Windows.Controls;
using System.ComponentModel;

namespace NGPluginParagraphSFXTextNS
{
    /// <summary>
    /// Mapped under the generic paragraph class; PluginName set in the constructor tells the
    /// instances apart.
    /// </summary>
    [NGObjectMapped("NGPluginParagraph")]
    public class NGPluginParagraphSFXText : NGPluginParagraph
    {
        /// <summary>
        /// specifies the Domain Text for NGPluginParagraphSFXText
        /// </summary>
        public const string DomainParagraphSFXText = "paragraphsfxtext";

        /// <summary>
        /// Constructor for plugin instance
        /// </summary>
        public NGPluginParagraphSFXText()
        {
            // Must match the factory's Name so stored paragraphs are tied back to this plugin.
            PluginName = "NGPluginParagraphSFXText";
            Text = "";
            PictureUID = "";
            // Default sits inside the editor slider range of 10 to 400.
            FontSize = 200;
            BackgroundColor = Colors.Black;
            ForegroundColor = Colors.White;
        }

        /// <summary>
        /// Holds the text displayed in the paragraph
        /// </summary>
        [NGObjectMappedProperty("text", NGProperty.PropertyTypes.TypeText, Domain = DomainParagraphSFXText, Localized = true)]
        public string Text
        {
            get;
            set;
        }

        [NGObjectMappedProperty("pictureuid", NGProperty.PropertyTypes.TypeUID, Domain = DomainParagraphSFXText)]
        public string PictureUID
        {
            get;
            set;
        }


        [NGObjectMappedProperty("fontsize", NGProperty.PropertyTypes.TypeInt, Domain = DomainParagraphSFXText)]
        public int FontSize
        {
            get;
            set;
        }

        /// <summary>
        /// Not mapped itself; it is stored through BackgroundColorVerbose as a web colour string.
        /// </summary>
        public Color BackgroundColor
        {
            get;
            set;
        }

        [NGObjectMappedProperty("backgroundcolor", NGProperty.PropertyTypes.TypeString, Domain = DomainParagraphSFXText)]
        public string BackgroundColorVerbose
        {
            get
            {
                return NGColor.ConvertRGBToWebColor(BackgroundColor);
            }
            set
            {
                // Unreadable stored values fall back to black, matching the constructor default.
                BackgroundColor = NGColor.ConvertWebColorToRGB(value, Color.FromRgb(0, 0, 0));
            }
        }

        public Color ForegroundColor
        {
            get;
            set;
        }

        [NGObjectMappedProperty("foregroundcolor", NGProperty.PropertyTypes.TypeString, Domain = DomainParagraphSFXText)]
        public string ForegroundColorVerbose
        {
            get
            {
                return NGColor.ConvertRGBToWebColor(ForegroundColor);
            }
            set
            {
                // Unreadable stored values fall back to white, matching the constructor default.
                ForegroundColor = NGColor.ConvertWebColorToRGB(value, Color.FromRgb(255, 255, 255));
            }
        }



        /// <summary>
        /// Clone function required to copy plugin object. This class will return a copy of itself.
        /// </summary>
        /// <returns>copy of itself</returns>
        public override NGObjectMapped Clone()
        {
            NGPluginParagraphSFXText newInstance = new NGPluginParagraphSFXText();
            // The base copies the mapped properties, so a new mapped property is cloned without
            // extra code here.
            base.CloneTo(newInstance);
            return newInstance;
        }

        /// <summary>
        /// Required to create the Preview when dragged from the library.
        /// </summary>
        public override FrameworkElement CreatePreview()
        {
            return new Preview();
        }

        /// <summary>   
        /// Returns related Data, for example the picture specified as UID in the PictureUID property.
        /// This is used when copy/paste this specific Paragraph.
        /// </summary>
        /// <returns>Object containing data</returns>
        public override IDataObject GetRelatedData()
        {
            DataObject returnObj = new DataObject();

            NGBouquet emptyBouquet = new NGBouquet();
            // The bouquet holds a single entry with this paragraph's picture UID, even when
            // PictureUID is empty.
            emptyBouquet.Items.Add(new NGBouquetItem(this.PictureUID, "", "NGPicture"));
            emptyBouquet.ItemSource = NGBouquet.ItemSources.Manual;

            returnObj.SetData("NGPictureBouquet", emptyBouquet);
            // The same UID is also set as "NGPicture", the format HandleDragOver and
            // ApplyDraggedData read, so a pasted copy keeps its picture.
            returnObj.SetData("NGPicture", this.PictureUID);

            return returnObj;
        }

        /// <summary>
        /// Accept a NGPicture dragged on the element.
        /// </summary>
        /// <param name="draggedObject">The Object provided be WPF</param>
        public override void ApplyDraggedData(IDataObject draggedObject)
        {
            DragDataMovableMulti dragData = draggedObject.GetData(typeof(DragDataMovableMulti)) as DragDataMovableMulti;

            if ((dragData != null) && (dragData.MovedObjects.Count == 1) && (dragData.MovedObjects[0].ObjectClass == NGObjectMapped.GetObjectClass(typeof(NGPicture))))
            {
                NGObject ngObject = dragData.MovedObjects[0];
                this.PictureUID = ngObject.ObjectUID;
            }

            // Checked after the moved-object case, so if both formats are present this UID wins.
            string uid = draggedObject.GetData("NGPicture") as string;
            if (uid != null)
            {
                this.PictureUID = uid;
            }
        }
    }
}
