/*
 * Stores a tile slider paragraph: its layout options and its picture selection, saved as mapped
 * properties in the "paragraphtileslider" domain. The crop ratios, item source and sort mode are
 * plain enum fields with no mapping. They are saved through string properties that convert to and
 * from enum text and fall back to a default when the text is not recognised. The constructor sets
 * the defaults a new paragraph starts with. Picture data moves in and out as an NGBouquet:
 * ApplyDraggedData takes it from a drop, and GetRelatedData offers it under "NGPictureBouquet",
 * the same format the factory accepts in HandleDragOver.
 */
using System.Windows;
using ZalvaRo;
using ZalvaRo.UI;

namespace NGPluginParagraphTileSliderNS
{
    [NGObjectMapped("NGPluginParagraph")]
    public class NGPluginParagraphTileSlider : NGPluginParagraph
    {
        /// <summary>
        /// Same text as the Domain value written out in each mapping attribute below. The
        /// attributes repeat the literal rather than use this constant, so a change here does not
        /// reach them.
        /// </summary>
        public const string DomainParagraphTileSlider = "paragraphtileslider";

        /// <summary>
        /// This field and the three enum fields below are saved only through their Verbose string
        /// properties.
        /// </summary>
        public NGPicture.CropSetting.CropRatios CropRatioDesktop;

        public NGPicture.CropSetting.CropRatios CropRatioMobile;

        public NGBouquet.ItemSources ItemsSource;

        public NGBouquet.SortModes SortMode;

        /// <summary>
        /// Items and ItemsParentUID start as empty strings, so on a new paragraph they are never
        /// null.
        /// </summary>
        public NGPluginParagraphTileSlider()
        {
            base.PluginName = "NGPluginParagraphTileSlider";
            CropRatioDesktop = NGPicture.CropSetting.CropRatios.Ratio16by9;
            CropRatioMobile = NGPicture.CropSetting.CropRatios.Ratio1by1;
            Panorama = false;
            NavStyle = "chevron";
            BulletStyle = "none";
            TileRoundedCorners = 15;
            TileGutter = 30;
            TileShadow = 0;
            UseLightbox = false;
            TouchGestures = true;
            ItemsSource = NGBouquet.ItemSources.ChildPictures;
            SortMode = NGBouquet.SortModes.Natural;
            ItemsParentUID = "";
            Items = "";
        }

        [NGObjectMappedProperty("tileroundedcorners", NGProperty.PropertyTypes.TypeInt, Domain = "paragraphtileslider")]
        public int TileRoundedCorners { get; set; }

        [NGObjectMappedProperty("tilegutter", NGProperty.PropertyTypes.TypeInt, Domain = "paragraphtileslider")]
        public int TileGutter { get; set; }

        [NGObjectMappedProperty("tileshadow", NGProperty.PropertyTypes.TypeInt, Domain = "paragraphtileslider")]
        public int TileShadow { get; set; }

        [NGObjectMappedProperty("uselightbox", NGProperty.PropertyTypes.TypeBool, Domain = "paragraphtileslider")]
        public bool UseLightbox { get; set; }

        [NGObjectMappedProperty("touchgestures", NGProperty.PropertyTypes.TypeBool, Domain = "paragraphtileslider")]
        public bool TouchGestures { get; set; }

        [NGObjectMappedProperty("cropratiodesktop", NGProperty.PropertyTypes.TypeString, Domain = "paragraphtileslider")]
        public string CropRatioDesktopVerbose
        {
            get
            {
                // Saved as enum text. The setter reads it back with NG.StringToEnum.
                return NG.EnumToString(CropRatioDesktop);
            }
            set
            {
                // An unrecognised stored value falls back to Ratio16by9, the same as the constructor
                // default.
                CropRatioDesktop = NG.StringToEnum(value, NGPicture.CropSetting.CropRatios.Ratio16by9);
            }
        }

        [NGObjectMappedProperty("cropratiomobile", NGProperty.PropertyTypes.TypeString, Domain = "paragraphtileslider")]
        public string CropRatioMobileVerbose
        {
            get
            {
                return NG.EnumToString(CropRatioMobile);
            }
            set
            {
                // An unrecognised stored value falls back to Ratio1by1, matching the
                // constructor default.
                CropRatioMobile = NG.StringToEnum(value, NGPicture.CropSetting.CropRatios.Ratio1by1);
            }
        }

        [NGObjectMappedProperty("itemssource", NGProperty.PropertyTypes.TypeString, Domain = "paragraphtileslider")]
        public string ItemsSourceVerbose
        {
            get
            {
                return NG.EnumToString(ItemsSource);
            }
            set
            {
                // Unknown or empty stored text falls back to Manual, while a freshly
                // constructed paragraph starts with ChildPictures; loading and constructing therefore
                // disagree on the default.
                ItemsSource = NG.StringToEnum(value, NGBouquet.ItemSources.Manual);
            }
        }

        [NGObjectMappedProperty("panorama", NGProperty.PropertyTypes.TypeBool, Domain = "paragraphtileslider")]
        public bool Panorama { get; set; }

        [NGObjectMappedProperty("sortmode", NGProperty.PropertyTypes.TypeString, Domain = "paragraphtileslider")]
        public string SortModeVerbose
        {
            get
            {
                return NG.EnumToString(SortMode);
            }
            set
            {
                // An unrecognised stored value falls back to Natural.
                SortMode = NG.StringToEnum(value, NGBouquet.SortModes.Natural);
            }
        }

        [NGObjectMappedProperty("itemsparentuid", NGProperty.PropertyTypes.TypeUID, Domain = "paragraphtileslider")]
        public string ItemsParentUID { get; set; }

        /// <summary>
        /// Holds the bouquet's item XML, copied to and from NGBouquet.ItemsXML.
        /// </summary>
        [NGObjectMappedProperty("items", NGProperty.PropertyTypes.TypeText, Domain = "paragraphtileslider")]
        public string Items { get; set; }

        [NGObjectMappedProperty("navstyle", NGProperty.PropertyTypes.TypeString, Domain = "paragraphtileslider")]
        public string NavStyle { get; set; }

        [NGObjectMappedProperty("bulletstyle", NGProperty.PropertyTypes.TypeString, Domain = "paragraphtileslider")]
        public string BulletStyle { get; set; }

        /// <summary>
        /// The new instance first gets the constructor defaults, and CloneTo then copies this
        /// paragraph's values over them.
        /// </summary>
        public override NGObjectMapped Clone()
        {
            NGPluginParagraphTileSlider nGPluginParagraphTileSlider = new NGPluginParagraphTileSlider();
            CloneTo(nGPluginParagraphTileSlider);
            return nGPluginParagraphTileSlider;
        }

        /// <summary>
        /// The preview is always a new Preview, whatever the paragraph's settings.
        /// </summary>
        public override FrameworkElement CreatePreview()
        {
            return new Preview();
        }

        /// <summary>
        /// Both formats are checked in turn. When a drop carries both, the "NGPictureBouquet"
        /// values are applied last and replace those taken from the moved objects. There is no null
        /// check, so draggedObject must not be null. HandleDragOver already scores null as -1.
        /// </summary>
        public override void ApplyDraggedData(IDataObject draggedObject)
        {
            if (draggedObject.GetData(typeof(DragDataMovableMulti)) is DragDataMovableMulti dragDataMovableMulti)
            {
                // The bouquet built from the moved objects supplies the source, sort mode, parent
                // UID and item XML copied below.
                NGBouquet nGBouquet = new NGBouquet(dragDataMovableMulti.MovedObjects);
                ItemsSource = nGBouquet.ItemSource;
                SortMode = nGBouquet.SortMode;
                ItemsParentUID = nGBouquet.ParentUID;
                Items = nGBouquet.ItemsXML;
            }

            if (draggedObject.GetData("NGPictureBouquet") is NGBouquet nGBouquet2)
            {
                Items = nGBouquet2.ItemsXML;
                ItemsSource = nGBouquet2.ItemSource;
                SortMode = nGBouquet2.SortMode;
                ItemsParentUID = nGBouquet2.ParentUID;
            }
        }

        /// <summary>
        /// Wraps the current selection in a new NGBouquet under "NGPictureBouquet". HandleDragOver
        /// scores that format 100, and ApplyDraggedData reads it back, so the four item fields
        /// survive a drag to another slider.
        /// </summary>
        public override IDataObject GetRelatedData()
        {
            DataObject dataObject = new DataObject();
            NGBouquet dataObject2 = new NGBouquet
            {
                ItemsXML = Items,
                ItemSource = ItemsSource,
                SortMode = SortMode,
                ParentUID = ItemsParentUID
            };
            dataObject.SetData("NGPictureBouquet", dataObject2);
            return dataObject;
        }
    }
}
