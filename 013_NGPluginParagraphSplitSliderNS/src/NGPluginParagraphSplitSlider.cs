/*
 * Persisted model of a split-slider paragraph. Each setting is mapped by attribute into the
 * "paragraphsplitslider" domain. Enums and colours are stored through string "Verbose" wrappers,
 * which convert them and fall back to the same defaults the constructor sets. The picture set is
 * four bouquet fields (source, sort mode, parent UID and items XML). The editor, drag-and-drop and
 * GetRelatedData all exchange these fields through NGBouquet. CreatePreview binds a Preview
 * control to PreviewData, which the editor fills.
 */
using ZalvaRo;
using ZalvaRo.UI;
using System;
using System.Security.Cryptography;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media;


namespace NGPluginParagraphSplitSliderNS
{
	/// <summary>
	/// Mapped under the generic paragraph object class; the plugin's own properties sit in their
	/// own domain.
	/// </summary>
	[NGObjectMappedAttribute("NGPluginParagraph")]
    public class NGPluginParagraphSplitSlider : NGPluginParagraph
    {
        /// <summary>
        /// Domain shared by every mapped property below, keeping their keys apart from base
        /// paragraph properties.
        /// </summary>
        public const string DomainParagraphSplitSlider = "paragraphsplitslider";

        #region Constructor
        /// <summary>
        /// Each default here equals the fallback in the matching Verbose setter, so a new paragraph
        /// and one with an unreadable stored value look the same.
        /// </summary>
        public NGPluginParagraphSplitSlider()
        {
            // Must equal the factory's Name so the paragraph is tied back to this plugin.
            PluginName = "NGPluginParagraphSplitSlider";

            ItemsSource = NGBouquet.ItemSources.Manual;
            SortMode = NGBouquet.SortModes.Natural;
			ItemsParentUID = "";
            Items = "";

            PicturePosition = NGPluginParagraphSplitSlider.PicturePositions.Right;
            PictureWidth = NGPluginParagraphSplitSlider.PictureWidths.Equal;
            
            ColorForeground = Colors.White;
            ColorBackground = Colors.DarkGray;
            CropRatio = NGPicture.CropSetting.CropRatios.Ratio1by2;
            PicturePadding = "10%";
            AutoChange = 0;
            BulletStyle = "default";
            MoreStyle = "default";

            Panorama = false;
        }
        #endregion
        #region Properties
        #region ItemsSource
        /// <summary>
        /// Stored as text; an unrecognised value reads back as Manual instead of failing.
        /// </summary>
        [NGObjectMappedProperty("itemssource", NGProperty.PropertyTypes.TypeString, Domain=DomainParagraphSplitSlider)]
        public string ItemsSourceVerbose
        {
            get { return NG.EnumToString(ItemsSource); }
            set { ItemsSource = NG.StringToEnum(value, NGBouquet.ItemSources.Manual); }
        }
        public NGBouquet.ItemSources ItemsSource;
        #endregion ItemsSource
        #region SortMode
        /// <summary>
        /// Unrecognised stored text falls back to Natural.
        /// </summary>
        [NGObjectMappedProperty("sortmode", NGProperty.PropertyTypes.TypeString, Domain = DomainParagraphSplitSlider)]
        public string SortModeVerbose
        {
            get { return NG.EnumToString(SortMode); }
            set { SortMode = NG.StringToEnum(value, NGBouquet.SortModes.Natural); }
        }
        public NGBouquet.SortModes SortMode;
        #endregion SortMode
        #region ItemsParentUID
        /// <summary>
        /// Parent object UID for bouquets fed from a container rather than listed manually.
        /// </summary>
        [NGObjectMappedProperty("itemsparentuid", NGProperty.PropertyTypes.TypeUID, Domain = DomainParagraphSplitSlider)]
        public string ItemsParentUID { get; set; }
        #endregion ItemsParentUID
        #region Items
        /// <summary>
        /// The bouquet's item list as XML text, stored as long text.
        /// </summary>
        [NGObjectMappedProperty("items", NGProperty.PropertyTypes.TypeText, Domain = DomainParagraphSplitSlider)]
        public string Items { get; set; }
        #endregion Items
        #region PicturePosition
        /// <summary>
        /// Has no zero member, so the constructor must set Right explicitly.
        /// </summary>
        public enum PicturePositions
        {
            Left = 1,
            Right = 2
        }
        /// <summary>
        /// Falls back to Right when the stored text does not parse.
        /// </summary>
        [NGObjectMappedProperty("pictureposition", NGProperty.PropertyTypes.TypeString, Domain = DomainParagraphSplitSlider)]
        public string PicturePositionVerbose
        {
            get { return NG.EnumToString(PicturePosition); }
            set { PicturePosition = NG.StringToEnum(value, PicturePositions.Right); }
        }
        public PicturePositions PicturePosition { get; set; }
        #endregion
        #region PictureWidth
        /// <summary>
        /// Equal (0) is the default enum value and the setter fallback.
        /// </summary>
        public enum PictureWidths
        {
            Equal = 0,
            Wider = 1,
            Smaller = 2
        }
        [NGObjectMappedProperty("picturewidth", NGProperty.PropertyTypes.TypeString, Domain = DomainParagraphSplitSlider)]
        public string PictureWidthVerbose
        {
            get { return NG.EnumToString(PictureWidth); }
            set { PictureWidth = NG.StringToEnum(value, PictureWidths.Equal); }
        }
        public PictureWidths PictureWidth { get; set; }
        #endregion
        #region ColorBackground
        /// <summary>
        /// Stored as web colour text; text that cannot be converted yields DarkGray.
        /// </summary>
        [NGObjectMappedProperty("colorbackground", NGProperty.PropertyTypes.TypeString, Domain = DomainParagraphSplitSlider)]
        public string ColorBackgroundVerbose
        {
            get { return NGColor.ConvertRGBToWebColor(ColorBackground); }
            set { ColorBackground = NGColor.ConvertWebColorToRGB(value, Colors.DarkGray); }
        }
        public Color ColorBackground { get; set; }
        #endregion ColorBackground

        #region ColorForeground
        /// <summary>
        /// Stored as web colour text; text that cannot be converted yields White.
        /// </summary>
        [NGObjectMappedProperty("colorforeground", NGProperty.PropertyTypes.TypeString, Domain = DomainParagraphSplitSlider)]
        public string ColorForegroundVerbose
        {
            get { return NGColor.ConvertRGBToWebColor(ColorForeground); }
            set { ColorForeground = NGColor.ConvertWebColorToRGB(value, Colors.White); }
        }
        public Color ColorForeground { get; set; }
        #endregion ColorForeground
        #region CropRatio
        /// <summary>
        /// Falls back to Ratio1by2, the constructor default.
        /// </summary>
        [NGObjectMappedProperty("cropratio", NGProperty.PropertyTypes.TypeString, Domain = DomainParagraphSplitSlider)]
        public string CropRatioVerbose
        {
            get { return NG.EnumToString(CropRatio); }
            set { CropRatio = NG.StringToEnum(value, NGPicture.CropSetting.CropRatios.Ratio1by2); }
        }
        public NGPicture.CropSetting.CropRatios CropRatio { get; set; }
        #endregion CropRatio
        #region PicturePadding
        /// <summary>
        /// Free text, not validated here; defaults to "10%".
        /// </summary>
        [NGObjectMappedProperty("picturepadding", NGProperty.PropertyTypes.TypeString, Domain = DomainParagraphSplitSlider)]
        public string PicturePadding { get; set; }
        #endregion PicturePadding
        #region AutoChange
        /// <summary>
        /// Integer setting, 0 by default.
        /// </summary>
        [NGObjectMappedProperty("autochange", NGProperty.PropertyTypes.TypeInt, Domain = DomainParagraphSplitSlider)]
        public int AutoChange { get; set; }
        #endregion AutoChange
        #region Panorama
        [NGObjectMappedProperty("panorama", NGProperty.PropertyTypes.TypeBool, Domain = DomainParagraphSplitSlider)]
        public bool Panorama { get; set; }

        #endregion Panorama
        #region BulletStyle
        [NGObjectMappedProperty("bulletstyle", NGProperty.PropertyTypes.TypeString, Domain = DomainParagraphSplitSlider)]
        public string BulletStyle { get; set; }
        #endregion BulletStyle
        #region MoreStyle
        [NGObjectMappedProperty("morestyle", NGProperty.PropertyTypes.TypeString, Domain = DomainParagraphSplitSlider)]
        public string MoreStyle { get; set; }
        #endregion MoreStyle
        #endregion Properties
        #region public methods
        /// <summary>
        /// Creates a fresh instance so the clone keeps this type, then CloneTo fills in the values.
        /// </summary>
        public override NGObjectMapped Clone()
        {
            NGPluginParagraphSplitSlider clone = new NGPluginParagraphSplitSlider();
            CloneTo(clone);
            return clone;
        }
		/// <summary>
		/// Binds rather than copies PreviewData, so the preview lays itself out again whenever
		/// ReadFromControls sets a new value.
		/// </summary>
		public override FrameworkElement CreatePreview()
		{
			Preview result = new Preview();
            System.Windows.Data.Binding binding = new System.Windows.Data.Binding("PreviewData");
            binding.Source = this;
            result.SetBinding(Preview.PreviewDataProperty, binding);
            return result;
		}
        /// <summary>
        /// Packages this paragraph's picture set under the "NGPictureBouquet" format, which the
        /// factory's HandleDragOver and ApplyDraggedData both accept.
        /// </summary>
        public override System.Windows.IDataObject GetRelatedData()
        {
            DataObject result = new DataObject();
        	
			NGBouquet pictures = new NGBouquet();
			pictures.ItemsXML = Items;
	        pictures.ItemSource = ItemsSource;
	        pictures.SortMode = SortMode;
	        pictures.ParentUID = ItemsParentUID;
            result.SetData("NGPictureBouquet", pictures);
            
            return result;
        }

        /// <summary>
        /// Reads two possible formats in turn. If both moved objects and a bouquet are present, the
        /// bouquet wins because it is applied second.
        /// </summary>
        public override void ApplyDraggedData(IDataObject draggedObject)
        {
            DragDataMovableMulti draggedData = draggedObject.GetData(typeof(DragDataMovableMulti)) as DragDataMovableMulti;
            if (draggedData != null)
            {
                // Builds a bouquet from the moved objects, then takes its source, sort mode,
                // parent and items.
                NGBouquet pictures = new NGBouquet(draggedData.MovedObjects);
                ItemsSource = pictures.ItemSource;
                SortMode = pictures.SortMode;
                ItemsParentUID = pictures.ParentUID;
                Items = pictures.ItemsXML;
            }

            NGBouquet pictures2 = draggedObject.GetData("NGPictureBouquet") as NGBouquet;

            if (pictures2 != null)
            {
                Items = pictures2.ItemsXML;
                ItemsSource = pictures2.ItemSource;
                SortMode = pictures2.SortMode;
                ItemsParentUID = pictures2.ParentUID;
            }
        }
        #endregion

    }
}
