/*
 * Holds a touch-slider paragraph's settings: the picture bouquet (source, sort mode, parent UID,
 * items XML) and layout values (crop, panorama, navigation, colors). Enum and Color fields are
 * public for direct use, while paired string properties carry the mapping attributes that store
 * them as text in the "paragraphtouchslider" domain, converting on each get and set with a default
 * for unreadable values. Drag and drop uses one format name, "NGPictureBouquet": GetRelatedData
 * packs the bouquet under it, and ApplyDraggedData reads it back next to multi-object drags.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using ZalvaRo;


namespace NGPluginParagraphTouchSliderNS
{
    [NGObjectMapped("NGPluginParagraph")]
    public class NGPluginParagraphTouchSlider : NGPluginParagraph
    {
        #region Constants (1)

        /// <summary>
        /// Domain under which every mapped property of this class is stored.
        /// </summary>
        public const string DomainParagraphTouchSlider = "paragraphtouchslider";
        #endregion

        #region Fields (8)


        /// <summary>
        /// Not mapped itself; saved through CropVerbose.
        /// </summary>
        public NGPicture.CropSetting.CropRatios Crop;

        /// <summary>
        /// Colors are saved as web color strings through the matching Verbose properties.
        /// </summary>
        public Color ColorA;
        public Color ColorFrame;
        public Color ColorB;

        /// <summary>
        /// Bouquet fields, saved through ItemsSourceVerbose and SortModeVerbose.
        /// </summary>
        public NGBouquet.ItemSources ItemsSource;
        public NGBouquet.SortModes SortMode;


        #endregion

        #region Properties (17)


        [NGObjectMappedProperty("crop", NGProperty.PropertyTypes.TypeString, Domain = DomainParagraphTouchSlider)]
        public string CropVerbose
        {
            // An unrecognised stored string falls back to RatioUnknown instead of failing.
            get { return NG.EnumToString(Crop); }
            set { Crop = NG.StringToEnum<NGPicture.CropSetting.CropRatios>(value, NGPicture.CropSetting.CropRatios.RatioUnknown); }
        }

        [NGObjectMappedProperty("panorama", NGProperty.PropertyTypes.TypeBool, Domain = DomainParagraphTouchSlider)]
        public bool Panorama { get; set; }

        [NGObjectMappedProperty("shownav", NGProperty.PropertyTypes.TypeBool, Domain = DomainParagraphTouchSlider)]
        public bool ShowNav { get; set; }

        [NGObjectMappedProperty("navstyle", NGProperty.PropertyTypes.TypeString, Domain = DomainParagraphTouchSlider)]
        public string NavStyle { get; set; }

        /// <summary>
        /// Round-trips through web color text; a value that cannot be converted becomes grey
        /// 85,85,85, the same as the constructor default.
        /// </summary>
        [NGObjectMappedProperty("colora", NGProperty.PropertyTypes.TypeString, Domain = DomainParagraphTouchSlider)]
        public string ColorAVerbose
        {
            get
            {
                return NGColor.ConvertRGBToWebColor(ColorA);
            }
            set
            {
                ColorA = NGColor.ConvertWebColorToRGB(value, Color.FromRgb(85, 85, 85));
            }
        }

        /// <summary>
        /// Text that cannot be converted becomes transparent, matching the constructor default.
        /// </summary>
        [NGObjectMappedProperty("colorframe", NGProperty.PropertyTypes.TypeString, Domain = DomainParagraphTouchSlider)]
        public string ColorFrameVerbose
        {
            get
            {
                return NGColor.ConvertRGBToWebColor(ColorFrame);
            }
            set
            {
                ColorFrame = NGColor.ConvertWebColorToRGB(value, System.Windows.Media.Colors.Transparent);
            }
        }

        [NGObjectMappedProperty("colorb", NGProperty.PropertyTypes.TypeString, Domain = DomainParagraphTouchSlider)]
        public string ColorBVerbose
        {
            get
            {
                return NGColor.ConvertRGBToWebColor(ColorB);
            }
            set
            {
                ColorB = NGColor.ConvertWebColorToRGB(value, Color.FromRgb(85, 85, 85));
            }
        }

        [NGObjectMappedProperty("itemssource", NGProperty.PropertyTypes.TypeString, Domain = DomainParagraphTouchSlider)]
        public string ItemsSourceVerbose
        {
            get { return NG.EnumToString(ItemsSource); }
            // An unknown source falls back to Manual, which matches the constructor default.
            set { ItemsSource = NG.StringToEnum<NGBouquet.ItemSources>(value, NGBouquet.ItemSources.Manual); }
        }

        [NGObjectMappedProperty("sortmode", NGProperty.PropertyTypes.TypeString, Domain = DomainParagraphTouchSlider)]
        public string SortModeVerbose
        {
            get { return NG.EnumToString(SortMode); }
            // Falls back to Natural, the constructor default.
            set { SortMode = NG.StringToEnum<NGBouquet.SortModes>(value, NGBouquet.SortModes.Natural); }
        }

        /// <summary>
        /// Stored with the UID property type rather than as plain text.
        /// </summary>
        [NGObjectMappedProperty("itemsparentuid", NGProperty.PropertyTypes.TypeUID, Domain = DomainParagraphTouchSlider)]
        public string ItemsParentUID { get; set; }

        /// <summary>
        /// Bouquet items as XML text, stored as a text property; empty after construction.
        /// </summary>
        [NGObjectMappedProperty("items", NGProperty.PropertyTypes.TypeText, Domain = DomainParagraphTouchSlider)]
        public string Items { get; set; }

        #endregion

        #region Methods (4)

        /// <summary>
        /// CloneTo fills the new instance from this one.
        /// </summary>
        public override NGObjectMapped Clone()
        {
            NGPluginParagraphTouchSlider clone = new NGPluginParagraphTouchSlider();

            CloneTo(clone);

            return clone;
        }


        public override FrameworkElement CreatePreview()
        {
            return new Preview();
        }

        /// <summary>
        /// Packs the bouquet fields into a new NGBouquet under the format name that the factory's
        /// HandleDragOver accepts and ApplyDraggedData reads.
        /// </summary>
        public override IDataObject GetRelatedData()
        {
            
            DataObject dataObject = new DataObject();
            NGBouquet bouquet = new NGBouquet();
            bouquet.ItemsXML = this.Items;
            bouquet.ItemSource = this.ItemsSource;
            bouquet.SortMode = this.SortMode;
            bouquet.ParentUID = this.ItemsParentUID;
            
            dataObject.SetData("NGPictureBouquet", bouquet);
            return dataObject;
        }

        /// <summary>
        /// Both formats are checked in order; if a drag carries both, the bouquet read second
        /// overwrites the values taken from the moved objects. If it carries neither, the paragraph
        /// keeps its current values.
        /// </summary>
        public override void ApplyDraggedData(IDataObject draggedObject)
        {
            ZalvaRo.UI.DragDataMovableMulti draggedData = draggedObject.GetData(typeof(ZalvaRo.UI.DragDataMovableMulti)) as ZalvaRo.UI.DragDataMovableMulti;
            if (draggedData != null)
            {
                // NGBouquet derives source, sort mode, parent UID and items XML from the moved
                // objects.
                NGBouquet bouquet = new NGBouquet(draggedData.MovedObjects);
                ItemsSource = bouquet.ItemSource;
                SortMode = bouquet.SortMode;
                ItemsParentUID = bouquet.ParentUID;
                Items = bouquet.ItemsXML;
            }

            NGBouquet droppedBouquet = draggedObject.GetData("NGPictureBouquet") as NGBouquet;
            if (droppedBouquet != null)
            {
                Items = droppedBouquet.ItemsXML;
                ItemsSource = droppedBouquet.ItemSource;
                SortMode = droppedBouquet.SortMode;
                ItemsParentUID = droppedBouquet.ParentUID;
            }
        }
        #endregion
        #region Constructors (1)

        /// <summary>
        /// Konstruktor der Klasse
        /// </summary>        
        public NGPluginParagraphTouchSlider()
        {
            // The Verbose setters fall back to these same values for ItemsSource, SortMode, Crop
            // and the colors, so an unreadable stored value ends up equal to a new paragraph's
            // default.
            PluginName = "NGPluginParagraphTouchSlider";
            ItemsSource = NGBouquet.ItemSources.Manual;
            SortMode = NGBouquet.SortModes.Natural;
            ItemsParentUID = "";
            Items = "";
            this.Crop = NGPicture.CropSetting.CropRatios.RatioUnknown;
            Panorama = false;
            ShowNav = true;
            NavStyle = "default";

            ColorA = Color.FromRgb(85,85,85);
            ColorB = Color.FromRgb(85,85,85);
            ColorFrame = System.Windows.Media.Colors.Transparent;
        }
        #endregion
    }
}
