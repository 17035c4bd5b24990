/*
 * Base class of the picture tile paragraphs. It holds two picture slots with links and every tile
 * styling setting that the larger tile types inherit. Properties marked with
 * NGObjectMappedPropertyAttribute in the paragraphtilepictures domain are persisted. Links and the
 * crop ratio enums are stored as strings through the Verbose wrapper properties. ApplyDraggedData
 * accepts a multi-object drag of exactly two objects. GetRelatedData publishes this paragraph
 * under its class name for the larger tile types to take over.
 */
using System;

using ZalvaRo;
using System.Windows;
using ZalvaRo.UI;


namespace NGPluginParagraphTilePicturesNS
{
    [NGObjectMappedAttribute("NGPluginParagraph")]
    public class NGPluginParagraphTilePicturesTwo : NGPluginParagraph
    {
        #region Properties

        /// <summary>
        /// Domain name of the mapped properties. The subclasses write the same value as a literal
        /// in their attributes.
        /// </summary>
        public const string DomainParagraphTilePictures = "paragraphtilepictures";

        /// <summary>
        /// Plain public fields without mapping attributes. They are saved and loaded through
        /// TileRatioDesktopVerbose and TileRatioMobileVerbose.
        /// </summary>
        public NGPicture.CropSetting.CropRatios TileRatioDesktop;
        public NGPicture.CropSetting.CropRatios TileRatioMobile;

        [NGObjectMappedPropertyAttribute("pictureuidone", NGProperty.PropertyTypes.TypeUID, Domain = DomainParagraphTilePictures)]
        public string PictureUIDOne
        { get; set; }
        /// <summary>
        /// Not mapped directly. LinkOneVerboseOne persists it as a string.
        /// </summary>
        public NGLink LinkOne
        { get; set; }
        [NGObjectMappedPropertyAttribute("linkone", NGProperty.PropertyTypes.TypeString, Domain = DomainParagraphTilePictures)]
        public string LinkOneVerboseOne
        {
            // Relies on LinkOne being non-null, which the constructor guarantees by assigning a
            // new NGLink.
            get { return LinkOne.ToString(); }
            set { LinkOne = new NGLink(value); }
        }

        [NGObjectMappedPropertyAttribute("pictureuidtwo", NGProperty.PropertyTypes.TypeUID, Domain = DomainParagraphTilePictures)]
        public string PictureUIDTwo
        { get; set; }
        public NGLink LinkTwo
        { get; set; }
        [NGObjectMappedPropertyAttribute("linktwo", NGProperty.PropertyTypes.TypeString, Domain = DomainParagraphTilePictures)]
        public string LinkTwoVerboseTwo
        {
            get { return LinkTwo.ToString(); }
            set { LinkTwo = new NGLink(value); }
        }

        [NGObjectMappedPropertyAttribute("tileshadow", NGProperty.PropertyTypes.TypeInt, Domain = DomainParagraphTilePictures )]
        public int TileShadow
        { get; set; }
        [NGObjectMappedPropertyAttribute("tilegutter", NGProperty.PropertyTypes.TypeInt, Domain = DomainParagraphTilePictures)]
        public int TileGutter
        { get; set; }
        [NGObjectMappedPropertyAttribute("tileroundedcorners", NGProperty.PropertyTypes.TypeInt, Domain = DomainParagraphTilePictures)]
        public int TileRoundedCorners
        { get; set; }
        [NGObjectMappedPropertyAttribute("uselightbox", NGProperty.PropertyTypes.TypeBool, Domain = DomainParagraphTilePictures)]
        public bool UseLightbox
        { get; set; }
        /// <summary>
        /// Unknown or unparsable stored values fall back to 3:2 (Ratio3by2).
        /// </summary>
        [NGObjectMappedPropertyAttribute("tileratiodesktop", NGProperty.PropertyTypes.TypeString, Domain = DomainParagraphTilePictures)]
        public string TileRatioDesktopVerbose
        {
            // Stored as the enum's text form, which the setter converts back with StringToEnum.
            get { return NG.EnumToString(TileRatioDesktop); }
            set { TileRatioDesktop = NG.StringToEnum<NGPicture.CropSetting.CropRatios>(value, NGPicture.CropSetting.CropRatios.Ratio3by2); }
        }
        [NGObjectMappedPropertyAttribute("tileratiomobile", NGProperty.PropertyTypes.TypeString, Domain = DomainParagraphTilePictures)]
        public string TileRatioMobileVerbose
        {
            get { return NG.EnumToString(TileRatioMobile); }
            // The mobile ratio uses the same 3:2 fallback as the desktop one, so a corrupted
            // stored value silently becomes Ratio3by2.
            set { TileRatioMobile = NG.StringToEnum<NGPicture.CropSetting.CropRatios>(value, NGPicture.CropSetting.CropRatios.Ratio3by2); }
        }
        [NGObjectMappedPropertyAttribute("panorama", NGProperty.PropertyTypes.TypeBool, Domain = DomainParagraphTilePictures)]
        public bool Panorama
        { get; set; }

        [NGObjectMappedPropertyAttribute("tilehover", NGProperty.PropertyTypes.TypeBool, Domain = DomainParagraphTilePictures)]
        public bool TileHover
        { get; set; }
        #endregion
        public NGPluginParagraphTilePicturesTwo()
            : base()
        {
            // Derived constructors run after this one and replace the name with their own.
            this.PluginName = "NGPluginParagraphTilePicturesTwo";

            PictureUIDOne = "";
            LinkOne = new NGLink();
            PictureUIDTwo = "";
            LinkTwo = new NGLink();

            // Defaults for a new paragraph: no shadow, gutter 30, corner rounding 15, hover effect
            // on, lightbox and panorama off.
            TileShadow = 0;
            TileGutter = 30;
            TileRoundedCorners = 15;
            // Both ratios start at 3:2. The three-tile, four-tile and two-by-two constructors
            // replace only the desktop value.
            TileRatioDesktop = NGPicture.CropSetting.CropRatios.Ratio3by2;
            TileRatioMobile = NGPicture.CropSetting.CropRatios.Ratio3by2;
            Panorama = false;
            TileHover = true;
            UseLightbox = false;
        }
        public override NGObjectMapped Clone()
        {
            // Each subclass overrides this method with its own type. Otherwise a clone would come
            // back as a two-tile paragraph.
            NGPluginParagraphTilePicturesTwo c = new NGPluginParagraphTilePicturesTwo();
            this.CloneTo(c);
            return c;
        }
        public override System.Windows.FrameworkElement CreatePreview()
        {
            return new PreviewTwo();
        }
        public override void ApplyDraggedData(IDataObject draggedObject)
        {
            DragDataMovableMulti movedO = draggedObject.GetData(typeof(DragDataMovableMulti)) as DragDataMovableMulti;
            if (movedO != null)
            {
                // Exactly two moved objects are required, taken in drag order into slots one and
                // two. With another count or no multi-object data, nothing changes.
                if (movedO.MovedObjects.Count == 2)
                {
                    this.PictureUIDOne = movedO.MovedObjects[0].ObjectUID;
                    this.PictureUIDTwo = movedO.MovedObjects[1].ObjectUID;
                }
            }
        }
        public override IDataObject GetRelatedData()
        {
            DataObject d = new DataObject();
            // The three-tile, four-tile and two-by-two paragraphs read this format to copy slots
            // one and two and the styling.
            d.SetData("NGPluginParagraphTilePicturesTwo", this);
            return d;
        }
    }
}
