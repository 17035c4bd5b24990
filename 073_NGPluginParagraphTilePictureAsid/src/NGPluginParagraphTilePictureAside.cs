/*
 * Holds the data of a paragraph that shows a picture beside a styled text tile, and maps it to
 * stored properties. Colours, enums and the link are persisted through string "Verbose" wrapper
 * properties. Each wrapper's setter parses stored text and falls back to a fixed value when
 * parsing fails. The constructor sets the defaults for new paragraphs. The editor copies values in
 * and out of this object. The preview binds to its PreviewData. The drag methods exchange the
 * picture UID under the "NGPicture" format, so one tile paragraph can be dropped onto another.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Media;
using System.Windows.Controls;

using ZalvaRo;
using ZalvaRo.UI;

namespace NGPluginParagraphTilePictureAsideNS
{
    [NGObjectMapped("NGPluginParagraph")]
    public class NGPluginParagraphTilePictureAside : NGPluginParagraph
    {
        /// <summary>
        /// Every mapped property below is stored under this domain, so it must stay unchanged for
        /// stored paragraphs to load.
        /// </summary>
        public const string DomainParagraphTilePictureAside = "paragraphtilepictureaside";

        //  ##################################  STORED PROPERTIES    ##############################

        [NGObjectMappedProperty("pictureuid", NGProperty.PropertyTypes.TypeString, Domain = DomainParagraphTilePictureAside, Localized = false)]
        public string PictureUID { get; set; }

        /// <summary>
        /// This enum itself is not mapped. Only ClickBehaviourVerbose is stored.
        /// </summary>
        public NGPicture.PictureClickBehaviours ClickBehaviour { get; set; }

        [NGObjectMappedProperty("click", NGProperty.PropertyTypes.TypeString, Domain = DomainParagraphTilePictureAside, Localized = false)]
        public string ClickBehaviourVerbose
        {
            get { return ClickBehaviour.EnumToString(); }
            // Unreadable stored text falls back to DoNothing. That differs from the Enlarge default set
            // in the constructor, which only applies to new paragraphs.
            set { ClickBehaviour = NG.StringToEnum<NGPicture.PictureClickBehaviours>(value, NGPicture.PictureClickBehaviours.DoNothing); }
        }

        public NGLink SelectedLink { get; set; }

        /// <summary>
        /// The setter parses into the existing SelectedLink instead of replacing it, so
        /// SelectedLink must be non-null before loading. The constructor ensures that.
        /// </summary>
        [NGObjectMappedProperty("link", NGProperty.PropertyTypes.TypeString, Domain = DomainParagraphTilePictureAside, Localized = false)]
        public string SelectedLinkVerbose
        {
            get { return SelectedLink.ToString(); }
            set { SelectedLink.Parse(value); }
        }

        /// <summary>
        /// When this is false, the editor blanks LocalCaption and LocalSummary, and the picture's
        /// own caption and summary apply.
        /// </summary>
        [NGObjectMappedProperty("uselocalcaption", NGProperty.PropertyTypes.TypeBool, Domain = DomainParagraphTilePictureAside, Localized = false)]
        public bool UseLocalCaption { get; set; }

        /// <summary>
        /// The local caption and summary are marked Localized, unlike the picture UID and link
        /// settings, which are stored once for all languages.
        /// </summary>
        [NGObjectMappedProperty("localcaption", NGProperty.PropertyTypes.TypeString, Domain = DomainParagraphTilePictureAside, Localized = true)]
        public string LocalCaption { get; set; }

        [NGObjectMappedProperty("localsummary", NGProperty.PropertyTypes.TypeText, Domain = DomainParagraphTilePictureAside, Localized = true)]
        public string LocalSummary { get; set; }

        [NGObjectMappedProperty("tileroundedcorners", NGProperty.PropertyTypes.TypeInt, Domain = DomainParagraphTilePictureAside)]
        public int TileRoundedCorners { get; set; }

        [NGObjectMappedProperty("tilepadding", NGProperty.PropertyTypes.TypeInt, Domain = DomainParagraphTilePictureAside)]
        public int TilePadding { get; set; }

        [NGObjectMappedProperty("tileshadow", NGProperty.PropertyTypes.TypeInt, Domain = DomainParagraphTilePictureAside)]
        public int TileShadow { get; set; }

        [NGObjectMappedProperty("tileoverlap", NGProperty.PropertyTypes.TypeInt, Domain = DomainParagraphTilePictureAside)]
        public int TileOverlap { get; set; }

        [NGObjectMappedProperty("tileasidewidth", NGProperty.PropertyTypes.TypeInt, Domain = DomainParagraphTilePictureAside)]
        public int TileAsideWidth { get; set; }


        [NGObjectMappedProperty("tilehover", NGProperty.PropertyTypes.TypeBool, Domain = DomainParagraphTilePictureAside)]
        public bool TileHover { get; set; }

        /// <summary>
        /// The colours are kept as Color values in code and mapped only through their web-colour
        /// string wrappers.
        /// </summary>
        public Color TileBackgroundColor { get; set; }

        [NGObjectMappedProperty("tilebackgroundcolor", NGProperty.PropertyTypes.TypeString, Domain = DomainParagraphTilePictureAside)]
        public string TileBackgroundColorVerbose
        {
            get { return NGColor.ConvertRGBToWebColor(TileBackgroundColor); }
            // The fallback colour for unreadable text differs from the constructor's default
            // background. A new paragraph and a paragraph whose stored colour fails to parse
            // therefore look different.
            set { TileBackgroundColor = NGColor.ConvertWebColorToRGB(value, Color.FromRgb(0x1F, 0x49, 0x7D)); }
        }

        public Color TileBackgroundColorFade { get; set; }

        [NGObjectMappedProperty("tilebackgroundcolorfade", NGProperty.PropertyTypes.TypeString, Domain = DomainParagraphTilePictureAside)]
        public string TileBackgroundColorFadeVerbose
        {
            get { return NGColor.ConvertRGBToWebColor(TileBackgroundColorFade); }
            // A fade colour that fails to parse falls back to Transparent, matching the
            // constructor default.
            set { TileBackgroundColorFade = NGColor.ConvertWebColorToRGB(value, Colors.Transparent); }
        }

        public Color TileCaptionColor { get; set; }

        [NGObjectMappedProperty("tilecaptioncolor", NGProperty.PropertyTypes.TypeString, Domain = DomainParagraphTilePictureAside)]
        public string TileCaptionColorVerbose
        {
            get { return NGColor.ConvertRGBToWebColor(TileCaptionColor); }
            // Unreadable caption and summary colours fall back to White, while new paragraphs
            // start with the darker constructor colour.
            set { TileCaptionColor = NGColor.ConvertWebColorToRGB(value, Colors.White); }
        }

        [NGObjectMappedProperty("tilecaptionsize", NGProperty.PropertyTypes.TypeInt, Domain = DomainParagraphTilePictureAside)]
        public int TileCaptionSize { get; set; }

        [NGObjectMappedProperty("tilecaptionbold", NGProperty.PropertyTypes.TypeBool, Domain = DomainParagraphTilePictureAside)]
        public bool TileCaptionBold { get; set; }

        [NGObjectMappedProperty("tilecaptionuppercase", NGProperty.PropertyTypes.TypeBool, Domain = DomainParagraphTilePictureAside)]
        public bool TileCaptionUppercase { get; set; }

        public Alignments TileCaptionAlignment { get; set; }

        [NGObjectMappedProperty("tilecaptionalignment", NGProperty.PropertyTypes.TypeString, Domain = DomainParagraphTilePictureAside)]
        public string TileCaptionAlignmentVerbose
        {
            get { return TileCaptionAlignment.EnumToString(); }
            // Both alignment wrappers fall back to Left, matching the constructor defaults.
            set { TileCaptionAlignment = value.StringToEnum<Alignments>(Alignments.Left); }
        }

        public Color TileSummaryColor { get; set; }

        [NGObjectMappedProperty("tilesummarycolor", NGProperty.PropertyTypes.TypeString, Domain = DomainParagraphTilePictureAside)]
        public string TileSummaryColorVerbose
        {
            get { return NGColor.ConvertRGBToWebColor(TileSummaryColor); }
            set { TileSummaryColor = NGColor.ConvertWebColorToRGB(value, Colors.White); }
        }

        [NGObjectMappedProperty("tilesummarysize", NGProperty.PropertyTypes.TypeInt, Domain = DomainParagraphTilePictureAside)]
        public int TileSummarySize { get; set; }

        [NGObjectMappedProperty("tilesummarybold", NGProperty.PropertyTypes.TypeBool, Domain = DomainParagraphTilePictureAside)]
        public bool TileSummaryBold { get; set; }

        [NGObjectMappedProperty("tilesummaryuppercase", NGProperty.PropertyTypes.TypeBool, Domain = DomainParagraphTilePictureAside)]
        public bool TileSummaryUppercase { get; set; }

        public Alignments TileSummaryAlignment { get; set; }

        [NGObjectMappedProperty("tilesummaryalignment", NGProperty.PropertyTypes.TypeString, Domain = DomainParagraphTilePictureAside)]
        public string TileSummaryAlignmentVerbose
        {
            get { return TileSummaryAlignment.EnumToString(); }
            set { TileSummaryAlignment = value.StringToEnum<Alignments>(Alignments.Left); }
        }


        /// <summary>
        /// This is a public field rather than a property. Only TileRatioDesktopVerbose is mapped,
        /// and EditorControlDefault uses this value as the selector's crop ratio.
        /// </summary>
        public NGPicture.CropSetting.CropRatios TileRatioDesktop;

        [NGObjectMappedProperty("tileratiodesktop", NGProperty.PropertyTypes.TypeString, Domain = DomainParagraphTilePictureAside)]
        public string TileRatioDesktopVerbose
        {
            get => TileRatioDesktop.EnumToString();
            // Unreadable text falls back to Ratio3by2 for desktop, while the mobile wrapper falls
            // back to Ratio4by3. Both match the constructor defaults.
            set => TileRatioDesktop = NG.StringToEnum<NGPicture.CropSetting.CropRatios>(value, NGPicture.CropSetting.CropRatios.Ratio3by2);
        }


        public NGPicture.CropSetting.CropRatios TileRatioMobile;

        [NGObjectMappedProperty("tileratiomobile", NGProperty.PropertyTypes.TypeString, Domain = DomainParagraphTilePictureAside)]
        public string TileRatioMobileVerbose
        {
            get => TileRatioMobile.EnumToString();
            set => TileRatioMobile = NG.StringToEnum<NGPicture.CropSetting.CropRatios>(value, NGPicture.CropSetting.CropRatios.Ratio4by3);
        }

        /// <summary>
        /// The layout is stored by its enum text and also mirrored into PreviewData, both by the
        /// constructor and by the editor.
        /// </summary>
        public Layouts TileLayout { get; set; }

        [NGObjectMappedProperty("tilelayout", NGProperty.PropertyTypes.TypeString, Domain = DomainParagraphTilePictureAside)]
        public string TileLayoutVerbose
        {
            get => TileLayout.EnumToString();
            set { TileLayout = value.StringToEnum<Layouts>(Layouts.PictureLeftTextRightBottom); }
        }


        //  ##################################  CONSTRUCTOR    ##############################

        public NGPluginParagraphTilePictureAside() : base()
        {
            // PluginName matches the factory's Name string.
            PluginName = "NGPluginParagraphTilePictureAside";

            // A new paragraph starts with an empty picture UID, meaning no picture is chosen until
            // one is picked or dropped.
            PictureUID = "";
            SelectedLink = new NGLink();
            // New paragraphs default to Enlarge, which differs from the DoNothing fallback used
            // when stored text is unreadable.
            ClickBehaviour = NGPicture.PictureClickBehaviours.Enlarge;
            UseLocalCaption = false;
            LocalCaption = "";
            LocalSummary = "";

            // These are the defaults for a new paragraph. Loaded paragraphs replace them through
            // the Verbose setters.
            TileShadow = 0;
            TileRoundedCorners = 30;
            TileRatioDesktop = NGPicture.CropSetting.CropRatios.Ratio3by2;
            TileRatioMobile = NGPicture.CropSetting.CropRatios.Ratio4by3;
            TilePadding = 30;
            TileOverlap = 30;
            TileAsideWidth = 50;
            TileHover = false;
            TileBackgroundColor = Color.FromRgb(0xF4, 0xF4, 0xF4);
            TileBackgroundColorFade = Colors.Transparent;
            TileCaptionColor = Color.FromRgb(0x24, 0x24, 0x24);
            TileCaptionSize = 22;
            TileCaptionBold = true;
            TileCaptionUppercase = false;
            TileCaptionAlignment = Alignments.Left;
            TileSummaryColor = Color.FromRgb(0x24, 0x24, 0x24);
            TileSummarySize = 16;
            TileSummaryBold = false;
            TileSummaryUppercase = false;
            TileSummaryAlignment = Alignments.Left;

            TileLayout = Layouts.PictureLeftTextRightBottom;
            // PreviewData is set here so the preview shows a layout even before the editor has
            // saved anything.
            PreviewData = Layouts.PictureLeftTextRightBottom.EnumToString();

        }

        //  ##################################  aLIGNMENTs    ##############################


        public enum Alignments
        {
            Left,
            Center,
            Right,
            Justify
        }

        /// <summary>
        /// These names are persisted through TileLayoutVerbose and PreviewData, so renaming one
        /// makes stored values fall back to PictureLeftTextRightBottom.
        /// </summary>
        public enum Layouts
        {
            PictureLeftTextRightBottom,
            PictureRightTextLeftBottom,
            PictureLeftTextRightTop,
            PictureRightTextLeftTop
        }

        //  ##################################  CLONE    ##############################
        public override NGObjectMapped Clone()
        {
            // The new instance first gets the constructor defaults, then CloneTo copies this
            // paragraph's values onto it.
            NGPluginParagraphTilePictureAside clone = new NGPluginParagraphTilePictureAside();
            CloneTo(clone);
            return clone;
        }

        //  ##################################  PREVIEW & DRAG DROP    ##############################

        public override FrameworkElement CreatePreview()
        {
            Preview preview = new Preview();
            // A binding is used instead of a one-time copy, so the preview is tied to this
            // paragraph's PreviewData.
            preview.SetBinding(Preview.PreviewDataProperty, new System.Windows.Data.Binding("PreviewData") { Source = this });
            return preview;
        }

        /// <summary>
        /// The picture UID is offered in two forms: as a one-item manual bouquet under
        /// "NGPictureBouquet", and as a plain string under "NGPicture".
        /// </summary>
        public override IDataObject GetRelatedData()
        {
            DataObject data = new DataObject();

            NGBouquet newBouquet = new NGBouquet();
            // The bouquet holds exactly one item, this paragraph's picture. Its empty second
            // argument is passed as shown.
            NGBouquetItem item1 = new NGBouquetItem(PictureUID, "", "NGPicture");
            newBouquet.Items.Add(item1);
            newBouquet.ItemSource = NGBouquet.ItemSources.Manual;

            data.SetData("NGPictureBouquet", newBouquet);
            data.SetData("NGPicture", PictureUID);

            return data;
        }

        /// <summary>
        /// Both checks run in order. If an object carries both a single moved picture and an
        /// "NGPicture" string, the string is applied second and wins.
        /// </summary>
        public override void ApplyDraggedData(IDataObject draggedObject) // Preview Drop
        {
            DragDataMovableMulti data = draggedObject.GetData(typeof(DragDataMovableMulti)) as DragDataMovableMulti;

            // This matches the factory's HandleDragOver rule: exactly one moved object, and it
            // must be a picture.
            if (data != null && data.MovedObjects.Count == 1 && data.MovedObjects[0].ObjectClass == NGObjectMapped.GetObjectClass(typeof(NGPicture)))
            {
                PictureUID = data.MovedObjects[0].ObjectUID;
            }

            string picture = draggedObject.GetData("NGPicture") as string; // Dropping a picture from file explorer ...
            if (picture != null)
                PictureUID = picture;

        }

    }
}
