using System;
using ZalvaRo;
using ZalvaRo.UI;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.ComponentModel;
using System.Windows.Threading;



namespace NGPluginParagraphSFXFixedPictureNS
{
    /// <summary>
    /// This paragraph is able to display a full picture sticking to the dimensions.
    /// </summary>
    [NGObjectMapped("NGPluginParagraph")]
    public class NGPluginParagraphSFXFixedPicture : NGPluginParagraph
    {
        /// <summary>
        /// The numeric values are not what gets stored, because CaptionPositionVerbose saves the
        /// name, so renaming a member breaks loading of saved paragraphs.
        /// </summary>
        public enum CaptionPositions { TopLeft = 0, TopRight, BottomRight, BottomLeft };

        public CaptionPositions CaptionPosition { get; set; }
        /// <summary>
        /// Gets or sets the verbose description of the caption position.
        /// Used for dynamic XML creation/parsing.
        /// </summary>
        /// <value>The caption position verbose.</value>
        [NGObjectMappedProperty("captionposition", NGProperty.PropertyTypes.TypeString, Domain = NGPluginParagraphSFXFixedPicture.DomainParagraphSFXFixedPicture)]
        public string CaptionPositionVerbose
        {
            get { return NG.EnumToString(this.CaptionPosition); }
            // Any unrecognised or missing name falls back to TopLeft.
            set { this.CaptionPosition = NG.StringToEnum<CaptionPositions>(value, CaptionPositions.TopLeft); }
        }
        [NGObjectMappedProperty("picturecaption", NGProperty.PropertyTypes.TypeText, Domain = NGPluginParagraphSFXFixedPicture.DomainParagraphSFXFixedPicture, Localized = true)]
        public string PictureCaption { get; set; }

        /// <summary>
        /// This property is not mapped itself and is stored only through CaptionColorVerbose.
        /// </summary>
        public Color CaptionColor { get; set; }
        /// <summary>
        /// Gets or sets the verbose description of the caption's color.
        /// Used for dynamic XML creation/parsing.
        /// </summary>
        /// <value>The caption color verbose.</value>
        [NGObjectMappedProperty("captioncolor", NGProperty.PropertyTypes.TypeString, Domain = NGPluginParagraphSFXFixedPicture.DomainParagraphSFXFixedPicture)]
        public string CaptionColorVerbose
        {
            get { return NGColor.ConvertRGBToWebColor(this.CaptionColor); }
            // A web colour that cannot be converted falls back to white, which is also the
            // constructor default.
            set { this.CaptionColor = NGColor.ConvertWebColorToRGB(value, Color.FromRgb(255, 255, 255)); }
        }

        [NGObjectMappedProperty("pictureuid", NGProperty.PropertyTypes.TypeUID, Domain = NGPluginParagraphSFXFixedPicture.DomainParagraphSFXFixedPicture)]
        public string PictureUID { get; set; }

        [NGObjectMappedProperty("link", NGProperty.PropertyTypes.TypeString, Domain = NGPluginParagraphSFXFixedPicture.DomainParagraphSFXFixedPicture)]
        public string Link { get; set; }

        [NGObjectMappedProperty("height", NGProperty.PropertyTypes.TypeInt, Domain = NGPluginParagraphSFXFixedPicture.DomainParagraphSFXFixedPicture)]
        public int Height { get; set; }

        [NGObjectMappedProperty("dropshadow", NGProperty.PropertyTypes.TypeBool, Domain = NGPluginParagraphSFXFixedPicture.DomainParagraphSFXFixedPicture)]
        public bool DropShadow { get; set; }

        [NGObjectMappedProperty("textshadow", NGProperty.PropertyTypes.TypeBool, Domain = NGPluginParagraphSFXFixedPicture.DomainParagraphSFXFixedPicture)]
        public bool TextShadow { get; set; }

        [NGObjectMappedProperty("fadeeffect", NGProperty.PropertyTypes.TypeBool, Domain = NGPluginParagraphSFXFixedPicture.DomainParagraphSFXFixedPicture)]
        public bool FadeEffect { get; set; }

        /// <summary>
        /// The domain refers to the paragraph's branch within the XML schema.
        /// </summary>
        public const string DomainParagraphSFXFixedPicture = "paragraphsfxfixedpicture";

        /// <summary>
        /// These defaults apply to a new paragraph and to properties that are absent when a
        /// paragraph is loaded.
        /// </summary>
        public NGPluginParagraphSFXFixedPicture()
            : base()
        {
            this.PluginName = "NGPluginParagraphSFXFixedPicture";
            this.PictureUID = "";
            this.CaptionPosition = CaptionPositions.TopLeft;
            this.PictureCaption = "";
            this.CaptionColor = Color.FromRgb(255, 255, 255);
            this.Link = "";
            // A height of 100 lies inside the editor slider's 0 to 1000 range.
            this.Height = 100;
            this.DropShadow = true;
            this.TextShadow = true;
            this.FadeEffect = false;
        }

        /// <summary>
        /// Clones this object.
        /// </summary>
        /// <returns></returns>
        public override NGObjectMapped Clone()
        {
            NGPluginParagraphSFXFixedPicture paragraph = new NGPluginParagraphSFXFixedPicture();

            // CloneTo copies the state into a fresh instance, so the clone starts with constructor
            // defaults and then takes this paragraph's values.
            this.CloneTo(paragraph);

            return paragraph;
        }

        /// <summary>
        /// Creates a preview related to the paragraph.
        /// </summary>
        public override FrameworkElement CreatePreview()
        {
            return new Preview();
        }

        /// <summary>
        /// Gets list related paragaraph data.
        /// </summary>
        public override IDataObject GetRelatedData()
        {
            DataObject data = new DataObject();

            // bouquet picture support:
            NGBouquet bouquet = new NGBouquet();
            bouquet.Items.Add(new NGBouquetItem(this.PictureUID, "", "NGPicture"));
            bouquet.ItemSource = NGBouquet.ItemSources.Manual;
            data.SetData("NGPictureBouquet", bouquet);

            // PictureUID may be an empty string, and it is passed on unchanged in that case.
            data.SetData("NGPicture", this.PictureUID);
            return data;
        }

        /// <summary>
        /// Applies a dragged object.
        /// </summary>
        /// <param name="draggedObject">The draggedObject.</param>
        public override void ApplyDraggedData(IDataObject draggedObject)
        {
            // The "as" cast makes a drop without DragDataMovableMulti skip the first branch
            // instead of throwing.
            DragDataMovableMulti dragData = draggedObject.GetData(typeof(DragDataMovableMulti)) as DragDataMovableMulti;
            // is the dragged object a single object?
            if (dragData != null && dragData.MovedObjects.Count == 1)
            {
                // is the dragged object a picture?
                if (dragData.MovedObjects[0].ObjectClass == NGObjectMapped.GetObjectClass(typeof(NGPicture)))
                {
                    this.PictureUID = dragData.MovedObjects[0].ObjectUID;
                }
            }
            // This check runs after the moved-object branch, so an "NGPicture" entry takes
            // precedence when both are present.
            string pictureUID = draggedObject.GetData("NGPicture") as string;
            // PictureUID is left unchanged when neither source supplies a picture.
            if (pictureUID != null)
            {
                this.PictureUID = pictureUID;
            }
        }
    }
}
