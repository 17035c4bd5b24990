/*
 * Holds the settings of one slide show paragraph and maps them to stored properties in the
 * paragraphslideshow domain. Enum and Color values live in public fields. The mapped members for
 * them are string properties ending in Verbose that convert those fields to and from text, while
 * the item list, parent UID, caption flag and delay are mapped directly. The constructor sets the
 * defaults, GetRelatedData and ApplyDraggedData move picture lists in and out as NGBouquet
 * objects, and CreatePreview binds a Preview to PreviewData. ComboBoxEnumItem pairs a key with a
 * display caption.
 */
using System;
using System.Windows.Controls;
using ZalvaRo;
using System.Windows;
using System.Windows.Data;
using System.Windows.Media;
using ZalvaRo.UI;

namespace NGPluginParagraphSlideShowNS
{	
    /// <summary>
    /// Pairs a key with a caption for list controls; ToString returns the caption, so a WPF
    /// ComboBox without an item template shows the caption text.
    /// </summary>
    public class ComboBoxEnumItem<T> where T : System.IComparable
    {
        public T Key { get; set; }
        public string Caption { get; set; }

        public ComboBoxEnumItem(T key, string caption)
        {
            Key = key;
            Caption = caption;
        }

        public override string ToString()
        {
            return Caption;
        }
    }

    /// <summary>
    /// The mapped class name is NGPluginParagraph, not this type's name; the slide-show values are
    /// set apart by the domain given on each property attribute.
    /// </summary>
    [NGObjectMapped("NGPluginParagraph")]
	public class NGPluginParagraphSlideShow : NGPluginParagraph
    {
        public enum NavigationStyles
        {
            None,
            Bullet,
            Thumbnail,
            Caption,
            PrevNext
        }

        public enum NavigationAlignments
        {
            Left,
            Right	            
        }

        public enum ChangeEffects
        {
            None,
            Slide,
            Fade
        }

        public enum ColorSchemes
        {
            Light,
            Dark
        }

        /// <summary>
        /// Each mapped property below uses this domain together with its own key string.
        /// </summary>
        public const string DomainParagraphSlideShow = "paragraphslideshow";

        /// <summary>
        /// Enum form used by code; it is mapped only through NavigationStyleVerbose.
        /// </summary>
        public NavigationStyles NavigationStyle;

        [NGObjectMappedProperty("navigationstyle", NGProperty.PropertyTypes.TypeString, Domain = DomainParagraphSlideShow)]
        public string NavigationStyleVerbose
        {
            get { return NG.EnumToString(NavigationStyle); }
            // The second argument, Bullet, equals the constructor default; the same holds for
            // every StringToEnum call in this class.
            set { NavigationStyle = NG.StringToEnum<NavigationStyles>(value, NavigationStyles.Bullet); }
        }
                       
        // Items and related
        [NGObjectMappedProperty("itemssource", NGProperty.PropertyTypes.TypeString, Domain = DomainParagraphSlideShow)]
        public string ItemsSourceVerbose
        {
            get { return NG.EnumToString(ItemsSource); }
            // Unreadable stored text falls back to Manual, meaning the picture list is taken from
            // Items rather than from a parent.
            set { ItemsSource = NG.StringToEnum<NGBouquet.ItemSources>(value, NGBouquet.ItemSources.Manual); }
        }


        /// <summary>
        /// Read together with Items and ItemsParentUID; the three are always copied to and from
        /// NGBouquet as a group.
        /// </summary>
        public NGBouquet.ItemSources ItemsSource;

        [NGObjectMappedProperty("sortmode", NGProperty.PropertyTypes.TypeString, Domain = DomainParagraphSlideShow)]
        public string SortModeVerbose
        {
            get { return NG.EnumToString(SortMode); }
            set { SortMode = NG.StringToEnum<NGBouquet.SortModes>(value, NGBouquet.SortModes.Natural); }
        }

        
        public NGBouquet.SortModes SortMode;

        [NGObjectMappedProperty("itemsparentuid", NGProperty.PropertyTypes.TypeUID, Domain = DomainParagraphSlideShow)]
        public string ItemsParentUID { get; set; }

        /// <summary>
        /// Holds NGBouquet.ItemsXML and is mapped as a text-typed property; it is empty after
        /// construction.
        /// </summary>
        [NGObjectMappedProperty("items", NGProperty.PropertyTypes.TypeText, Domain = DomainParagraphSlideShow)]
        public string Items { get; set; }

        // Layout
        [NGObjectMappedProperty("navigationalignment", NGProperty.PropertyTypes.TypeString, Domain = DomainParagraphSlideShow)]
        public string NavigationAlignmentVerbose
        {
            get { return NG.EnumToString(NavigationAlignment); }
            set { NavigationAlignment = NG.StringToEnum<NavigationAlignments>(value, NavigationAlignments.Right); }
        }


        public NavigationAlignments NavigationAlignment;

        [NGObjectMappedProperty("changeeffect", NGProperty.PropertyTypes.TypeString, Domain = DomainParagraphSlideShow)]
        public string ChangeEffectVerbose
        {
            get { return NG.EnumToString(ChangeEffect); }
            set { ChangeEffect = NG.StringToEnum<ChangeEffects>(value, ChangeEffects.Fade); }
        }

        public ChangeEffects ChangeEffect;

        [NGObjectMappedProperty("showcaptions", NGProperty.PropertyTypes.TypeBool, Domain = DomainParagraphSlideShow)]
        public bool ShowCaptions { get; set; }

        /// <summary>
        /// Mapped as an int; the constructor sets 4, and nothing in this class bounds the value.
        /// </summary>
        [NGObjectMappedProperty("autochangedelay", NGProperty.PropertyTypes.TypeInt, Domain = DomainParagraphSlideShow)]
        public int AutoChangeDelay { get; set; }

        // Advanced Layout
        [NGObjectMappedProperty("cropratiomain", NGProperty.PropertyTypes.TypeString, Domain = DomainParagraphSlideShow)]
        public string CropRatioMainVerbose
        {
            get { return NG.EnumToString(CropRatioMain); }
            set { CropRatioMain = NG.StringToEnum<NGPicture.CropSetting.CropRatios>(value, NGPicture.CropSetting.CropRatios.Ratio16by9); }
        }

        /// <summary>
        /// The main picture and the thumbnails keep separate crop ratios, with defaults Ratio16by9
        /// and Ratio1by2.
        /// </summary>
        public NGPicture.CropSetting.CropRatios CropRatioMain;

        [NGObjectMappedProperty("cropratiothumbnails", NGProperty.PropertyTypes.TypeString, Domain = DomainParagraphSlideShow)]
        public string CropRatioThumbnailsVerbose
        {
            get { return NG.EnumToString(CropRatioThumbnails); }
            set { CropRatioThumbnails = NG.StringToEnum<NGPicture.CropSetting.CropRatios>(value, NGPicture.CropSetting.CropRatios.Ratio1by2); }
        }

        public NGPicture.CropSetting.CropRatios CropRatioThumbnails;

        [NGObjectMappedProperty("colorframe", NGProperty.PropertyTypes.TypeString, Domain = DomainParagraphSlideShow)]
        public string ColorFrameVerbose
        {
            // Colours are mapped as text through NGColor; all nine colour properties use this same
            // pair of conversions.
            get { return NGColor.ConvertRGBToWebColor(ColorFrame); }
            // Every colour setter passes Colors.Black to ConvertWebColorToRGB, regardless of that
            // colour's constructor default.
            set { ColorFrame = NGColor.ConvertWebColorToRGB(value, Colors.Black); }
        }

        public Color ColorFrame;

        [NGObjectMappedProperty("colorframehover", NGProperty.PropertyTypes.TypeString, Domain = DomainParagraphSlideShow)]
        public string ColorFrameHoverVerbose
        {
            get { return NGColor.ConvertRGBToWebColor(ColorFrameHover); }
            set { ColorFrameHover = NGColor.ConvertWebColorToRGB(value, Colors.Black); }
        }

        public Color ColorFrameHover;

        [NGObjectMappedProperty("colorframeselected", NGProperty.PropertyTypes.TypeString, Domain = DomainParagraphSlideShow)]
        public string ColorFrameSelectedVerbose
        {
            get { return NGColor.ConvertRGBToWebColor(ColorFrameSelected); }
            set { ColorFrameSelected = NGColor.ConvertWebColorToRGB(value, Colors.Black); }
        }

        public Color ColorFrameSelected;

        [NGObjectMappedProperty("colorbackground", NGProperty.PropertyTypes.TypeString, Domain = DomainParagraphSlideShow)]
        public string ColorBackgroundVerbose
        {
            get { return NGColor.ConvertRGBToWebColor(ColorBackground); }
            set { ColorBackground = NGColor.ConvertWebColorToRGB(value, Colors.Black); }
        }

        public Color ColorBackground;

        [NGObjectMappedProperty("colorbackgroundhover", NGProperty.PropertyTypes.TypeString, Domain = DomainParagraphSlideShow)]
        public string ColorBackgroundHoverVerbose
        {
            get { return NGColor.ConvertRGBToWebColor(ColorBackgroundHover); }
            set { ColorBackgroundHover = NGColor.ConvertWebColorToRGB(value, Colors.Black); }
        }

        public Color ColorBackgroundHover;

        [NGObjectMappedProperty("colorbackgroundselected", NGProperty.PropertyTypes.TypeString, Domain = DomainParagraphSlideShow)]
        public string ColorBackgroundSelectedVerbose
        {
            get { return NGColor.ConvertRGBToWebColor(ColorBackgroundSelected); }
            set { ColorBackgroundSelected = NGColor.ConvertWebColorToRGB(value, Colors.Black); }
        }

        public Color ColorBackgroundSelected;

        [NGObjectMappedProperty("colortext", NGProperty.PropertyTypes.TypeString, Domain = DomainParagraphSlideShow)]
        public string ColorTextNavigationVerbose
        {
            // The property name contains Navigation but the mapped key is colortext; the key
            // string, not the property name, is what the attribute maps, and the same holds for
            // the hover and selected text colours.
            get { return NGColor.ConvertRGBToWebColor(ColorText); }
            set { ColorText = NGColor.ConvertWebColorToRGB(value, Colors.Black); }
        }

        public Color ColorText;

        [NGObjectMappedProperty("colortexthover", NGProperty.PropertyTypes.TypeString, Domain = DomainParagraphSlideShow)]
        public string ColorTextHoverNavigationVerbose
        {
            get { return NGColor.ConvertRGBToWebColor(ColorTextHover); }
            set { ColorTextHover = NGColor.ConvertWebColorToRGB(value, Colors.Black); }
        }

        public Color ColorTextHover;

        [NGObjectMappedProperty("colortextselected", NGProperty.PropertyTypes.TypeString, Domain = DomainParagraphSlideShow)]
        public string ColorTextSelectedNavigationVerbose
        {
            get { return NGColor.ConvertRGBToWebColor(ColorTextSelected); }
            set { ColorTextSelected = NGColor.ConvertWebColorToRGB(value, Colors.Black); }
        }

        public Color ColorTextSelected;

        [NGObjectMappedProperty("colorschemecaption", NGProperty.PropertyTypes.TypeString, Domain = DomainParagraphSlideShow)]
        public string ColorSchemeCaptionVerbose
        {
            get { return NG.EnumToString(ColorSchemeCaption); }
            set { ColorSchemeCaption = NG.StringToEnum<ColorSchemes>(value, ColorSchemes.Dark); }
        }

        public ColorSchemes ColorSchemeCaption;

        public NGPluginParagraphSlideShow()
        {
            // Matches NGPluginParagraphFactorySlideShow.Name.
            PluginName = "NGPluginParagraphSlideShow";

            // Layout            
            NavigationStyle = NavigationStyles.Bullet;

            // A new paragraph starts in Manual mode with an empty item list and no parent UID.
            ItemsSource = NGBouquet.ItemSources.Manual;
            SortMode = NGBouquet.SortModes.Natural;
            ItemsParentUID = "";
            Items = "";

            NavigationAlignment = NavigationAlignments.Right;
            ChangeEffect = ChangeEffects.Fade;
            ShowCaptions = false;
            AutoChangeDelay = 4;

            CropRatioMain = NGPicture.CropSetting.CropRatios.Ratio16by9;
            CropRatioThumbnails = NGPicture.CropSetting.CropRatios.Ratio1by2;

            // Default palette: light grey frames in all states, a near-white background that
            // darkens on hover (235) and on selection (155), and dark grey text that turns white
            // (255, 255, 255) when selected.
            ColorFrame = Color.FromRgb(215, 215, 215);
            ColorFrameHover = Color.FromRgb(215, 215, 215);
            ColorFrameSelected = Color.FromRgb(215, 215, 215);

            ColorBackground = Color.FromRgb(252, 252, 252);
            ColorBackgroundHover = Color.FromRgb(235, 235, 235);
            ColorBackgroundSelected = Color.FromRgb(155, 155, 155);

            ColorText = Color.FromRgb(70, 70, 70);
            ColorTextHover = Color.FromRgb(70, 70, 70);
            ColorTextSelected = Color.FromRgb(255, 255, 255);

            ColorSchemeCaption = ColorSchemes.Dark;
        }

        public override NGObjectMapped Clone()
        {
            // Built through the constructor so the copy has this type and its defaults before
            // CloneTo is applied from this instance.
            NGPluginParagraphSlideShow result = new NGPluginParagraphSlideShow();
            CloneTo(result);

            return result;
        }

        public override FrameworkElement CreatePreview()
        {
            Preview preview = new Preview();
            // Binds to PreviewData on this paragraph, which ReadFromControls sets to the
            // navigation style text, so the preview follows that value.
            Binding binding = new Binding("PreviewData");
            binding.Source = this;

            preview.SetBinding(Preview.PreviewDataProperty, binding);

            return preview;
        }

        public override IDataObject GetRelatedData()
        {
            DataObject data = new DataObject();

            // Packs the current item fields into a bouquet, the reverse of the second branch in
            // ApplyDraggedData.
            NGBouquet bouquet = new NGBouquet();
            bouquet.ItemsXML = Items;
            bouquet.ItemSource = this.ItemsSource;
            bouquet.SortMode = this.SortMode;
            bouquet.ParentUID = this.ItemsParentUID;

            // Stored under the NGPictureBouquet format name that HandleDragOver checks and
            // ApplyDraggedData reads.
            data.SetData("NGPictureBouquet", bouquet);

            return data;
        }

        /// <summary>
        /// Applies the given dragged object to this instance.
        /// </summary>
        /// <param name="draggedObject">Dragged object</param>
        public override void ApplyDraggedData(IDataObject draggedObject)
        {
            // Unlike HandleDragOver, this method does no null check, so draggedObject must not be
            // null.
            DragDataMovableMulti itemsIML = draggedObject.GetData(typeof(DragDataMovableMulti)) as DragDataMovableMulti;
            if (itemsIML != null)
            {
                // Convert IML to NGBouquet
                NGBouquet itemBouquet = new NGBouquet(itemsIML.MovedObjects);

                // Every moved object is handed to the bouquet, including any that HandleDragOver
                // did not count as a picture; all four item fields are replaced together.
                ItemsSource = itemBouquet.ItemSource;
                SortMode = itemBouquet.SortMode;
                ItemsParentUID = itemBouquet.ParentUID;
                Items = itemBouquet.ItemsXML;
            }

            // Checked even after the first branch; when both formats are present, this bouquet is
            // applied last and its values win.
            NGBouquet bouquet = draggedObject.GetData("NGPictureBouquet") as NGBouquet;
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
