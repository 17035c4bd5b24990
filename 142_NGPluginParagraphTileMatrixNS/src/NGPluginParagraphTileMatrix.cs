/*
 * Holds the stored settings of a tile-matrix paragraph: the picture set (source, sort mode, parent
 * UID and items XML), plus tile layout and caption styling. Each persisted value is tagged with
 * NGObjectMappedProperty under the paragraphtilematrix domain. Colours and enums are not mapped
 * directly but through string "Verbose" properties that convert in both directions and pass a
 * fixed fallback for input that cannot be converted. The picture set also travels by drag and
 * drop: ApplyDraggedData reads either moved objects or an NGBouquet under the "NGPictureBouquet"
 * format, and GetRelatedData writes that same format. CreatePreview binds a Preview control to
 * PreviewData, which holds the column count as text.
 */
using System;
using System.Windows;
using System.Windows.Media;
using System.Xml;
using ZalvaRo;
using ZalvaRo.UI;

namespace NGPluginParagraphTileMatrixNS
{
    [NGObjectMapped("NGPluginParagraph")]
    public class NGPluginParagraphTileMatrix : NGPluginParagraph
    {
        /// <summary>
        /// Domain attached to every mapped property in this class.
        /// </summary>
        public const string DomainParagraphTileMatrix = "paragraphtilematrix";

        public enum Alignments { Left, Center, Right };

        /// <summary>
        /// Not mapped itself; persisted through TileRatioVerbose.
        /// </summary>
        public NGPicture.CropSetting.CropRatios TileRatio;

        /// <summary>
        /// Persisted through ItemsSourceVerbose and SortModeVerbose.
        /// </summary>
        public NGBouquet.ItemSources ItemsSource;
        public NGBouquet.SortModes SortMode;

        public NGPluginParagraphTileMatrix()
        {
            // Same string as the factory's Name.
            PluginName = "NGPluginParagraphTileMatrix";

            ItemsSource = NGBouquet.ItemSources.ChildPictures;
            SortMode = NGBouquet.SortModes.Natural;
            ItemsParentUID = "";
            Items = "";

            TileShadow = 0;
            TileGutter = 30;
            FullRows = false;
            TileRoundedCorners = 15;

            TileRatio = NGPicture.CropSetting.CropRatios.Ratio1by1;
            TileCaptionPadding = 10;
            // Same colour the TileBackgroundColorVerbose setter passes as its fallback.
            TileBackgroundColor = Color.FromRgb(31, 73, 125);
            TileShowCaptions = false;
            TileCaptionColor = System.Windows.Media.Colors.White;
            TileCaptionSize = 16;
            TileCaptionBold = false;
            TileCaptionUppercase = false;
            TileCaptionAlignment = Alignments.Left;
            Panorama = false;

            TileHover = true;
            UseLightbox = true;
            // Three columns, matching the preview text "3" below and the Preview control's
            // default.
            Columns = 3;

            // Preview
            PreviewData = "3";
        }

        [NGObjectMappedProperty("tilecaptionpadding", NGProperty.PropertyTypes.TypeInt, Domain = DomainParagraphTileMatrix)]
        public int TileCaptionPadding { get; set; }

        [NGObjectMappedProperty("tileroundedcorners", NGProperty.PropertyTypes.TypeInt, Domain = DomainParagraphTileMatrix)]
        public int TileRoundedCorners { get; set; }

        [NGObjectMappedProperty("fullrows", NGProperty.PropertyTypes.TypeBool, Domain = DomainParagraphTileMatrix)]
        public bool FullRows { get; set; }

        [NGObjectMappedProperty("tilegutter", NGProperty.PropertyTypes.TypeInt, Domain = DomainParagraphTileMatrix)]
        public int TileGutter { get; set; }

        [NGObjectMappedProperty("tileshadow", NGProperty.PropertyTypes.TypeInt, Domain = DomainParagraphTileMatrix)]
        public int TileShadow { get; set; }

        [NGObjectMappedProperty("tileshowcaptions", NGProperty.PropertyTypes.TypeBool, Domain = DomainParagraphTileMatrix)]
        public bool TileShowCaptions { get; set; }

        /// <summary>
        /// Persisted only through TileBackgroundColorVerbose.
        /// </summary>
        public Color TileBackgroundColor { get; set; }

        [NGObjectMappedProperty("tilebackgroundcolor", NGProperty.PropertyTypes.TypeString, Domain = DomainParagraphTileMatrix)]
        public string TileBackgroundColorVerbose
        {
            get
            {
                // Written as a web colour string, which the setter parses back.
                return NGColor.ConvertRGBToWebColor(TileBackgroundColor);
            }
            set
            {
                // Passes the constructor's default colour 31,73,125 as the fallback value.
                TileBackgroundColor = NGColor.ConvertWebColorToRGB(value, Color.FromRgb(31,73,125));
            }
        }

        

        public Color TileCaptionColor { get; set; }

        [NGObjectMappedProperty("tilecaptioncolor", NGProperty.PropertyTypes.TypeString, Domain = DomainParagraphTileMatrix)]
        public string TileCaptionColorVerbose
        {
            get
            {
                return NGColor.ConvertRGBToWebColor(TileCaptionColor);
            }
            set
            {
                // White is the fallback, the constructor's default.
                TileCaptionColor = NGColor.ConvertWebColorToRGB(value, System.Windows.Media.Colors.White);
            }
        }

        [NGObjectMappedProperty("tilecaptionsize", NGProperty.PropertyTypes.TypeInt, Domain = DomainParagraphTileMatrix)]
        public int TileCaptionSize { get; set; }

        [NGObjectMappedProperty("tilecaptionbold", NGProperty.PropertyTypes.TypeBool, Domain = DomainParagraphTileMatrix)]
        public bool TileCaptionBold { get; set; }

        [NGObjectMappedProperty("tilecaptionuppercase", NGProperty.PropertyTypes.TypeBool, Domain = DomainParagraphTileMatrix)]
        public bool TileCaptionUppercase { get; set; }

        /// <summary>
        /// Persisted through TileCaptionAlignmentVerbose as the enum name.
        /// </summary>
        public Alignments TileCaptionAlignment { get; set; }

        [NGObjectMappedProperty("tilecaptionalignment", NGProperty.PropertyTypes.TypeString, Domain = DomainParagraphTileMatrix)]
        public string TileCaptionAlignmentVerbose
        {
            get
            {
                return NG.EnumToString(TileCaptionAlignment);
            }
            set
            {
                // Left is the fallback, matching the constructor.
                TileCaptionAlignment = NG.StringToEnum<Alignments>(value, Alignments.Left);
            }
        }

        [NGObjectMappedProperty("panorama", NGProperty.PropertyTypes.TypeBool, Domain = DomainParagraphTileMatrix)]
        public bool Panorama { get; set; }

        [NGObjectMappedProperty("tilehover", NGProperty.PropertyTypes.TypeBool, Domain = DomainParagraphTileMatrix)]
        public bool TileHover { get; set; }

        [NGObjectMappedProperty("uselightbox", NGProperty.PropertyTypes.TypeBool, Domain = DomainParagraphTileMatrix)]
        public bool UseLightbox { get; set; }

        [NGObjectMappedProperty("columns", NGProperty.PropertyTypes.TypeInt, Domain = DomainParagraphTileMatrix)]
        public int Columns { get; set; }



        [NGObjectMappedProperty("tileratio", NGProperty.PropertyTypes.TypeString, Domain = DomainParagraphTileMatrix)]
        public string TileRatioVerbose
        {
            get
            {
                return NG.EnumToString(TileRatio);
            }
            set
            {
                // Ratio1by1 is the fallback, the constructor's default.
                TileRatio = NG.StringToEnum<NGPicture.CropSetting.CropRatios>(value, NGPicture.CropSetting.CropRatios.Ratio1by1);
            }
        }


        

        [NGObjectMappedProperty("itemssource", NGProperty.PropertyTypes.TypeString, Domain = DomainParagraphTileMatrix)]
        public string ItemsSourceVerbose
        {
            get
            {
                return NG.EnumToString(ItemsSource);
            }
            set
            {
                // Unlike the other enums this falls back to the enum's default value, not to the
                // constructor's ChildPictures setting.
                ItemsSource = NG.StringToEnum<NGBouquet.ItemSources>(value, default(NGBouquet.ItemSources));
            }
        }

        [NGObjectMappedProperty("sortmode", NGProperty.PropertyTypes.TypeString, Domain = DomainParagraphTileMatrix)]
        public string SortModeVerbose
        {
            get
            {
                return NG.EnumToString(SortMode);
            }
            set
            {
                // An unknown stored sort mode becomes Natural, the same as the constructor's
                // default.
                SortMode = NG.StringToEnum<NGBouquet.SortModes>(value, NGBouquet.SortModes.Natural);
            }
        }

        /// <summary>
        /// Mapped as a UID; the constructor starts it empty.
        /// </summary>
        [NGObjectMappedProperty("itemsparentuid", NGProperty.PropertyTypes.TypeUID, Domain = DomainParagraphTileMatrix)]
        public string ItemsParentUID { get; set; }

        /// <summary>
        /// Holds the bouquet's items as XML text, copied to and from NGBouquet.ItemsXML.
        /// </summary>
        [NGObjectMappedProperty("items", NGProperty.PropertyTypes.TypeText, Domain = DomainParagraphTileMatrix)]
        public string Items { get; set; }

        public override NGObjectMapped Clone()
        {
            // A fresh instance starts with constructor defaults before CloneTo is given it, so the
            // clone keeps the concrete type.
            NGPluginParagraphTileMatrix newPlugin = new NGPluginParagraphTileMatrix();
            CloneTo(newPlugin);
            return newPlugin;
        }

        public override FrameworkElement CreatePreview()
        {
            var preview = new Preview();
            // The binding's source is this paragraph, so the preview shows the column count stored
            // in its PreviewData.
            preview.SetBinding(Preview.PreviewDataProperty, new System.Windows.Data.Binding("PreviewData") { Source = this});
            return preview;
        }

        public override void ApplyDraggedData(IDataObject draggedObject)
        {
            // A drag of moved objects builds a new bouquet from them; unlike HandleDragOver, no
            // picture count is checked here.
            var dragDataMovableMulti = draggedObject.GetData(typeof(DragDataMovableMulti)) as DragDataMovableMulti;
            if (null != dragDataMovableMulti)
            {
                var Bouquet = new NGBouquet(dragDataMovableMulti.MovedObjects);

                ItemsSource = Bouquet.ItemSource;
                SortMode = Bouquet.SortMode;
                ItemsParentUID = Bouquet.ParentUID;
                Items = Bouquet.ItemsXML;
            }

            // Checked after the moved-object case, so if both formats are present the bouquet data
            // wins.
            var Bouquet2 = draggedObject.GetData("NGPictureBouquet") as NGBouquet;
            if (null != Bouquet2)
            {
                Items = Bouquet2.ItemsXML;
                ItemsSource = Bouquet2.ItemSource;
                SortMode = Bouquet2.SortMode;
                ItemsParentUID = Bouquet2.ParentUID;
            }
        }

        public override IDataObject GetRelatedData()
        {
            // Packages the picture set in the same "NGPictureBouquet" format that HandleDragOver
            // accepts and ApplyDraggedData reads, so this paragraph's pictures can be dropped onto
            // another.
            var newdata = new DataObject();
            var bouquet = new NGBouquet();
            bouquet.ItemsXML = Items;
            bouquet.ItemSource = ItemsSource;
            bouquet.SortMode = SortMode;
            bouquet.ParentUID = ItemsParentUID;

            newdata.SetData("NGPictureBouquet", bouquet);
            return newdata;
        }
    }
}
