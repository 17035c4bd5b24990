/*
 * Defines the stored tile-picture paragraph: a picture UID, the click behaviour and link, an
 * optional local caption and summary, and the tile's layout, ratios, colours, sizes and
 * alignments. Enum, colour and link values exist twice: as typed members used in code, and as
 * string "Verbose" properties that carry the mapping attributes. The mapping layer therefore
 * persists text, and each parse back passes its own fallback value. Clone, CreatePreview,
 * GetRelatedData and ApplyDraggedData link the paragraph to copying, the editor preview, drag-out
 * and drag-in.
 */
using System;
using System.Windows.Media;
using ZalvaRo;
using System.ComponentModel;
using System.Windows;
using ZalvaRo.UI;

namespace NGPluginParagraphTilePictureNS
{
    /// <summary>
    /// Members without a mapping attribute, which are the typed enum, colour and link properties
    /// and the two ratio fields, are persisted only through their Verbose string counterparts.
    /// </summary>
    [NGObjectMapped("NGPluginParagraph")]
    public class NGPluginParagraphTilePicture : NGPluginParagraph
    {
        /// <summary>
        /// Used as the Domain of the styling properties. The picture, click, link and caption
        /// properties give the same text as a literal instead.
        /// </summary>
        public const string DomainParagraphTilePicture = "paragraphtilepicture";

        public enum Alignments
        {
            Left,
            Center,
            Right,
            Justify,
        };

        /// <summary>
        /// The chosen layout is also written as text into PreviewData, which the bound Preview
        /// control displays.
        /// </summary>
        public enum Layouts
        {
            PictureTopTextBottom,
            TextTopPictureBottom,
            PictureLeftTextRight,
            TextLeftPictureRight,
            Picture,
        };

        /// <summary>
        /// Public fields rather than properties. They are stored through TileRatioDesktopVerbose
        /// and TileRatioMobileVerbose.
        /// </summary>
        public NGPicture.CropSetting.CropRatios TileRatioDesktop;
        public NGPicture.CropSetting.CropRatios TileRatioMobile;


        /// <summary>
        /// Sets the defaults for a new paragraph: no picture, an empty link, clicks do nothing, 3:2
        /// on desktop and 2:3 on mobile, text above the picture. Several of these differ from the
        /// fallbacks the Verbose setters pass. For example, ClickBehaviour starts as DoNothing but
        /// its setter falls back to Enlarge, and TileLayout starts as TextTopPictureBottom but
        /// falls back to PictureTopTextBottom.
        /// </summary>
        public NGPluginParagraphTilePicture()
            : base()
        {
            PluginName = "NGPluginParagraphTilePicture";

            PictureUID = "";
            // SelectedLink has to be non-null, because SelectedLinkVerbose calls ToString and
            // Parse on it with no check.
            SelectedLink = new NGLink();
            ClickBehaviour = NGPicture.PictureClickBehaviours.DoNothing;
            UseLocalCaption = false;
            LocalCaption = "";
            LocalSummary = "";
            TileShadow = 0;
            TileRoundedCorners = 15;
            TileRatioDesktop = NGPicture.CropSetting.CropRatios.Ratio3by2;
            TileRatioMobile = NGPicture.CropSetting.CropRatios.Ratio2by3;
            TilePadding = 30;
            TileBackgroundColor = Color.FromRgb(244, 244, 244);
            TileBackgroundColorFade = Colors.Transparent;
            TileCaptionColor = Color.FromRgb(36, 36, 36);
            TileCaptionSize = 22;
            TileCaptionBold = true;
            TileCaptionUppercase = false;
            TileCaptionAlignment = Alignments.Center;
            TileSummaryColor = Color.FromRgb(36, 36, 36);
            TileSummarySize = 16;
            TileSummaryBold = false;
            TileSummaryUppercase = false;
            TileSummaryAlignment = Alignments.Center;
            TileLayout = Layouts.TextTopPictureBottom;
            TileHover = false;
            TileTextWidth = 75;
            TilePictureWidth = 100;

            // Matches the default TileLayout. After that, ReadFromControls keeps PreviewData in
            // step with the layout the user picks.
            PreviewData = NG.EnumToString(Layouts.TextTopPictureBottom);
        }

        [NGObjectMappedProperty("pictureuid", NGProperty.PropertyTypes.TypeString, Domain = "paragraphtilepicture", Localized = false)]
        public string PictureUID { get; set; }

        /// <summary>
        /// Not mapped itself; it is persisted as text through ClickBehaviourVerbose.
        /// </summary>
        public NGPicture.PictureClickBehaviours ClickBehaviour { get; set; }

        [NGObjectMappedProperty("click", NGProperty.PropertyTypes.TypeString, Domain = "paragraphtilepicture", Localized = false)]
        public string ClickBehaviourVerbose
        {
            get
            {
                return NG.EnumToString(ClickBehaviour);
            }
            set
            {
                ClickBehaviour = NG.StringToEnum<NGPicture.PictureClickBehaviours>(value, NGPicture.PictureClickBehaviours.Enlarge);
            }
        }

        public NGLink SelectedLink { get; set; }

        [NGObjectMappedProperty("link", NGProperty.PropertyTypes.TypeString, Domain = "paragraphtilepicture", Localized = false)]
        public string SelectedLinkVerbose { get { return SelectedLink.ToString(); } set { SelectedLink.Parse(value); } }

        /// <summary>
        /// Only the local caption and summary are mapped with Localized = true. Every other
        /// property is mapped with false or leaves that setting at the attribute's default.
        /// </summary>
        [NGObjectMappedProperty("uselocalcaption", NGProperty.PropertyTypes.TypeBool, Domain = "paragraphtilepicture", Localized = false)]
        public bool UseLocalCaption { get; set; }

        [NGObjectMappedProperty("localcaption", NGProperty.PropertyTypes.TypeString, Domain = "paragraphtilepicture", Localized = true)]
        public string LocalCaption { get; set; }

        /// <summary>
        /// Mapped as TypeText, while the local caption uses TypeString.
        /// </summary>
        [NGObjectMappedProperty("localsummary", NGProperty.PropertyTypes.TypeText, Domain = "paragraphtilepicture", Localized = true)]
        public string LocalSummary { get; set; }

        [NGObjectMappedProperty("tileroundedcorners", NGProperty.PropertyTypes.TypeInt, Domain = DomainParagraphTilePicture)]
        public int TileRoundedCorners { get; set; }

        [NGObjectMappedProperty("tilepadding", NGProperty.PropertyTypes.TypeInt, Domain = DomainParagraphTilePicture)]
        public int TilePadding { get; set; }

        [NGObjectMappedProperty("tileshadow", NGProperty.PropertyTypes.TypeInt, Domain = DomainParagraphTilePicture)]
        public int TileShadow { get; set; }

        /// <summary>
        /// Kept as a WPF Color and stored as web-colour text through the Verbose property below.
        /// </summary>
        public Color TileBackgroundColor { get; set; }

        [NGObjectMappedProperty("tilebackgroundcolor", NGProperty.PropertyTypes.TypeString, Domain = DomainParagraphTilePicture)]
        public string TileBackgroundColorVerbose
        {
            get { return NGColor.ConvertRGBToWebColor(TileBackgroundColor); }
            // Passes RGB(31,73,125) as the fallback, not the constructor default RGB(244,244,244).
            set { TileBackgroundColor = NGColor.ConvertWebColorToRGB(value, Color.FromRgb(31, 73, 125)); }
        }

        public Color TileBackgroundColorFade { get; set; }

        [NGObjectMappedProperty("tilebackgroundcolorfade", NGProperty.PropertyTypes.TypeString, Domain = DomainParagraphTilePicture)]
        public string TileBackgroundColorFadeVerbose
        {
            get { return NGColor.ConvertRGBToWebColor(TileBackgroundColorFade); }
            // Here the fallback, Transparent, is the same as the constructor default.
            set { TileBackgroundColorFade = NGColor.ConvertWebColorToRGB(value, Colors.Transparent); }
        }

        public Color TileCaptionColor { get; set; }

        [NGObjectMappedProperty("tilecaptioncolor", NGProperty.PropertyTypes.TypeString, Domain = DomainParagraphTilePicture)]
        public string TileCaptionColorVerbose
        {
            get { return NGColor.ConvertRGBToWebColor(TileCaptionColor); }
            // Passes White as the fallback, while the constructor default is RGB(36,36,36). The
            // summary colour setter does the same.
            set { TileCaptionColor = NGColor.ConvertWebColorToRGB(value, Colors.White); }
        }

        [NGObjectMappedProperty("tilecaptionsize", NGProperty.PropertyTypes.TypeInt, Domain = DomainParagraphTilePicture)]
        public int TileCaptionSize { get; set; }

        [NGObjectMappedProperty("tilecaptionbold", NGProperty.PropertyTypes.TypeBool, Domain = DomainParagraphTilePicture)]
        public bool TileCaptionBold { get; set; }

        [NGObjectMappedProperty("tilecaptionuppercase", NGProperty.PropertyTypes.TypeBool, Domain = DomainParagraphTilePicture)]
        public bool TileCaptionUppercase { get; set; }

        public Alignments TileCaptionAlignment { get; set; }

        [NGObjectMappedProperty("tilecaptionalignment", NGProperty.PropertyTypes.TypeString, Domain = DomainParagraphTilePicture)]
        public string TileCaptionAlignmentVerbose
        {
            get
            {
                return NG.EnumToString(TileCaptionAlignment);
            }
            set
            {
                // Passes Left as the fallback, while the constructor sets Center. The summary
                // alignment setter does the same.
                TileCaptionAlignment = NG.StringToEnum<Alignments>(value, Alignments.Left);
            }
        }

        public Color TileSummaryColor { get; set; }

        [NGObjectMappedProperty("tilesummarycolor", NGProperty.PropertyTypes.TypeString, Domain = DomainParagraphTilePicture)]
        public string TileSummaryColorVerbose
        {
            get { return NGColor.ConvertRGBToWebColor(TileSummaryColor); }
            set { TileSummaryColor = NGColor.ConvertWebColorToRGB(value, Colors.White); }
        }

        [NGObjectMappedProperty("tilesummarysize", NGProperty.PropertyTypes.TypeInt, Domain = DomainParagraphTilePicture)]
        public int TileSummarySize { get; set; }

        [NGObjectMappedProperty("tilesummarybold", NGProperty.PropertyTypes.TypeBool, Domain = DomainParagraphTilePicture)]
        public bool TileSummaryBold { get; set; }

        [NGObjectMappedProperty("tilesummaryuppercase", NGProperty.PropertyTypes.TypeBool, Domain = DomainParagraphTilePicture)]
        public bool TileSummaryUppercase { get; set; }

        public Alignments TileSummaryAlignment { get; set; }

        [NGObjectMappedProperty("tilesummaryalignment", NGProperty.PropertyTypes.TypeString, Domain = DomainParagraphTilePicture)]
        public string TileSummaryAlignmentVerbose
        {
            get
            {
                return NG.EnumToString(TileSummaryAlignment);
            }
            set
            {
                TileSummaryAlignment = NG.StringToEnum<Alignments>(value, Alignments.Left);
            }
        }

        [NGObjectMappedProperty("tileratiodesktop", NGProperty.PropertyTypes.TypeString, Domain = DomainParagraphTilePicture)]
        public string TileRatioDesktopVerbose
        {
            get
            {
                return NG.EnumToString(TileRatioDesktop);
            }
            set
            {
                // Passes Ratio2by1 as the fallback, while the constructor default is Ratio3by2.
                // The mobile setter below uses its constructor default, Ratio2by3.
                TileRatioDesktop = NG.StringToEnum<NGPicture.CropSetting.CropRatios>(value, NGPicture.CropSetting.CropRatios.Ratio2by1);
            }
        }

        [NGObjectMappedProperty("tileratiomobile", NGProperty.PropertyTypes.TypeString, Domain = DomainParagraphTilePicture)]
        public string TileRatioMobileVerbose
        {
            get
            {
                return NG.EnumToString(TileRatioMobile);
            }
            set
            {
                TileRatioMobile = NG.StringToEnum<NGPicture.CropSetting.CropRatios>(value, NGPicture.CropSetting.CropRatios.Ratio2by3);
            }
        }

        public Layouts TileLayout { get; set; }

        [NGObjectMappedProperty("tilelayout", NGProperty.PropertyTypes.TypeString, Domain = DomainParagraphTilePicture)]
        public string TileLayoutVerbose
        {
            get
            {
                return NG.EnumToString(TileLayout);
            }
            set
            {
                // Passes PictureTopTextBottom as the fallback, which is not the constructor
                // default, TextTopPictureBottom.
                TileLayout = NG.StringToEnum<Layouts>(value, Layouts.PictureTopTextBottom);
            }
        }

        [NGObjectMappedProperty("tilehover", NGProperty.PropertyTypes.TypeBool, Domain = DomainParagraphTilePicture)]
        public bool TileHover { get; set; }

        /// <summary>
        /// No range is enforced here. The constructor sets the text width to 75 and the picture
        /// width to 100.
        /// </summary>
        [NGObjectMappedProperty("tiletextwidth", NGProperty.PropertyTypes.TypeInt, Domain = DomainParagraphTilePicture)]
        public int TileTextWidth { get; set; }

        [NGObjectMappedProperty("tilepicturewidth", NGProperty.PropertyTypes.TypeInt, Domain = DomainParagraphTilePicture)]
        public int TilePictureWidth { get; set; }

        /// <summary>
        /// Starts from a new instance that has the constructor defaults, including a non-null
        /// SelectedLink, and the base CloneTo copies the values across.
        /// </summary>
        public override NGObjectMapped Clone()
        {
            NGPluginParagraphTilePicture newParagraph = new NGPluginParagraphTilePicture();

            CloneTo(newParagraph);

            return newParagraph;
        }

        public override FrameworkElement CreatePreview()
        {
            Preview preview = new Preview();
            // The preview is bound to PreviewData with this paragraph as its source, rather than
            // filled once, so it reads the value through the binding.
            preview.SetBinding(Preview.PreviewDataProperty, new System.Windows.Data.Binding("PreviewData")
            {
                Source = this,
            });

            return preview;
        }

        /// <summary>
        /// Offers the picture in two formats: a one-item manual NGBouquet under "NGPictureBouquet",
        /// and the bare UID under "NGPicture", the format that HandleDragOver and ApplyDraggedData
        /// accept. An empty PictureUID is still placed in both.
        /// </summary>
        public override IDataObject GetRelatedData()
        {
            DataObject result = new DataObject();

            // picture
            NGBouquet pictureBouquet = new NGBouquet();
            pictureBouquet.Items.Add(new NGBouquetItem(PictureUID, "", "NGPicture"));
            pictureBouquet.ItemSource = NGBouquet.ItemSources.Manual;
            result.SetData("NGPictureBouquet", pictureBouquet);
            result.SetData("NGPicture", PictureUID);

            return result;
        }

        public override void ApplyDraggedData(IDataObject draggedObject)
        {
            // picture via desktop dragdrop (within one desktop)
            DragDataMovableMulti dragDataMovableMulti = draggedObject.GetData(typeof(DragDataMovableMulti)) as DragDataMovableMulti;

            // Uses the same single-picture test as the factory's HandleDragOver. draggedObject
            // must not be null, because GetData is called on it directly.
            if (dragDataMovableMulti != null &&
                dragDataMovableMulti.MovedObjects.Count == 1 &&
                dragDataMovableMulti.MovedObjects[0].ObjectClass == NGObjectMapped.GetObjectClass(typeof(NGPicture)))
            {
                PictureUID = dragDataMovableMulti.MovedObjects[0].ObjectUID;
            }

            // picture via frontend-only dragdrop (across two desktops)
            string pictureUID = draggedObject.GetData("NGPicture") as string;

            // The as-cast leaves null when the format is absent or is not a string, and PictureUID
            // is then kept. When both checks find a picture, this one wins because it is applied
            // last.
            if (pictureUID != null)
            {
                PictureUID = pictureUID;
            }
        }
    }
}
