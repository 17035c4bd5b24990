/*
 * Extends the one-tile paragraph with a second tile (picture UID, localized caption, summary and
 * buttons, layout, link) and a column ratio, persisted through mapped string properties in the
 * paragraphtile domain. PreviewData holds three comma-separated fields: the two layout names
 * followed by the ratio name, and the preview control is bound to it. GetRelatedData places the
 * paragraph in drag data under its own format name. ApplyDraggedData fills the tiles from two
 * dragged pictures or from a dragged one-tile paragraph.
 */
using ZalvaRo;
using System;
using System.Windows;
using System.Windows.Controls;
using System.ComponentModel;
using ZalvaRo.UI;

namespace NGPluginParagraphTileNS
{
    /// <summary>
    /// Mapped under the generic NGPluginParagraph class name, like the three-tile class. The
    /// constructor sets the variant in PluginName.
    /// </summary>
    [NGObjectMapped("NGPluginParagraph")]
    public class NGPluginParagraphTileTwo : NGPluginParagraphTileOne
    {
        #region Properties

        #region NGPluginParagraph properties

        [NGObjectMappedProperty("pictureuidtwo", ZalvaRo.NGProperty.PropertyTypes.TypeString, Domain = "paragraphtile")]
        public string PictureUIDTwo { get; set; }

        [NGObjectMappedProperty("captiontwo", ZalvaRo.NGProperty.PropertyTypes.TypeText, Localized = true, Domain = "paragraphtile")]
        public string CaptionTwo { get; set; }

        [NGObjectMappedProperty("summarytwo", ZalvaRo.NGProperty.PropertyTypes.TypeText, Localized = true, Domain = "paragraphtile")]
        public string SummaryTwo { get; set; }

        [NGObjectMappedProperty("buttonstwo", ZalvaRo.NGProperty.PropertyTypes.TypeText, Localized = true, Domain = "paragraphtile")]
        public string ButtonsTwo { get; set; }

        /// <summary>
        /// Enum form of the slot-two layout. Only LayoutVerboseTwo is mapped, so persistence goes
        /// through the string.
        /// </summary>
        public Layouts LayoutTwo { get; set; }

        [NGObjectMappedProperty("layouttwo", ZalvaRo.NGProperty.PropertyTypes.TypeString, Domain = "paragraphtile")]
        public string LayoutVerboseTwo
        {
            get { return ZalvaRo.NG.EnumToString(LayoutTwo); }
            // Layouts.Text is passed to StringToEnum as the default.
            set { LayoutTwo = ZalvaRo.NG.StringToEnum(value, Layouts.Text); }
        }

        #endregion

        #region NGPluginParagraphTwo properties

        /// <summary>
        /// Enum form of the column ratio. Only ColumnRatioVerbose is mapped, under tilecolumnratio.
        /// </summary>
        public ColumnRatios TileColumnRatio { get; set; }

        [NGObjectMappedProperty("tilecolumnratio", ZalvaRo.NGProperty.PropertyTypes.TypeString, Domain = "paragraphtile")]
        public string ColumnRatioVerbose
        {
            get { return ZalvaRo.NG.EnumToString(TileColumnRatio); }
            // ColumnRatios.Equal is passed as the StringToEnum default, matching the constructor's
            // value.
            set { TileColumnRatio = ZalvaRo.NG.StringToEnum(value, ColumnRatios.Equal); }
        }

        public NGLink LinkTwo { get; set; }

        [NGObjectMappedProperty("linktwo", ZalvaRo.NGProperty.PropertyTypes.TypeString, Domain = "paragraphtile")]
        public string LinkTwoVerbose
        {
            // ToString is called on LinkTwo, so it must stay non-null. The constructor and setter
            // both assign a new NGLink.
            get { return LinkTwo.ToString(); }
            set { LinkTwo = new NGLink(value); }
        }
        #endregion

        #endregion

        #region Constructors

        public NGPluginParagraphTileTwo()
            : base()
        {
            // Set after base() has run, so it replaces anything the one-tile constructor assigned.
            this.PluginName = "NGPluginParagraphTileTwo";

            LayoutTwo = Layouts.Text;
            CaptionTwo = "";
            SummaryTwo = "";
            ButtonsTwo = "";
            PictureUIDTwo = "";
            LinkTwo = new NGLink();

            TileColumnRatio = ColumnRatios.Equal;

            // The fields are layout one, layout two and the ratio. With defaults, that is
            // EnumToString(Layouts.Text) twice, then EnumToString(ColumnRatios.Equal).
            PreviewData = string.Format("{0},{0},{1}", ZalvaRo.NG.EnumToString(Layouts.Text), ZalvaRo.NG.EnumToString(ColumnRatios.Equal));
        }
        #endregion

        #region NGPluginParagraph methods

        public override NGObjectMapped Clone()
        {
            // Hands a fresh instance of this exact type to CloneTo, so the copy keeps the two-tile
            // type and its constructor defaults.
            NGPluginParagraphTileTwo ret = new NGPluginParagraphTileTwo();
            CloneTo(ret);
            return ret;
        }

        public override FrameworkElement CreatePreview()
        {
            PreviewTwo ret = new PreviewTwo();
            // The preview control sees only PreviewData, so layout or ratio changes show up only
            // after that string is rebuilt.
            ret.SetBinding(PreviewTwo.PreviewDataProperty, new System.Windows.Data.Binding("PreviewData") { Source = this });
            return ret;
        }

        #endregion

        /// <summary>
        /// Return data to use with dragdrop operations of this object
        /// </summary>
        /// <returns>Dragdrop data object</returns>
        public override System.Windows.IDataObject GetRelatedData()
        {
            DataObject ret = new DataObject();
            // The key is the format that NGPluginParagraphFactoryTileThree.HandleDragOver checks
            // and NGPluginParagraphTileThree.ApplyDraggedData reads back as the whole object.
            ret.SetData("NGPluginParagraphTileTwo", this);

            return ret;
        }

        /// <summary>
        /// Persisted only through ColumnRatioVerbose and placed third in PreviewData. Equal is both
        /// the constructor default and the parse default.
        /// </summary>
        public enum ColumnRatios
        {
            Equal,
            LeftWider,
            RightWider
        }

        public override void ApplyDraggedData(System.Windows.IDataObject draggedObject)
        {
            // Case: movable object
            DragDataMovableMulti movableObjects = draggedObject.GetData(typeof(DragDataMovableMulti)) as DragDataMovableMulti;
            // Movable-object data takes precedence: when it is present, any one-tile data in the
            // same drag is ignored because of the return below.
            if (movableObjects != null)
            {
                // Requires exactly two moved objects, both NGPicture. Otherwise nothing changes,
                // but the method still returns.
                if (movableObjects.MovedObjects.Count == 2)
                {
                    if (movableObjects.MovedObjects[0] is NGPicture && movableObjects.MovedObjects[1] is NGPicture)
                    {
                        NGPicture picOne = movableObjects.MovedObjects[0] as NGPicture;
                        NGPicture picTwo = movableObjects.MovedObjects[1] as NGPicture;
                        PictureUIDOne = picOne.ObjectUID;
                        LayoutOne = NGPluginParagraphTileOne.Layouts.Picture;
                        PictureUIDTwo = picTwo.ObjectUID;
                        LayoutTwo = NGPluginParagraphTileOne.Layouts.Picture;
                        // Rebuilt as both Picture layout names followed by the unchanged
                        // TileColumnRatio name.
                        PreviewData = string.Format("{0},{1},{2}", ZalvaRo.NG.EnumToString(LayoutOne), ZalvaRo.NG.EnumToString(LayoutTwo), ZalvaRo.NG.EnumToString(TileColumnRatio));
                    }
                }
                return;
            }
            // Reached only when no DragDataMovableMulti data is present. It copies tile-one
            // content and styling, and leaves slot two and TileColumnRatio in place.
            NGPluginParagraphTileOne tileOneData = draggedObject.GetData("NGPluginParagraphTileOne") as NGPluginParagraphTileOne;
            if (tileOneData != null)
            {
                LayoutOne = tileOneData.LayoutOne;
                CaptionOne = tileOneData.CaptionOne;
                SummaryOne = tileOneData.SummaryOne;
                ButtonsOne = tileOneData.ButtonsOne;
                // The link is taken through NGLink.Clone(), while the other slot-one values are
                // assigned directly.
                LinkOne = tileOneData.LinkOne.Clone();
                PictureUIDOne = tileOneData.PictureUIDOne;
                // Built after LayoutOne changes. The existing LayoutTwo and TileColumnRatio fill
                // the second and third fields.
                PreviewData = string.Format("{0},{1},{2}", ZalvaRo.NG.EnumToString(LayoutOne), ZalvaRo.NG.EnumToString(LayoutTwo), ZalvaRo.NG.EnumToString(TileColumnRatio));

                // Copies every Tile* styling property plus Panorama from the dragged paragraph.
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

        }
    }
}
