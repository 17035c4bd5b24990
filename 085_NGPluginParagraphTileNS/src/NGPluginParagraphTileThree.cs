/*
 * Extends the one-tile paragraph with a second and third tile. Each tile has a picture UID,
 * localized caption, summary and button text, a layout and a link, all persisted through mapped
 * string properties in the paragraphtile domain. The constructor fills every slot with empty
 * strings, Text layouts and new links. It also seeds PreviewData, a comma-separated list of the
 * three layout names that the preview control is bound to. ApplyDraggedData fills the tiles from
 * three dragged pictures, or copies slot content and styling from a dragged one- or two-tile
 * paragraph.
 */
using ZalvaRo;
using System;
using System.Windows;
using System.Windows.Controls;
using ZalvaRo.UI;

namespace NGPluginParagraphTileNS
{
    /// <summary>
    /// Mapped under the generic NGPluginParagraph class name, the same argument
    /// NGPluginParagraphTileTwo uses. The variant name is set separately in PluginName by the
    /// constructor.
    /// </summary>
    [NGObjectMapped("NGPluginParagraph")]
    public class NGPluginParagraphTileThree : NGPluginParagraphTileOne
    {
        #region Properties

        #region NGPluginParagraph properties

        /// <summary>
        /// Slot-two keys match those in NGPluginParagraphTileTwo, so the stored names for tile two
        /// are the same in both classes.
        /// </summary>
        [NGObjectMappedProperty("pictureuidtwo", ZalvaRo.NGProperty.PropertyTypes.TypeString, Domain = "paragraphtile")]
        public string PictureUIDTwo { get; set; }

        [NGObjectMappedProperty("captiontwo", ZalvaRo.NGProperty.PropertyTypes.TypeText, Localized = true, Domain = "paragraphtile")]
        public string CaptionTwo { get; set; }

        [NGObjectMappedProperty("summarytwo", ZalvaRo.NGProperty.PropertyTypes.TypeText, Localized = true, Domain = "paragraphtile")]
        public string SummaryTwo { get; set; }

        [NGObjectMappedProperty("buttonstwo", ZalvaRo.NGProperty.PropertyTypes.TypeText, Localized = true, Domain = "paragraphtile")]
        public string ButtonsTwo { get; set; }

        /// <summary>
        /// Held as an enum in memory. Only LayoutVerboseTwo below is mapped, so persistence goes
        /// through its string form.
        /// </summary>
        public Layouts LayoutTwo { get; set; }

        [NGObjectMappedProperty("layouttwo", ZalvaRo.NGProperty.PropertyTypes.TypeString, Domain = "paragraphtile")]
        public string LayoutVerboseTwo
        {
            get { return ZalvaRo.NG.EnumToString(LayoutTwo); }
            // Passes Layouts.Text to StringToEnum as the default for slot two.
            set { LayoutTwo = ZalvaRo.NG.StringToEnum(value, Layouts.Text); }
        }

        public NGLink LinkTwo { get; set; }

        [NGObjectMappedProperty("linktwo", ZalvaRo.NGProperty.PropertyTypes.TypeString, Domain = "paragraphtile")]
        public string LinkTwoVerbose
        {
            // Calls ToString on LinkTwo, so LinkTwo must not be null. The constructor assigns a
            // new NGLink, and the setter always builds a new one from the stored string.
            get { return LinkTwo.ToString(); }
            set { LinkTwo = new NGLink(value); }
        }
        #endregion

        #region NGPluginParagraphThree properties

        /// <summary>
        /// Slot-three properties mirror slot two and add LinkCaptionThree, which has no counterpart
        /// in the shown slot-two properties.
        /// </summary>
        [NGObjectMappedProperty("pictureuidthree", ZalvaRo.NGProperty.PropertyTypes.TypeString, Domain = "paragraphtile")]
        public string PictureUIDThree { get; set; }

        [NGObjectMappedProperty("captionthree", ZalvaRo.NGProperty.PropertyTypes.TypeText, Localized = true, Domain = "paragraphtile")]
        public string CaptionThree { get; set; }

        [NGObjectMappedProperty("linkcaptionthree", ZalvaRo.NGProperty.PropertyTypes.TypeText, Localized = true, Domain = "paragraphtile")]
        public string LinkCaptionThree { get; set; }

        [NGObjectMappedProperty("summarythree", ZalvaRo.NGProperty.PropertyTypes.TypeText, Localized = true, Domain = "paragraphtile")]
        public string SummaryThree { get; set; }

        [NGObjectMappedProperty("buttonsthree", ZalvaRo.NGProperty.PropertyTypes.TypeText, Localized = true, Domain = "paragraphtile")]
        public string ButtonsThree { get; set; }

        public Layouts LayoutThree { get; set; }

        [NGObjectMappedProperty("layoutthree", ZalvaRo.NGProperty.PropertyTypes.TypeString, Domain = "paragraphtile")]
        public string LayoutVerboseThree
        {
            get { return ZalvaRo.NG.EnumToString(LayoutThree); }
            // Layouts.Text is the StringToEnum default for slot three as well.
            set { LayoutThree = ZalvaRo.NG.StringToEnum(value, Layouts.Text); }
        }

        public NGLink LinkThree { get; set; }

        [NGObjectMappedProperty("linkthree", ZalvaRo.NGProperty.PropertyTypes.TypeString, Domain = "paragraphtile")]
        public string LinkThreeVerbose
        {
            // Like LinkTwoVerbose, this needs LinkThree to be non-null, which the constructor and
            // setter keep.
            get { return LinkThree.ToString(); }
            set { LinkThree = new NGLink(value); }
        }
        #endregion

        #endregion

        #region Constructors

        public NGPluginParagraphTileThree()
            : base()
        {
            // Set after base() has run, so this value replaces anything the one-tile constructor
            // assigned.
            this.PluginName = "NGPluginParagraphTileThree";

            LayoutTwo = Layouts.Text;
            CaptionTwo = "";
            SummaryTwo = "";
            ButtonsTwo = "";
            PictureUIDTwo = "";
            // A fresh NGLink here keeps LinkTwoVerbose from dereferencing null before any data is
            // loaded.
            LinkTwo = new NGLink();

            LayoutThree = Layouts.Text;
            CaptionThree = "";
            LinkCaptionThree = "";
            SummaryThree = "";
            ButtonsThree = "";
            PictureUIDThree = "";
            LinkThree = new NGLink();

            // Three copies of EnumToString(Layouts.Text) joined by commas, one per tile in the
            // order one, two, three. ApplyDraggedData rebuilds the string in that same order.
            PreviewData = string.Format("{0},{0},{0}", ZalvaRo.NG.EnumToString(Layouts.Text));
        }
        #endregion

        #region NGObjectMapped methods

        /// <summary>
        /// Passes a fresh instance of this exact type to CloneTo, so the copy keeps the three-tile
        /// type and starts from this constructor's defaults.
        /// </summary>
        public override NGObjectMapped Clone()
        {
            NGPluginParagraphTileThree ret = new NGPluginParagraphTileThree();
            CloneTo(ret);
            return ret;
        }

        public override FrameworkElement CreatePreview()
        {
            PreviewThree ret = new PreviewThree();
            // The preview reads only the PreviewData string of this paragraph, so every change to
            // a layout must be followed by rebuilding PreviewData.
            ret.SetBinding(PreviewThree.PreviewDataProperty, new System.Windows.Data.Binding("PreviewData") { Source = this });
            return ret;
        }
        #endregion

        /// <summary>
        /// After the movable-object case, two independent checks run: one-tile data first, then
        /// two-tile data. If both formats are present, the two-tile block runs last and overwrites
        /// slot one and every style property.
        /// </summary>
        public override void ApplyDraggedData(System.Windows.IDataObject draggedObject)
        {
            // Case: movable object
            DragDataMovableMulti movableObjects = draggedObject.GetData(typeof(DragDataMovableMulti)) as DragDataMovableMulti;
            if (movableObjects != null)
            {
                // Requires exactly three moved objects, all NGPicture. Any other count, or a
                // non-picture in one of the three positions, leaves the paragraph unchanged,
                // though the method still returns below.
                if (movableObjects.MovedObjects.Count == 3)
                {
                    if (movableObjects.MovedObjects[0] is NGPicture && movableObjects.MovedObjects[1] is NGPicture && movableObjects.MovedObjects[2] is NGPicture)
                    {
                        NGPicture picOne = movableObjects.MovedObjects[0] as NGPicture;
                        NGPicture picTwo = movableObjects.MovedObjects[1] as NGPicture;
                        NGPicture picThree = movableObjects.MovedObjects[2] as NGPicture;
                        // Pictures fill slots in drag order: the first moved picture goes to tile
                        // one, the second to tile two, the third to tile three. Every tile
                        // switches to the Picture layout.
                        PictureUIDOne = picOne.ObjectUID;
                        LayoutOne = NGPluginParagraphTileOne.Layouts.Picture;
                        PictureUIDTwo = picTwo.ObjectUID;
                        LayoutTwo = NGPluginParagraphTileOne.Layouts.Picture;
                        PictureUIDThree = picThree.ObjectUID;
                        LayoutThree = NGPluginParagraphTileOne.Layouts.Picture;
                        // Rebuilt from the current layouts in slot order. With all three set here,
                        // it holds three copies of the Picture name.
                        PreviewData = string.Format("{0},{1},{2}", ZalvaRo.NG.EnumToString(LayoutOne), ZalvaRo.NG.EnumToString(LayoutTwo), ZalvaRo.NG.EnumToString(LayoutThree));
                    }
                }
                // Returning here keeps a movable-object drag from also being read as tile data.
                return;
            }

            // Case: TileOne as dragged data
            NGPluginParagraphTileOne tileOneData = draggedObject.GetData("NGPluginParagraphTileOne") as NGPluginParagraphTileOne;
            // A one-tile paragraph supplies only slot one and the shared styling. Slots two and
            // three keep their content and layouts.
            if (tileOneData != null)
            {
                LayoutOne = tileOneData.LayoutOne;
                CaptionOne = tileOneData.CaptionOne;
                SummaryOne = tileOneData.SummaryOne;
                ButtonsOne = tileOneData.ButtonsOne;
                // The link is taken through NGLink.Clone(), while strings and enums are assigned
                // directly.
                LinkOne = tileOneData.LinkOne.Clone();
                PictureUIDOne = tileOneData.PictureUIDOne;
                // Built after LayoutOne changes. The current LayoutTwo and LayoutThree fill the
                // second and third positions.
                PreviewData = string.Format("{0},{1},{2}", ZalvaRo.NG.EnumToString(LayoutOne), ZalvaRo.NG.EnumToString(LayoutTwo), ZalvaRo.NG.EnumToString(LayoutThree));

                // Copies every Tile* styling property plus Panorama from the source, so the
                // paragraph takes on the dragged tile's appearance.
                TileBackgroundColor = tileOneData.TileBackgroundColor;
                TileBackgroundColorFade = tileOneData.TileBackgroundColorFade;
                TileCaptionBold = tileOneData.TileCaptionBold;
                TileCaptionColor = tileOneData.TileCaptionColor;
                TileCaptionSize = tileOneData.TileCaptionSize;
                TileCaptionUppercase = tileOneData.TileCaptionUppercase;
                TileCaptionAlignment = tileOneData.TileCaptionAlignment;
                TileHeight = tileOneData.TileHeight;
                TileRatioMobile = tileOneData.TileRatioMobile;
                TileRoundedCorners = tileOneData.TileRoundedCorners;
                TilePadding = tileOneData.TilePadding;
                TileGutter = tileOneData.TileGutter;
                TileShadow = tileOneData.TileShadow;
                Panorama = tileOneData.Panorama;
                TileHover = tileOneData.TileHover;
                TileSummaryBold = tileOneData.TileSummaryBold;
                TileSummaryColor = tileOneData.TileSummaryColor;
                TileSummarySize = tileOneData.TileSummarySize;
                TileSummaryUppercase = tileOneData.TileSummaryUppercase;
                TileSummaryAlignment = tileOneData.TileSummaryAlignment;
                TileLinkBold = tileOneData.TileLinkBold;
                TileLinkColor = tileOneData.TileLinkColor;
                TileLinkBackground = tileOneData.TileLinkBackground;
                TileLinkSize = tileOneData.TileLinkSize;
                TileLinkUppercase = tileOneData.TileLinkUppercase;
                TileLinkAlignment = tileOneData.TileLinkAlignment;
                TileTextAlignment = tileOneData.TileTextAlignment;
            }

            // Case: TileTwo as dragged data
            NGPluginParagraphTileTwo tileTwoData = draggedObject.GetData("NGPluginParagraphTileTwo") as NGPluginParagraphTileTwo;
            // A two-tile paragraph supplies slots one and two plus styling. Slot three keeps its
            // content and LayoutThree, so the last preview field is unchanged.
            if (tileTwoData != null)
            {
                LayoutOne = tileTwoData.LayoutOne;
                CaptionOne = tileTwoData.CaptionOne;
                SummaryOne = tileTwoData.SummaryOne;
                ButtonsOne = tileTwoData.ButtonsOne;
                LinkOne = tileTwoData.LinkOne.Clone();
                PictureUIDOne = tileTwoData.PictureUIDOne;
                LayoutTwo = tileTwoData.LayoutTwo;
                CaptionTwo = tileTwoData.CaptionTwo;
                SummaryTwo = tileTwoData.SummaryTwo;
                ButtonsTwo = tileTwoData.ButtonsTwo;
                // Both links come through Clone(), as in the one-tile case.
                LinkTwo = tileTwoData.LinkTwo.Clone();
                PictureUIDTwo = tileTwoData.PictureUIDTwo;
                // For example, a source with a Picture first tile and a Text second tile, over a
                // Text third tile, gives the Picture name, then the Text name twice.
                PreviewData = string.Format("{0},{1},{2}", ZalvaRo.NG.EnumToString(LayoutOne), ZalvaRo.NG.EnumToString(LayoutTwo), ZalvaRo.NG.EnumToString(LayoutThree));

                // Same styling copy as the one-tile block. When both formats were dragged, these
                // values replace the ones just copied.
                TileBackgroundColor = tileTwoData.TileBackgroundColor;
                TileBackgroundColorFade = tileTwoData.TileBackgroundColorFade;
                TileCaptionBold = tileTwoData.TileCaptionBold;
                TileCaptionColor = tileTwoData.TileCaptionColor;
                TileCaptionSize = tileTwoData.TileCaptionSize;
                TileCaptionUppercase = tileTwoData.TileCaptionUppercase;
                TileCaptionAlignment = tileTwoData.TileCaptionAlignment;
                TileHeight = tileTwoData.TileHeight;
                TileRatioMobile = tileTwoData.TileRatioMobile;
                TileRoundedCorners = tileTwoData.TileRoundedCorners;
                TilePadding = tileTwoData.TilePadding;
                TileGutter = tileTwoData.TileGutter;
                TileShadow = tileTwoData.TileShadow;
                Panorama = tileTwoData.Panorama;
                TileHover = tileTwoData.TileHover;
                TileSummaryBold = tileTwoData.TileSummaryBold;
                TileSummaryColor = tileTwoData.TileSummaryColor;
                TileSummarySize = tileTwoData.TileSummarySize;
                TileSummaryUppercase = tileTwoData.TileSummaryUppercase;
                TileSummaryAlignment = tileTwoData.TileSummaryAlignment;
                TileLinkBold = tileTwoData.TileLinkBold;
                TileLinkColor = tileTwoData.TileLinkColor;
                TileLinkBackground = tileTwoData.TileLinkBackground;
                TileLinkSize = tileTwoData.TileLinkSize;
                TileLinkUppercase = tileTwoData.TileLinkUppercase;
                TileLinkAlignment = tileTwoData.TileLinkAlignment;
                TileTextAlignment = tileTwoData.TileTextAlignment;
            }

        }

    }
}
