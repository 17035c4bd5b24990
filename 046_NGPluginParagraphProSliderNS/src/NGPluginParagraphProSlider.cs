/*
 * Defines the slider paragraph's stored data: item source, sort mode, parent UID, item XML, crop
 * ratio, navigation and bullet style and colour, the "more" text and a touch flag. Enum and colour
 * values live in public fields and are persisted through string properties. Those properties
 * convert with a fallback when a stored string cannot be parsed. GetRelatedData and
 * ApplyDraggedData move the item selection in and out of drag data as a bouquet. They use the same
 * "NGPictureBouquet" format that the factory's HandleDragOver accepts.
 */
using System.Windows;
using System.Windows.Media;

using ZalvaRo;
using ZalvaRo.UI;


namespace NGPluginParagraphProSliderNS
{
    [NGObjectMappedAttribute("NGPluginParagraph")]
	public class NGPluginParagraphProSlider : NGPluginParagraph
	{
        /// <summary>
        /// Domain under which every mapped property of this paragraph is stored.
        /// </summary>
        public const string DomainParagraphProSlider = "paragraphproslider";


        /// <summary>
        /// These fields carry no mapping attribute; they are persisted through the matching Verbose
        /// string properties below.
        /// </summary>
        public NGBouquet.ItemSources ItemsSource;
        public NGBouquet.SortModes SortMode;
        public NGPicture.CropSetting.CropRatios Crop;
        public Color NavColor;
        public Color BulletColor;



		/// <summary>
		/// Defaults for a new paragraph, before any stored values are mapped in.
		/// </summary>
		public NGPluginParagraphProSlider()
        {
            PluginName      = "NGPluginParagraphProSlider";
            ItemsSource     = NGBouquet.ItemSources.ChildPictures;
            SortMode        = NGBouquet.SortModes.Natural;
            ItemsParentUID  = "";
            Items           = "";
            Crop            = NGPicture.CropSetting.CropRatios.RatioUnknown;
            NavStyle        = "default";
            BulletStyle     = "default";
            // Mid grey, the same colour the colour setters fall back to.
            NavColor        = Color.FromRgb(0x88, 0x88, 0x88);
            BulletColor     = Color.FromRgb(0x88, 0x88, 0x88);
            More            = "Mehr";
            Touch           = false;
        }

        [NGObjectMappedProperty("itemssource", NGProperty.PropertyTypes.TypeString, Domain = DomainParagraphProSlider)]
        public string ItemsSourceVerbose
        {
            get
            {
                return NG.EnumToString(ItemsSource);
            }
            set
            {
                // An unparseable stored string yields ChildPages.
                ItemsSource = NG.StringToEnum<NGBouquet.ItemSources>(value, NGBouquet.ItemSources.ChildPages);
            }
        }

        [NGObjectMappedProperty("sortmode", NGProperty.PropertyTypes.TypeString, Domain = DomainParagraphProSlider)]
        public string SortModeVerbose
        {
            get
            {
                return NG.EnumToString(SortMode);
            }
            set
            {
                SortMode = NG.StringToEnum<NGBouquet.SortModes>(value, NGBouquet.SortModes.Natural);
            }
        }

        [NGObjectMappedProperty("itemsparentuid", NGProperty.PropertyTypes.TypeUID, Domain = DomainParagraphProSlider)]
        public string ItemsParentUID { get; set; }

        [NGObjectMappedProperty("items", NGProperty.PropertyTypes.TypeText, Domain = DomainParagraphProSlider)]
        public string Items { get; set; }

        [NGObjectMappedProperty("crop", NGProperty.PropertyTypes.TypeString, Domain = DomainParagraphProSlider)]
        public string CropVerbose
        {
            get 
            {
                return NG.EnumToString(Crop);
            }
            set 
            {
                // An unparseable stored string yields RatioUnknown.
                Crop = NG.StringToEnum<NGPicture.CropSetting.CropRatios>(value, NGPicture.CropSetting.CropRatios.RatioUnknown);
            }
        }

        [NGObjectMappedProperty("navcolor", NGProperty.PropertyTypes.TypeString, Domain = DomainParagraphProSlider)]
        public string NavColorVerbose
        {
            get
            {
                return NGColor.ConvertRGBToWebColor(NavColor);
            }
            set
            {
                // Stored as a web colour string; an unparseable value falls back to the same grey
                // as the default.
                NavColor = NGColor.ConvertWebColorToRGB(value, Color.FromRgb(0x88, 0x88, 0x88));
            }
        }

        [NGObjectMappedProperty("bulletcolor", NGProperty.PropertyTypes.TypeString, Domain = DomainParagraphProSlider)]
        public string BulletColorVerbose
        {
            get
            {
                return NGColor.ConvertRGBToWebColor(BulletColor);
            }
            set
            {
                BulletColor = NGColor.ConvertWebColorToRGB(value, Color.FromRgb(0x88, 0x88, 0x88));
            }
        }

        [NGObjectMappedProperty("touch", NGProperty.PropertyTypes.TypeBool, Domain = DomainParagraphProSlider)]
        public bool Touch { get; set; }

        [NGObjectMappedProperty("navstyle", NGProperty.PropertyTypes.TypeString, Domain = DomainParagraphProSlider)]
        public string NavStyle { get; set; }
        
        [NGObjectMappedProperty("bulletstyle", NGProperty.PropertyTypes.TypeString, Domain = DomainParagraphProSlider)]
        public string BulletStyle { get; set; }

        /// <summary>
        /// Marked Localized, so this text can be stored per language.
        /// </summary>
        [NGObjectMappedProperty("more", NGProperty.PropertyTypes.TypeString, Domain = DomainParagraphProSlider, Localized = true)]
        public string More { get; set; }



        public override NGObjectMapped Clone()
		{
			var result = new NGPluginParagraphProSlider();
			// The base CloneTo fills the new instance, so Clone returns this concrete type.
			CloneTo(result);
			return result;
		}

        public override FrameworkElement CreatePreview()
        {
            return new Preview();
        }

        /// <summary>
        /// Packs the current item selection as a bouquet, so dragging this paragraph yields data
        /// that another slider's factory and ApplyDraggedData accept.
        /// </summary>
        public override IDataObject GetRelatedData()
        {
            var result = new DataObject();

            var bouquet = new NGBouquet();
            bouquet.ItemsXML = Items;
            bouquet.ItemSource = ItemsSource;
            bouquet.SortMode = SortMode;
            bouquet.ParentUID = ItemsParentUID;

            result.SetData("NGPictureBouquet", bouquet);

            return result;
        }

        /// <summary>
        /// Both payloads are checked in turn. If both are present, the bouquet is applied second
        /// and its values win.
        /// </summary>
        public override void ApplyDraggedData(IDataObject draggedObject)
        {
            var movedObjects = draggedObject.GetData(typeof(DragDataMovableMulti)) as DragDataMovableMulti;

            if (movedObjects != null)
            {
                // Builds the item selection from the dragged objects themselves.
                var newBouquet = new NGBouquet(movedObjects.MovedObjects);

                ItemsSource = newBouquet.ItemSource;
                SortMode = newBouquet.SortMode;
                ItemsParentUID = newBouquet.ParentUID;
                Items = newBouquet.ItemsXML;
            }


            var bouquet = draggedObject.GetData("NGPictureBouquet") as NGBouquet;

            if (bouquet != null)
            {
                Items = bouquet.ItemsXML;
                ItemsSource = bouquet.ItemSource;
                SortMode = bouquet.SortMode;
                ItemsParentUID = bouquet.ParentUID;
            }
        }
    }
}
