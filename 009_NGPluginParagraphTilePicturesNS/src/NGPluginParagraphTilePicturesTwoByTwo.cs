/*
 * Picture tile paragraph in a two-by-two grid. It inherits the four slots and all styling from the
 * four-tile class, and its constructor runs last in a chain of four, so its defaults win. It
 * differs from the four-tile class in its plugin name, its 16:9 desktop ratio, its preview and
 * clone types, and in taking a four-tile paragraph rather than a two-by-two one as a drag source.
 * GetRelatedData publishes it under its own class name, which the four-tile paragraph reads.
 */
using System.ComponentModel;
using System.Windows;
using System.Windows.Media.Animation;

using ZalvaRo;
using ZalvaRo.UI;


namespace NGPluginParagraphTilePicturesNS
{
    [NGObjectMappedAttribute("NGPluginParagraph")]
    public class NGPluginParagraphTilePicturesTwoByTwo : NGPluginParagraphTilePicturesFour
    {
        public NGPluginParagraphTilePicturesTwoByTwo()
            : base()
        {
            // Set last in the constructor chain, so this name replaces the ones set by the
            // two-tile, three-tile and four-tile constructors.
            this.PluginName = "NGPluginParagraphTilePicturesTwoByTwo";
            // Overrides the square (Ratio1by1) default set by the base constructors, because this constructor
            // runs last.
            this.TileRatioDesktop = NGPicture.CropSetting.CropRatios.Ratio16by9;
        }
        public override NGObjectMapped Clone()
        {
            // Without this override the inherited Clone would create a four-tile paragraph and
            // lose the two-by-two type.
            NGPluginParagraphTilePicturesTwoByTwo c = new NGPluginParagraphTilePicturesTwoByTwo();
            this.CloneTo(c);
            return c;
        }
        public override System.Windows.FrameworkElement CreatePreview()
        {
            return new PreviewTwoByTwo();
        }
        public override void ApplyDraggedData(IDataObject draggedObject)
        {
            DragDataMovableMulti movedO = draggedObject.GetData(typeof(DragDataMovableMulti)) as DragDataMovableMulti;
            if (movedO != null)
            {
                // Exactly four moved objects fill the four slots in drag order: index 0 to slot
                // one through index 3 to slot four. Other counts are ignored.
                if (movedO.MovedObjects.Count == 4)
                {
                    this.PictureUIDOne = movedO.MovedObjects[0].ObjectUID;
                    this.PictureUIDTwo = movedO.MovedObjects[1].ObjectUID;
                    this.PictureUIDThree = movedO.MovedObjects[2].ObjectUID;
                    this.PictureUIDFour = movedO.MovedObjects[3].ObjectUID;
                }
            }
            
            // The checks run one after another, each overwriting earlier values. A two-tile source
            // copies only slots one and two and leaves the others untouched, and its ratio
            // replaces the 16:9 default.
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
            if (draggedObject.GetData("NGPluginParagraphTilePicturesThree") is NGPluginParagraphTilePicturesThree)
            {
                // Copies three slots and the styling. Slot four keeps its current value.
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
            // A four-tile paragraph has the same fields as this class, so all four slots, their
            // links and the styling carry over. Only the layout type changes.
            if (draggedObject.GetData("NGPluginParagraphTilePicturesFour") is NGPluginParagraphTilePicturesFour)
            {
                NGPluginParagraphTilePicturesFour f = draggedObject.GetData("NGPluginParagraphTilePicturesFour") as NGPluginParagraphTilePicturesFour;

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
            // The four-tile paragraph reads this format to take over a two-by-two grid.
            d.SetData("NGPluginParagraphTilePicturesTwoByTwo", this);
            return d;
        }
    }
}
