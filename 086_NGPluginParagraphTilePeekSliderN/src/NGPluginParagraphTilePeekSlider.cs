/*
 * Stores a tile peek slider paragraph's items and display options and sets defaults for a new one.
 * The constructor assigns every option, for example a 4:3 desktop and 1:1 mobile crop, a 30 tile
 * margin and white captions, navigation and bullets. Properties marked NGObjectMappedProperty are
 * persisted under the paragraph's domain. Enum and Color values are persisted only through the
 * string Verbose wrappers, which convert in both directions and fall back to a fixed value when a
 * stored string does not convert. GetRelatedData packs the item selection into an
 * "NGPictureBouquet" entry, and ApplyDraggedData reads that same format back, so a paragraph's
 * images can be carried to another paragraph.
 */
using ZalvaRo;
using System.Windows;
using System.Windows.Media;
using System.Windows.Controls;

namespace NGPluginParagraphTilePeekSliderNS
{
    /// <summary>
    /// This is the main class of the plugin which has to implement the necessary methods.
    /// It has to be public and not abstract and needs the NGObjectMappedAttribute to assign
    /// it("NGPluginParagraph") to it.
    /// </summary>
    [NGObjectMapped("NGPluginParagraph")]
    public class NGPluginParagraphTilePeekSlider : NGPluginParagraph
    {
        /// <summary>
        /// Every mapped property in this class names this domain.
        /// </summary>
        public const string DomainParagraphTilePeekSlider = "paragraphtilepeekslider";

        public NGPluginParagraphTilePeekSlider() : base()
        {
            // Same text as the factory's Name.
            PluginName = "NGPluginParagraphTilePeekSlider";
            CropRatioDesktop = NGPicture.CropSetting.CropRatios.Ratio4by3;
            CropRatioMobile = NGPicture.CropSetting.CropRatios.Ratio1by1;
            Panorama = false;
            NavStyle = "chevron";
            NavWidth = 11;
            BulletStyle = "circle";
            TileRoundedCorners = 15;
            TileMargin = 30;
            TileShadow = 0;
            TileCaptionColor = Color.FromRgb(255, 255, 255);
            TileCaptionSize = 22;
            TileCaptionBold = true;
            TileCaptionUppercase = false;
            ShowCaptions = true;
            NavColor = Color.FromRgb(255, 255, 255);
            BulletColor = Color.FromRgb(255, 255, 255);
            ItemsSource = NGBouquet.ItemSources.Manual;
            SortMode = NGBouquet.SortModes.NameDesc;
            // Empty parent UID and items XML mean a new paragraph starts with no pictures.
            ItemsParentUID = "";
            Items = "";
        }

        [NGObjectMappedProperty("tileroundedcorners", NGProperty.PropertyTypes.TypeInt, Domain = DomainParagraphTilePeekSlider)]
        public int TileRoundedCorners { get; set; }

        [NGObjectMappedProperty("tilemargin", NGProperty.PropertyTypes.TypeInt, Domain = DomainParagraphTilePeekSlider)]
        public int TileMargin { get; set; }

        [NGObjectMappedProperty("tileshadow", NGProperty.PropertyTypes.TypeInt, Domain = DomainParagraphTilePeekSlider)]
        public int TileShadow { get; set; }

        /// <summary>
        /// Plain field with no mapping attribute; it is stored only through
        /// CropRatioDesktopVerbose.
        /// </summary>
        public NGPicture.CropSetting.CropRatios CropRatioDesktop;

        [NGObjectMappedProperty("cropratiodesktop", NGProperty.PropertyTypes.TypeString, Domain = DomainParagraphTilePeekSlider)]
        public string CropRatioDesktopVerbose
        {
            get { return NG.EnumToString(CropRatioDesktop); }
            // A stored string that does not convert yields Ratio4by3, the same value the
            // constructor uses.
            set { CropRatioDesktop = NG.StringToEnum<NGPicture.CropSetting.CropRatios>(value, NGPicture.CropSetting.CropRatios.Ratio4by3); }
        }

        public NGPicture.CropSetting.CropRatios CropRatioMobile;

        [NGObjectMappedProperty("cropratiomobile", NGProperty.PropertyTypes.TypeString, Domain = DomainParagraphTilePeekSlider)]
        public string CropRatioMobileVerbose
        {
            get { return NG.EnumToString(CropRatioMobile); }
            // An unconvertible string yields Ratio1by1, matching the constructor's mobile default.
            set { CropRatioMobile = NG.StringToEnum<NGPicture.CropSetting.CropRatios>(value, NGPicture.CropSetting.CropRatios.Ratio1by1); }
        }

        public NGBouquet.ItemSources ItemsSource;

        [NGObjectMappedProperty("itemssource", NGProperty.PropertyTypes.TypeString, Domain = DomainParagraphTilePeekSlider)]
        public string ItemsSourceVerbose
        {
            get { return NG.EnumToString(ItemsSource); }
            // An unconvertible string yields the enum's default value, while the constructor
            // starts a new paragraph at Manual.
            set { ItemsSource = NG.StringToEnum<NGBouquet.ItemSources>(value, default(NGBouquet.ItemSources)); }
        }

        [NGObjectMappedProperty("panorama", NGProperty.PropertyTypes.TypeBool, Domain = DomainParagraphTilePeekSlider)]
        public bool Panorama { get; set; }

        public NGBouquet.SortModes SortMode;

        [NGObjectMappedProperty("sortmode", NGProperty.PropertyTypes.TypeString, Domain = DomainParagraphTilePeekSlider)]
        public string SortModeVerbose
        {
            get { return NG.EnumToString(SortMode); }
            // An unconvertible string yields NameAsc, whereas a new paragraph starts with
            // NameDesc.
            set { SortMode = NG.StringToEnum<NGBouquet.SortModes>(value, NGBouquet.SortModes.NameAsc); }
        }

        /// <summary>
        /// Mapped as a UID; it is copied to and from NGBouquet.ParentUID.
        /// </summary>
        [NGObjectMappedProperty("itemsparentuid", NGProperty.PropertyTypes.TypeUID, Domain = DomainParagraphTilePeekSlider)]
        public string ItemsParentUID { get; set; }

        /// <summary>
        /// Mapped as text because it holds the bouquet's items XML rather than a short value.
        /// </summary>
        [NGObjectMappedProperty("items", NGProperty.PropertyTypes.TypeText, Domain = DomainParagraphTilePeekSlider)]
        public string Items { get; set; }

        [NGObjectMappedProperty("navstyle", NGProperty.PropertyTypes.TypeString, Domain = DomainParagraphTilePeekSlider)]
        public string NavStyle { get; set; }

        [NGObjectMappedProperty("navwidth", NGProperty.PropertyTypes.TypeInt, Domain = DomainParagraphTilePeekSlider)]
        public int NavWidth { get; set; }

        [NGObjectMappedProperty("bulletstyle", NGProperty.PropertyTypes.TypeString, Domain = DomainParagraphTilePeekSlider)]
        public string BulletStyle { get; set; }

        [NGObjectMappedProperty("tilecaptioncolor", NGProperty.PropertyTypes.TypeString, Domain = DomainParagraphTilePeekSlider)]
        public string TileCaptionColorVerbose
        {
            get { return NGColor.ConvertRGBToWebColor(TileCaptionColor); }
            // Colors are stored as web color strings; a string ConvertWebColorToRGB cannot read
            // gives white. The same pattern is used for NavColor and BulletColor.
            set { TileCaptionColor = NGColor.ConvertWebColorToRGB(value, Colors.White); }
        }

        public Color TileCaptionColor { get; set; }

        [NGObjectMappedProperty("tilecaptionsize", NGProperty.PropertyTypes.TypeInt, Domain = DomainParagraphTilePeekSlider)]
        public int TileCaptionSize { get; set; }

        [NGObjectMappedProperty("tilecaptionbold", NGProperty.PropertyTypes.TypeBool, Domain = DomainParagraphTilePeekSlider)]
        public bool TileCaptionBold { get; set; }

        [NGObjectMappedProperty("tilecaptionuppercase", NGProperty.PropertyTypes.TypeBool, Domain = DomainParagraphTilePeekSlider)]
        public bool TileCaptionUppercase { get; set; }        

        /// <summary>
        /// Not mapped itself; persisted through NavColorVerbose below.
        /// </summary>
        public Color NavColor { get; set; }

        [NGObjectMappedProperty("navcolor", NGProperty.PropertyTypes.TypeString, Domain = DomainParagraphTilePeekSlider)]
        public string NavColorVerbose
        {
            get { return NGColor.ConvertRGBToWebColor(NavColor); }
            set { NavColor = NGColor.ConvertWebColorToRGB(value, Colors.White); }
        }

        public Color BulletColor { get; set; }

        [NGObjectMappedProperty("bulletcolor", NGProperty.PropertyTypes.TypeString, Domain = DomainParagraphTilePeekSlider)]
        public string BulletColorVerbose
        {
            get { return NGColor.ConvertRGBToWebColor(BulletColor); }
            set { BulletColor = NGColor.ConvertWebColorToRGB(value, Colors.White); }
        }

        [NGObjectMappedProperty("showcaptions", NGProperty.PropertyTypes.TypeBool, Domain = DomainParagraphTilePeekSlider)]
        public bool ShowCaptions { get; set; }

        public override NGObjectMapped Clone()
        {
            // Built through the constructor, so the new instance starts from the defaults before
            // CloneTo fills it.
            var clone = new NGPluginParagraphTilePeekSlider();
            CloneTo(clone);
            return clone;
        }

        public override FrameworkElement CreatePreview()
        {
            return new Preview();
        }

        public override void ApplyDraggedData(System.Windows.IDataObject draggedObject)
        {
            // Assumes draggedObject is not null; GetData is called on it without a check.
            ZalvaRo.UI.DragDataMovableMulti movedObjectsData = draggedObject.GetData(typeof(ZalvaRo.UI.DragDataMovableMulti)) as ZalvaRo.UI.DragDataMovableMulti;

            if (movedObjectsData != null)
            {
                // Items dragged from the application become a bouquet, and its four values replace
                // the paragraph's item selection.
                NGBouquet bouquet = new NGBouquet(movedObjectsData.MovedObjects);
                this.ItemsSource = bouquet.ItemSource;
                this.SortMode = bouquet.SortMode;
                this.ItemsParentUID = bouquet.ParentUID;
                this.Items = bouquet.ItemsXML;
            }

            // Checked even after the branch above, so when both formats are present the
            // NGPictureBouquet values are applied last and win. When neither is present, nothing
            // changes.
            NGBouquet tmpBouquet = draggedObject.GetData("NGPictureBouquet") as NGBouquet;
            if (tmpBouquet != null)
            {
                // Unlike the first branch, the bouquet's values are copied directly without
                // building a new NGBouquet.
                Items = tmpBouquet.ItemsXML;
                this.ItemsSource = tmpBouquet.ItemSource;
                this.SortMode = tmpBouquet.SortMode;
                this.ItemsParentUID = tmpBouquet.ParentUID;
            }
        }

        public override System.Windows.IDataObject GetRelatedData()
        {
            // Only the item selection is exported; display options such as colors and crop ratios
            // are not included.
            DataObject outData = new DataObject();
            NGBouquet tmpBouquet = new NGBouquet();
            tmpBouquet.ItemsXML = Items;
            tmpBouquet.ItemSource = ItemsSource;
            tmpBouquet.SortMode = SortMode;
            tmpBouquet.ParentUID = ItemsParentUID;
            // Uses the same format key that ApplyDraggedData reads and HandleDragOver accepts, so
            // data taken from this paragraph can be dropped on another slider paragraph.
            outData.SetData("NGPictureBouquet", tmpBouquet);
            return outData;
        }
    }
}
