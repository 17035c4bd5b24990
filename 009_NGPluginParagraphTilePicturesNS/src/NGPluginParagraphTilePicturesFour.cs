/*
 * Picture tile paragraph with four slots, built on the three-tile class by adding a fourth picture
 * UID and link. Its constructor runs after the two-tile and three-tile constructors and adjusts
 * their defaults. ApplyDraggedData fills the slots from a multi-object drag of exactly four
 * objects, or copies slots and styling from a two-tile, three-tile or two-by-two paragraph found
 * in the drag data under its class name. GetRelatedData publishes this paragraph the same way, so
 * other tile paragraphs can take it over. Clone and CreatePreview return types specific to four
 * tiles.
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
    public class NGPluginParagraphTilePicturesFour : NGPluginParagraphTilePicturesThree
    {
        

        /// <summary>
        /// Persisted as a UID in the paragraphtilepictures domain. The constructor starts it as an
        /// empty string.
        /// </summary>
        [NGObjectMappedPropertyAttribute("pictureuidfour",NGProperty.PropertyTypes.TypeUID,Domain="paragraphtilepictures")]
        public string PictureUIDFour
        { get; set; }
        /// <summary>
        /// Has no mapping attribute of its own. It is saved through the string property below,
        /// which stores ToString and rebuilds the link with the NGLink string constructor on load.
        /// </summary>
        public NGLink LinkFour
        { get; set; }
        [NGObjectMappedPropertyAttribute("linkfour", NGProperty.PropertyTypes.TypeString, Domain = "paragraphtilepictures")]
        public string LinkThreeVerboseFour
        {
            // Reads LinkFour directly, which relies on the constructor having assigned a link.
            get { return LinkFour.ToString(); }
            set { LinkFour = new NGLink(value); }
        }

        public NGPluginParagraphTilePicturesFour()
            : base()
        {
            // The base constructors run first and set their own names, so this assignment decides
            // the final plugin name.
            this.PluginName = "NGPluginParagraphTilePicturesFour";
            PictureUIDFour = "";
            LinkFour = new NGLink();
            // Replaces the 3:2 (Ratio3by2) default from the two tile constructor.
            this.TileRatioDesktop = NGPicture.CropSetting.CropRatios.Ratio1by1;
        }
        public override NGObjectMapped Clone()
        {
            // Creating this exact type keeps the copy a four-tile paragraph. The inherited
            // override would create a three-tile one instead.
            NGPluginParagraphTilePicturesFour c = new NGPluginParagraphTilePicturesFour();
            this.CloneTo(c);
            return c;
        }
        public override System.Windows.FrameworkElement CreatePreview()
        {
            return new PreviewFour();
        }
        public override void ApplyDraggedData(IDataObject draggedObject)
        {
            DragDataMovableMulti movedO = draggedObject.GetData(typeof(DragDataMovableMulti)) as DragDataMovableMulti;
            if (movedO != null)
            {
                // Needs exactly four moved objects and takes them in drag order: index 0 goes to
                // slot one, up to index 3 for slot four. Any other count leaves the picture slots
                // untouched.
                if (movedO.MovedObjects.Count == 4)
                {
                    this.PictureUIDOne = movedO.MovedObjects[0].ObjectUID;
                    this.PictureUIDTwo = movedO.MovedObjects[1].ObjectUID;
                    this.PictureUIDThree = movedO.MovedObjects[2].ObjectUID;
                    this.PictureUIDFour = movedO.MovedObjects[3].ObjectUID;
                }
            }

            // The checks run in sequence and each overwrites what came before, so a data object
            // carrying several of these formats ends with the last one that matches. A two-tile
            // source leaves slots three and four as they were, and its desktop ratio replaces the
            // square default.
            if (draggedObject.GetData("NGPluginParagraphTilePicturesTwo") is NGPluginParagraphTilePicturesTwo)
            {
                NGPluginParagraphTilePicturesTwo d = draggedObject.GetData("NGPluginParagraphTilePicturesTwo") as NGPluginParagraphTilePicturesTwo;

                this.PictureUIDOne = d.PictureUIDOne;
                // Each link is copied through Clone rather than by assigning the source's
                // reference.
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
            if (draggedObject.GetData("NGPluginParagraphTilePicturesThree") is NGPluginParagraphTilePicturesThree)
            {
                // Copies slots one to three and all styling. Slot four and its link keep their
                // current values.
                NGPluginParagraphTilePicturesThree e = draggedObject.GetData("NGPluginParagraphTilePicturesThree") as NGPluginParagraphTilePicturesThree;

                this.PictureUIDOne = e.PictureUIDOne;
                this.LinkOne = e.LinkOne.Clone();
                this.PictureUIDTwo = e.PictureUIDTwo;
                this.LinkTwo = e.LinkTwo.Clone();
                this.PictureUIDThree = e.PictureUIDThree;
                this.LinkThree = e.LinkThree.Clone();
                this.TileShadow = e.TileShadow;
                this.TileGutter = e.TileGutter;
                this.TileRoundedCorners = e.TileRoundedCorners;
                this.TileRatioDesktop = e.TileRatioDesktop;
                this.TileRatioMobile = e.TileRatioMobile;
                this.Panorama = e.Panorama;
                this.TileHover = e.TileHover;
                this.UseLightbox = e.UseLightbox;
            }
            if (draggedObject.GetData("NGPluginParagraphTilePicturesTwoByTwo") is NGPluginParagraphTilePicturesTwoByTwo)
            {
                // The two-by-two paragraph derives from this class, so it has a fourth slot and
                // every slot can be copied over.
                NGPluginParagraphTilePicturesTwoByTwo f = draggedObject.GetData("NGPluginParagraphTilePicturesTwoByTwo") as NGPluginParagraphTilePicturesTwoByTwo;

                this.PictureUIDOne = f.PictureUIDOne;
                this.LinkOne = f.LinkOne.Clone();
                this.PictureUIDTwo = f.PictureUIDTwo;
                this.LinkTwo = f.LinkTwo.Clone();
                this.PictureUIDThree = f.PictureUIDThree;
                this.LinkThree = f.LinkThree.Clone();
                this.PictureUIDFour = f.PictureUIDFour;
                this.LinkFour = f.LinkFour.Clone();
                this.TileShadow = f.TileShadow;
                this.TileGutter = f.TileGutter;
                this.TileRoundedCorners = f.TileRoundedCorners;
                this.TileRatioDesktop = f.TileRatioDesktop;
                this.TileRatioMobile = f.TileRatioMobile;
                this.Panorama = f.Panorama;
                this.TileHover = f.TileHover;
                this.UseLightbox = f.UseLightbox;
            }
        }
        public override IDataObject GetRelatedData()
        {
            DataObject d = new DataObject();
            // Uses the class-name format that the two-by-two factory and paragraph test for when
            // this paragraph is dragged onto them.
            d.SetData("NGPluginParagraphTilePicturesFour", this);
            return d;
        }
    }
}
