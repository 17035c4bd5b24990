/*
 * Picture tile paragraph with three slots, extending the two-tile class with a third picture UID
 * and link. Its constructor runs after the two-tile constructor, renames the plugin and switches
 * the desktop ratio to square. ApplyDraggedData takes a multi-object drag of exactly three
 * objects, or takes over a two-tile paragraph found under its class name. GetRelatedData publishes
 * this paragraph under its own class name, which the four-tile and two-by-two paragraphs read.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Media.Animation;

using ZalvaRo;
using ZalvaRo.UI;


namespace NGPluginParagraphTilePicturesNS
{
    [NGObjectMappedAttribute("NGPluginParagraph")]
    public class NGPluginParagraphTilePicturesThree : NGPluginParagraphTilePicturesTwo
    {
        

        /// <summary>
        /// Persisted as a UID in the paragraphtilepictures domain and initialised to an empty
        /// string by the constructor.
        /// </summary>
        [NGObjectMappedPropertyAttribute("pictureuidthree",NGProperty.PropertyTypes.TypeUID,Domain="paragraphtilepictures")]
        public string PictureUIDThree
        { get; set; }
        public NGLink LinkThree
        { get; set; }
        /// <summary>
        /// Persists LinkThree as text: the getter stores ToString, and the setter builds a new
        /// NGLink from the stored string.
        /// </summary>
        [NGObjectMappedPropertyAttribute("linkthree", NGProperty.PropertyTypes.TypeString, Domain = "paragraphtilepictures")]
        public string LinkThreeVerboseThree
        {
            get { return LinkThree.ToString(); }
            set { LinkThree = new NGLink(value); }
        }

        public NGPluginParagraphTilePicturesThree()
            : base()
        {
            // Overwrites the name the two-tile constructor set just before.
            this.PluginName = "NGPluginParagraphTilePicturesThree";
            PictureUIDThree = "";
            LinkThree = new NGLink();
            // Runs after the base constructor and replaces its 3:2 (Ratio3by2) default.
            this.TileRatioDesktop = NGPicture.CropSetting.CropRatios.Ratio1by1;
        }
        public override NGObjectMapped Clone()
        {
            // Creating this exact type keeps the clone a three-tile paragraph. CloneTo then fills
            // its properties.
            NGPluginParagraphTilePicturesThree c = new NGPluginParagraphTilePicturesThree();
            this.CloneTo(c);
            return c;
        }
        public override System.Windows.FrameworkElement CreatePreview()
        {
            return new PreviewThree();
        }
        public override void ApplyDraggedData(IDataObject draggedObject)
        {
            DragDataMovableMulti movedO = draggedObject.GetData(typeof(DragDataMovableMulti)) as DragDataMovableMulti;
            if (movedO != null)
            {
                // Exactly three moved objects are required, mapped by position to slots one, two
                // and three. Any other count leaves the slots as they are.
                if (movedO.MovedObjects.Count == 3)
                {
                    this.PictureUIDOne = movedO.MovedObjects[0].ObjectUID;
                    this.PictureUIDTwo = movedO.MovedObjects[1].ObjectUID;
                    this.PictureUIDThree = movedO.MovedObjects[2].ObjectUID;
                }
            }

            // A two-tile source provides slots one and two plus every styling value. Slot three
            // keeps its current UID and link, and the source's desktop ratio replaces the square
            // default.
            if (draggedObject.GetData("NGPluginParagraphTilePicturesTwo") is NGPluginParagraphTilePicturesTwo)
            {
                NGPluginParagraphTilePicturesTwo d = draggedObject.GetData("NGPluginParagraphTilePicturesTwo") as NGPluginParagraphTilePicturesTwo;

                this.PictureUIDOne = d.PictureUIDOne;
                this.LinkOne = d.LinkOne.Clone();
                this.PictureUIDTwo = d.PictureUIDTwo;
                this.LinkTwo = d.LinkTwo.Clone();
                this.TileShadow = d.TileShadow;
                this.TileGutter = d.TileGutter;
                this.TileRoundedCorners = d.TileRoundedCorners;
                this.TileRatioDesktop = d.TileRatioDesktop;
                this.TileRatioMobile = d.TileRatioMobile;
                this.Panorama = d.Panorama;
                this.TileHover = d.TileHover;
                this.UseLightbox = d.UseLightbox;
            }
        }
        public override IDataObject GetRelatedData()
        {
            DataObject d = new DataObject();
            // The four-tile and two-by-two paragraphs look up this format name to copy three slots
            // from this paragraph.
            d.SetData("NGPluginParagraphTilePicturesThree", this);
            return d;
        }
    }
}
