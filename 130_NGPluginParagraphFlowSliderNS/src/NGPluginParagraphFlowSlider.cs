/*
 * Holds the stored state of a flow slider paragraph: the picture selection (items source, sort
 * mode, parent UID and items XML) and the layout options. Each persisted value is an
 * NGObjectMappedProperty in the paragraphflowslider domain. Enum and color values live in plain
 * fields and are persisted through string Verbose wrapper properties that convert on read and
 * write. The class also supports cloning, a preview element, and drag and drop: it exports its
 * pictures as an NGPictureBouquet and takes in either that format or a multi-object move.
 */
using System.Windows;
using System.Windows.Media;
using ZalvaRo;
using ZalvaRo.UI;

namespace NGPluginParagraphFlowSliderNS
{
    /// <summary>
    /// Plugin.
    /// </summary>
    [NGObjectMappedAttribute("NGPluginParagraph")]
    public class NGPluginParagraphFlowSlider : NGPluginParagraph
    {
        /// <summary>
        /// The domain for every mapped property here; the literal written on the items properties
        /// has the same value.
        /// </summary>
        public const string DomainParagraphFlowSlider = "paragraphflowslider";

        #region "Constructor"

        /// <summary>
        /// Defaults for a new paragraph; Crop, ItemsSource, SortMode and ColorFrame match the
        /// fallbacks that their Verbose setters use for unreadable stored strings.
        /// </summary>
        public NGPluginParagraphFlowSlider() : base()
        {
            // Must equal the factory's Name.
            PluginName = "NGPluginParagraphFlowSlider";
            ItemsSource = NGBouquet.ItemSources.Manual;
            SortMode = NGBouquet.SortModes.Natural;
            ItemsParentUID = "";
            Items = "";
            Crop = NGPicture.CropSetting.CropRatios.Ratio4by3;
            SizeToScreen = true;
            Panorama = true;
            ShowNav = true;
            ShowBullets = true;
            // Delay 5 and HeightPercent 90 are the slider positions the WindowConfig dialog first
            // shows for a new paragraph.
            Delay = 5;
            DarkMode = false;
            NavStyle = "default";
            HeightPercent = 90;
            ColorFrame = Colors.Transparent;
            ShowCaptions = true;
        }

        /// <summary>
        /// This is stored through CropVerbose as a string. An unknown or empty string loads as
        /// Ratio4by3.
        /// </summary>
        public NGPicture.CropSetting.CropRatios Crop;
        

        [NGObjectMappedProperty("crop", NGProperty.PropertyTypes.TypeString, Domain = DomainParagraphFlowSlider)]
        public string CropVerbose
        {
            get
            {
                return NG.EnumToString(Crop);
            }
            set
            {
                // Unparseable values fall back to Ratio4by3, the same value the constructor sets,
                // so a missing setting and a bad one behave the same.
                Crop = NG.StringToEnum(value, NGPicture.CropSetting.CropRatios.Ratio4by3);
            }
        }

        [NGObjectMappedProperty("panorama", NGProperty.PropertyTypes.TypeBool, Domain = DomainParagraphFlowSlider)]
        public bool Panorama { get; set; }

        [NGObjectMappedProperty("shownav", NGProperty.PropertyTypes.TypeBool, Domain = DomainParagraphFlowSlider)]
        public bool ShowNav { get; set; }

        [NGObjectMappedProperty("showcaptions", NGProperty.PropertyTypes.TypeBool, Domain = DomainParagraphFlowSlider)]
        public bool ShowCaptions { get; set; }


        [NGObjectMappedProperty("showbullets", NGProperty.PropertyTypes.TypeBool, Domain = DomainParagraphFlowSlider)]
        public bool ShowBullets { get; set; }

        [NGObjectMappedProperty("darkmode", NGProperty.PropertyTypes.TypeBool, Domain = DomainParagraphFlowSlider)]
        public bool DarkMode { get; set; }

        [NGObjectMappedProperty("sizetoscreen", NGProperty.PropertyTypes.TypeBool, Domain = DomainParagraphFlowSlider)]
        public bool SizeToScreen { get; set; }


        [NGObjectMappedProperty("delay", NGProperty.PropertyTypes.TypeInt, Domain = DomainParagraphFlowSlider)]
        public int Delay { get; set; }

        [NGObjectMappedProperty("heightpercent", NGProperty.PropertyTypes.TypeInt, Domain = DomainParagraphFlowSlider)]
        public int HeightPercent { get; set; }

        [NGObjectMappedProperty("navstyle", NGProperty.PropertyTypes.TypeString, Domain = DomainParagraphFlowSlider)]
        public string NavStyle { get; set; }

        [NGObjectMappedProperty("colorframe", NGProperty.PropertyTypes.TypeString, Domain = DomainParagraphFlowSlider)]
        public string ColorFrameVerbose
        {
            get
            {
                // Stored as a web color string; reading back an unparseable string yields
                // Colors.Transparent, which is also the constructor default.
                return NGColor.ConvertRGBToWebColor(ColorFrame);
            }
            set
            {
                ColorFrame = NGColor.ConvertWebColorToRGB(value, Colors.Transparent);
            }
        }

        /// <summary>
        /// Not mapped itself; it is persisted only through ColorFrameVerbose.
        /// </summary>
        public Color ColorFrame;

        /// <summary>
        /// Same pattern as CropVerbose: the enum is stored as text, and unknown text falls back to
        /// Manual, as in a new paragraph.
        /// </summary>
        [NGObjectMappedProperty("itemssource", NGProperty.PropertyTypes.TypeString, Domain = "paragraphflowslider")]
        public string ItemsSourceVerbose
        {
            get
            {
                return NG.EnumToString(ItemsSource);
            }
            set
            {
                ItemsSource = NG.StringToEnum(value, NGBouquet.ItemSources.Manual);
            }
        }
        public NGBouquet.ItemSources ItemsSource;


        /// <summary>
        /// Unknown text falls back to Natural, the constructor default.
        /// </summary>
        [NGObjectMappedProperty("sortmode", NGProperty.PropertyTypes.TypeString, Domain = "paragraphflowslider")]
        public string SortModeVerbose
        {
            get
            {
                return NG.EnumToString(SortMode);
            }
            set
            {
                SortMode = NG.StringToEnum(value, NGBouquet.SortModes.Natural);
            }
        }
        public NGBouquet.SortModes SortMode;

        [NGObjectMappedProperty("itemsparentuid", NGProperty.PropertyTypes.TypeUID, Domain = "paragraphflowslider")]
        public string ItemsParentUID { get; set; }

        /// <summary>
        /// Holds the XML form produced by NGBouquet.ItemsXML; it is empty for a new paragraph.
        /// </summary>
        [NGObjectMappedProperty("items", NGProperty.PropertyTypes.TypeText, Domain = "paragraphflowslider")]
        public string Items { get; set; }

        #endregion "Constructor"
        #region "Clone"

        public override NGObjectMapped Clone()
        {
            // The new instance first receives the constructor defaults, and CloneTo then fills it
            // from this object.
            NGPluginParagraphFlowSlider plugin = new NGPluginParagraphFlowSlider();
            CloneTo(plugin);
            return plugin;
        }

        #endregion "Clone"
        #region "Preview"

        public override System.Windows.FrameworkElement CreatePreview()
        {
            return new Preview();
        }

        #endregion "Preview"
        #region "DragDrop"

        /// <summary>
        /// Packs the picture selection into an NGBouquet under the NGPictureBouquet format, the
        /// same format that HandleDragOver accepts and ApplyDraggedData reads, so the pictures can
        /// be dragged onto another slider. Layout settings are not included.
        /// </summary>
        public override System.Windows.IDataObject GetRelatedData()
        {
            DataObject dataObject = new DataObject();
            NGBouquet bouquet = new NGBouquet();
            bouquet.ItemsXML = Items;
            bouquet.ItemSource = ItemsSource;
            bouquet.SortMode = SortMode;
            bouquet.ParentUID = ItemsParentUID;
            dataObject.SetData("NGPictureBouquet", bouquet);
            return dataObject;
        }

        public override void ApplyDraggedData(System.Windows.IDataObject draggedObject)
        {
            // Unlike HandleDragOver, this dereferences draggedObject without a null check, and the
            // 3-to-10 picture limit is not checked again here.
            DragDataMovableMulti moveData = draggedObject.GetData(typeof(DragDataMovableMulti)) as DragDataMovableMulti;
            if (moveData != null)
            {
                // NGBouquet builds the selection from the moved objects.
                NGBouquet bouquetTemp = new NGBouquet(moveData.MovedObjects);
                ItemsSource = bouquetTemp.ItemSource;
                SortMode = bouquetTemp.SortMode;
                ItemsParentUID = bouquetTemp.ParentUID;
                Items = bouquetTemp.ItemsXML;
            }
            // Checked after the move data, so when both formats are present the bouquet's values
            // win; with neither format, the paragraph stays unchanged.
            NGBouquet bouquet = draggedObject.GetData("NGPictureBouquet") as NGBouquet;
            if (bouquet != null)
            {
                Items = bouquet.ItemsXML;
                ItemsSource = bouquet.ItemSource;
                SortMode = bouquet.SortMode;
                ItemsParentUID = bouquet.ParentUID;
            }
        }
        #endregion
    }
}
