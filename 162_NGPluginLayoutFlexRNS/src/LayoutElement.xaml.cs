/*
 * A WPF user control that stands for one layout block and keeps its editable settings as property
 * item objects. The constructor builds every item with its default and gives each one
 * OnValueChanged as its change callback. When the control loads, the Show flags decide which items
 * go into the PropertyItems list and in what order. Update then copies the current item values
 * into the visual parts: visibility, the picture and logo viewers, padding, outer margin and the
 * two background brushes. Each later edit runs Update before ValueChanged is raised, and an edit
 * of the visibility item also raises PropertyChanged for Visible.
 */
using ZalvaRo;
using ZalvaRo.UI;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Media;

namespace NGPluginLayoutFlexRNS
{
    public partial class LayoutElement : UserControl, IPropertyItemContainer, INotifyPropertyChanged
    {
        #region Declarations

        /// <summary>
        /// The dependency properties are registered with default values only and no change
        /// callbacks. Setting one later does not by itself change the property list or the visuals.
        /// Defaults: IsSelected is None, Indent is a zero Thickness, Caption is an empty string,
        /// Session is null, ShowLabel is true and every other Show flag is false.
        /// </summary>
        public static readonly DependencyProperty IsSelectedProperty = DependencyProperty.Register("IsSelected", typeof(Selectable.Types), typeof(LayoutElement), new UIPropertyMetadata(Selectable.Types.None));
        public static readonly DependencyProperty ShowStickyProperty = DependencyProperty.Register("ShowSticky", typeof(bool), typeof(LayoutElement), new PropertyMetadata(false));
        public static readonly DependencyProperty ShowSecNavProperty = DependencyProperty.Register("ShowSecNav", typeof(bool), typeof(LayoutElement), new PropertyMetadata(false));
        public static readonly DependencyProperty IndentProperty = DependencyProperty.Register("Indent", typeof(Thickness), typeof(LayoutElement), new UIPropertyMetadata(new Thickness(0)));
        public static readonly DependencyProperty ShowVisibleProperty = DependencyProperty.Register("ShowVisible", typeof(bool), typeof(LayoutElement), new UIPropertyMetadata(false));
        public static readonly DependencyProperty ShowPictureProperty = DependencyProperty.Register("ShowPicture", typeof(bool), typeof(LayoutElement), new UIPropertyMetadata(false));
        public static readonly DependencyProperty ShowLogoProperty = DependencyProperty.Register("ShowLogo", typeof(bool), typeof(LayoutElement), new UIPropertyMetadata(false));
        public static readonly DependencyProperty ShowCommonProperty = DependencyProperty.Register("ShowCommon", typeof(bool), typeof(LayoutElement), new UIPropertyMetadata(false));
        public static readonly DependencyProperty ShowCommonTopProperty = DependencyProperty.Register("ShowCommonTop", typeof(bool), typeof(LayoutElement), new UIPropertyMetadata(false));
        public static readonly DependencyProperty ShowContactProperty = DependencyProperty.Register("ShowContact", typeof(bool), typeof(LayoutElement), new UIPropertyMetadata(false));
        public static readonly DependencyProperty ShowVerticalNavProperty = DependencyProperty.Register("ShowVerticalNav", typeof(bool), typeof(LayoutElement), new PropertyMetadata(false));
        public static readonly DependencyProperty ShowMarginProperty = DependencyProperty.Register("ShowMargin", typeof(bool), typeof(LayoutElement), new UIPropertyMetadata(false));
        public static readonly DependencyProperty ShowPanoramaProperty = DependencyProperty.Register("ShowPanorama", typeof(bool), typeof(LayoutElement), new UIPropertyMetadata(false));
        public static readonly DependencyProperty ShowFillProperty = DependencyProperty.Register("ShowFill", typeof(bool), typeof(LayoutElement), new UIPropertyMetadata(false));
        public static readonly DependencyProperty ShowDropDownMenuProperty = DependencyProperty.Register("ShowDropDownMenu", typeof(bool), typeof(LayoutElement), new UIPropertyMetadata(false));
        public static readonly DependencyProperty ShowSearchProperty = DependencyProperty.Register("ShowSearch", typeof(bool), typeof(LayoutElement), new PropertyMetadata(false));
        public static readonly DependencyProperty CaptionProperty = DependencyProperty.Register("Caption", typeof(string), typeof(LayoutElement), new UIPropertyMetadata(""));
        public static readonly DependencyProperty ShowLabelProperty = DependencyProperty.Register("ShowLabel", typeof(bool), typeof(LayoutElement), new UIPropertyMetadata(true));
        public static readonly DependencyProperty ShowAlertProperty = DependencyProperty.Register("ShowAlert", typeof(bool), typeof(LayoutElement), new PropertyMetadata(false));
        public static readonly DependencyProperty SessionProperty = DependencyProperty.Register("Session", typeof(NGSession), typeof(LayoutElement), new UIPropertyMetadata(null));

        #endregion

        #region Selectable

        /// <summary>
        /// Selection state held as a Selectable.Types value in a dependency property, so it can be
        /// bound or styled. It starts as None.
        /// </summary>
        public Selectable.Types IsSelected
        {
            get { return (Selectable.Types)GetValue(IsSelectedProperty); }
            set { SetValue(IsSelectedProperty, value); }
        }

        #endregion

        #region Events

        /// <summary>
        /// Raised from OnValueChanged with the property item that changed. It fires only after
        /// Update has already applied the new value to the control.
        /// </summary>
        public event PropertyItem.ValueChangedDelegate ValueChanged;
        /// <summary>
        /// Raised through OnPropertyChanged. In this class that happens only for "Visible", because
        /// Visible is a plain property read from a property item and not a dependency property.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        #endregion

        #region Public properties

        /// <summary>
        /// The Show flags are read in UserControl_Loaded to choose the exposed property items, and
        /// some are also read in Update to choose what is drawn. Set them before the control loads,
        /// because only the Loaded handler rebuilds the list.
        /// </summary>
        public bool ShowSticky
        {
            get { return (bool)GetValue(ShowStickyProperty); }
            set { SetValue(ShowStickyProperty, value); }
        }

        public bool ShowSecNav
        {
            get { return (bool)GetValue(ShowSecNavProperty); }
            set { SetValue(ShowSecNavProperty, value); }
        }

        /// <summary>
        /// Stored as a dependency property with a zero default. Nothing in this class reads it.
        /// </summary>
        public Thickness Indent
        {
            get { return (Thickness)GetValue(IndentProperty); }
            set { SetValue(IndentProperty, value); }
        }

        /// <summary>
        /// The Category attribute from System.ComponentModel files this property under "Common
        /// Properties" in a property grid or designer. The other Show properties use it the same
        /// way.
        /// </summary>
        [System.ComponentModel.Category("Common Properties")]
        public bool ShowVisible
        {
            get { return (bool)GetValue(ShowVisibleProperty); }
            set { SetValue(ShowVisibleProperty, value); }
        }

        [System.ComponentModel.Category("Common Properties")]
        public bool ShowPicture
        {
            get { return (bool)GetValue(ShowPictureProperty); }
            set { SetValue(ShowPictureProperty, value); }
        }

        [System.ComponentModel.Category("Common Properties")]
        public bool ShowLogo
        {
            get { return (bool)GetValue(ShowLogoProperty); }
            set { SetValue(ShowLogoProperty, value); }
        }

        [System.ComponentModel.Category("Common Properties")]
        public bool ShowCommon
        {
            get { return (bool)GetValue(ShowCommonProperty); }
            set { SetValue(ShowCommonProperty, value); }
        }

        [System.ComponentModel.Category("Common Properties")]
        public bool ShowCommonTop
        {
            get { return (bool)GetValue(ShowCommonTopProperty); }
            set { SetValue(ShowCommonTopProperty, value); }
        }

        [System.ComponentModel.Category("Common Properties")]
        public bool ShowContact
        {
            get { return (bool)GetValue(ShowContactProperty); }
            set { SetValue(ShowContactProperty, value); }
        }

        [System.ComponentModel.Category("Common Properties")]
        public bool ShowVerticalNav
        {
            get { return (bool)GetValue(ShowVerticalNavProperty); }
            set { SetValue(ShowVerticalNavProperty, value); }
        }

        [System.ComponentModel.Category("Common Properties")]
        public bool ShowMargin
        {
            get { return (bool)GetValue(ShowMarginProperty); }
            set { SetValue(ShowMarginProperty, value); }
        }

        [System.ComponentModel.Category("Common Properties")]
        public bool ShowPanorama
        {
            get { return (bool)GetValue(ShowPanoramaProperty); }
            set { SetValue(ShowPanoramaProperty, value); }
        }

        [System.ComponentModel.Category("Common Properties")]
        public bool ShowFill
        {
            get { return (bool)GetValue(ShowFillProperty); }
            set { SetValue(ShowFillProperty, value); }
        }

        [System.ComponentModel.Category("Common Properties")]
        public bool ShowDropDownMenu
        {
            get { return (bool)GetValue(ShowDropDownMenuProperty); }
            set { SetValue(ShowDropDownMenuProperty, value); }
        }

        [System.ComponentModel.Category("Common Properties")]
        public bool ShowSearch
        {
            get { return (bool)GetValue(ShowSearchProperty); }
            set { SetValue(ShowSearchProperty, value); }
        }

        /// <summary>
        /// An empty string by default. This class stores it but does not read it.
        /// </summary>
        [System.ComponentModel.Category("Common Properties")]
        public string Caption
        {
            get { return (string)GetValue(CaptionProperty); }
            set { SetValue(CaptionProperty, value); }
        }

        /// <summary>
        /// The only Show flag whose default is true.
        /// </summary>
        [System.ComponentModel.Category("Common Properties")]
        public bool ShowLabel
        {
            get { return (bool)GetValue(ShowLabelProperty); }
            set { SetValue(ShowLabelProperty, value); }
        }

        [System.ComponentModel.Category("Common Properties")]
        public bool ShowAlert
        {
            get { return (bool)GetValue(ShowAlertProperty); }
            set { SetValue(ShowAlertProperty, value); }
        }

        /// <summary>
        /// Both brushes bind their own Session property to this one in the constructor, so
        /// assigning a session here reaches both of them through data binding.
        /// </summary>
        [System.ComponentModel.Category("Common Properties")]
        public NGSession Session
        {
            get { return (NGSession)GetValue(SessionProperty); }
            set { SetValue(SessionProperty, value); }
        }

        #endregion

        #region PropertyItems

        /// <summary>
        /// Starts as null but is replaced in the constructor with an empty list. The list is never
        /// null after construction.
        /// </summary>
        private List<PropertyItem> propertyItems = null;
        /// <summary>
        /// Returns the same list instance the Loaded handler clears and refills. A caller that
        /// holds the reference sees later rebuilds, and the list stays empty until Loaded has run.
        /// </summary>
        public List<PropertyItem> PropertyItems
        {
            get { return propertyItems; }
        }
        #endregion

        #region public properties

        /// <summary>
        /// Reads the current value of the visibility property item, which starts as true. Update
        /// hides the control when it is false. Bindings learn of changes through the
        /// PropertyChanged event that OnValueChanged raises for this name.
        /// </summary>
        public bool Visible
        {
            get { return this.PropertyItemVisible.Value; }
        }

        #endregion

        #region public property items

        /// <summary>
        /// Created in the constructor. Update assigns its Background from PropertyItemBackground,
        /// and its Brush property is bound to borderMain's background.
        /// </summary>
        public BackgroundBrush BackgroundBrush;
        /// <summary>
        /// Created in the constructor and bound to the control's own Background. Update assigns it
        /// only when ShowFill is set.
        /// </summary>
        public BackgroundBrush FillBrush;

        /// <summary>
        /// Every property item field is created in the constructor, whatever the flags say, so none
        /// of them is null afterwards. The Show flags only decide which ones appear in
        /// PropertyItems. Update reads several of them directly.
        /// </summary>
        public PropertyItemBackgroundNoFixed PropertyItemBackground;
        public PropertyItemBackgroundNoFixed PropertyItemFill;
        public PropertyItemMargin PropertyItemPadding;
        public PropertyItemMargin PropertyItemMargin;
        public PropertyItemBoolean PropertyItemVisible;
        public PropertyItemPicture PropertyItemPicture;
        public PropertyItemBoolean PropertyItemPanorama;
        public PropertyItemBoolean PropertyItemInheritance;
        public PropertyItemInt PropertyItemAutoProgress;
        public PropertyItemResponsiveImageSize PropertyItemHeight;
        public PropertyItemBoolean PropertyItemMuteVideo;
        public PropertyItemStyle PropertyItemBulletStyle;
        public PropertyItemColor PropertyItemBulletColorA;
        public PropertyItemColor PropertyItemBulletColorB;
        public PropertyItemBoolean PropertyItemCommonShowPages;
        public PropertyItemBoolean PropertyItemCommonShowFoldersAndPages;
        public PropertyItemBoolean PropertyItemCommonShowContact;
        public PropertyItemFont PropertyItemCommonFolders;
        public PropertyItemFont PropertyItemCommonPages;
        public PropertyItemFontStyle PropertyItemCommonPagesHover;
        public PropertyItemFont PropertyItemCommonText;
        public PropertyItemFontStyle PropertyItemCommonLink;
        public PropertyItemFontStyle PropertyItemCommonLinkHover;
        public PropertyItemHtml PropertyItemCommonHtml;
        public PropertyItemCustomFooter PropertyItemCommonCustomFooter;
        public PropertyItemSelection PropertyItemCommonPagesAlignment;
        public PropertyItemSelection PropertyItemCommonContactAlignment;
        public PropertyItemDropDownMenu PropertyItemDropDownMenu;
        public PropertyItemFont PropertyItemCommonTopPages;
        public PropertyItemFontStyle PropertyItemCommonTopPagesHover;
        public PropertyItemSelection PropertyItemCommonTopAlignment;
        public PropertyItemPicture PropertyItemLogo;
        public PropertyItemInt PropertyItemLogoWidth;
        public PropertyItemSelection PropertyItemLogoAlignment;
        public PropertyItemFont PropertyItemContactText;
        public PropertyItemFontStyle PropertyItemContactTextHover;
        public PropertyItemSelection PropertyItemContactAlignment;
        public PropertyItemContact PropertyItemContactContact;
        public PropertyItemInternationalSites PropertyItemContactInternationalSites;
        public PropertyItemHtml PropertyItemAlertHTML;
        public PropertyItemFont PropertyItemAlertText;
        public PropertyItemBoolean PropertyItemHideMobileDefaultTrue;
        public PropertyItemBoolean PropertyItemHideMobileDefaultFalse;
        public PropertyItemLink PropertyItemAlertLink;
        public PropertyItemString PropertyItemAlertLinkText;
        public PropertyItemMargin PropertyItemAlertLinkPadding;
        public PropertyItemBackground PropertyItemSearchBackground;
        public PropertyItemFont PropertyItemSearchFont;
        public PropertyItemStyle PropertyItemSearchStyle;
        public PropertyItemMargin PropertyItemSearchPadding;
        public PropertyItemBoolean PropertyItemSearchSuggestKeywords;
        public PropertyItemColor PropertyItemSearchButtonForeground;
        public PropertyItemColor PropertyItemSearchButtonBackground;
        public PropertyItemSelection PropertyItemVerticalNavPosition;
        public PropertyItemSelection PropertyItemVerticalNavWidth;
        public PropertyItemVerticalNavigation PropertyItemVerticalNav;
        public PropertyItemSelection PropertyItemSecNavLevel;
        public PropertyItemFont PropertyItemSecNavFont;
        public PropertyItemMargin PropertyItemSecNavItemPadding;
        public PropertyItemBoolean PropertyItemSecNavCenter;
        public PropertyItemBoolean PropertyItemSecNavHover;
        public PropertyItemBoolean PropertyItemSecNavMarkActive;
        public PropertyItemBoolean PropertyItemSticky;

        #endregion

        #region Constructor

        /// <summary>
        /// InitializeComponent must run first, because the last lines bind to borderMain, which
        /// exists only after the markup has loaded. Resource lookups work here even though the
        /// pluginResources field is declared below the constructor, because C# runs field
        /// initializers before the constructor body.
        /// </summary>
        public LayoutElement()
        {
            InitializeComponent();

            propertyItems = new List<PropertyItem>();

            // Each item takes a key, a localized label and a localized category from
            // pluginResources, plus a default value and OnValueChanged as its callback. That
            // callback is how every later edit reaches Update. The visibility item defaults to
            // true, so the first Update shows the control.
            PropertyItemVisible = new PropertyItemBoolean("visible", (string)pluginResources["visible"], (string)pluginResources["categoryBasic"], true, OnValueChanged);
            PropertyItemSticky = new PropertyItemBoolean("sticky", (string)pluginResources["sticky"], (string)pluginResources["categoryCommon"], false, OnValueChanged);

            // The background and fill items both start as transparent solid colors. An untouched
            // control therefore paints neither a border background nor a fill.
            PropertyItemBackground = new PropertyItemBackgroundNoFixed("background", (string)pluginResources["background"], (string)pluginResources["categoryCommon"], NGBackground.CreateSolidColor(Colors.Transparent), OnValueChanged, this, true, true);
            PropertyItemFill = new PropertyItemBackgroundNoFixed("fill", (string)pluginResources["fill"], (string)pluginResources["categoryCommon"], NGBackground.CreateSolidColor(Colors.Transparent), OnValueChanged, this, true, true);
            // Padding defaults to NGMargin(20) and outer margin to NGMargin(0). Update turns
            // padding into a Thickness for the picture viewer, the logo viewer or the padding
            // rectangle, and turns margin into borderMain's margin when ShowPanorama is set.
            PropertyItemPadding = new PropertyItemMargin("padding", (string)pluginResources["padding"], (string)pluginResources["categoryCommon"], new NGMargin(20), OnValueChanged);
            PropertyItemMargin = new PropertyItemMargin("margin", (string)pluginResources["margin"], (string)pluginResources["categoryCommon"], new NGMargin(0), OnValueChanged);
            // The media group holds height, picture, inheritance, auto progress, mute video and
            // bullet settings. Loaded exposes the whole group only when ShowPicture is set.
            PropertyItemHeight = new PropertyItemResponsiveImageSize("height", (string)pluginResources["height"], (string)pluginResources["categoryMedia"], new NGResponsiveImageSize(50), OnValueChanged);
            PropertyItemPicture = new PropertyItemPicture("picture", (string)pluginResources["picture"], (string)pluginResources["categoryMedia"], "", OnValueChanged, this);
            PropertyItemInheritance = new PropertyItemBoolean("inheritance", (string)pluginResources["inheritance"], (string)pluginResources["categoryMedia"], true, OnValueChanged);
            // The object initializer bounds the auto progress value to the range 0 to 60, labels
            // its unit with the localized "seconds" text, and starts it at 5.
            PropertyItemAutoProgress = new PropertyItemInt("autoprogress", (string)this.pluginResources["autoprogress"], (string)this.pluginResources["categoryMedia"], 5, OnValueChanged) { MinValue = 0, MaxValue = 60, Unit = (string)this.pluginResources["seconds"] };
            // Besides the default style name, the style item takes the folder path it is given
            // here. The search style item further down is built the same way with its own folder.
            PropertyItemBulletStyle = new PropertyItemStyle("bulletstyle", (string)this.pluginResources["bulletstyle"], (string)this.pluginResources["categoryMedia"], "bulletdefault", OnValueChanged, this, "/classes/plugins/ngpluginlayout/ngpluginlayoutflexr/styles/bullets");
            PropertyItemBulletColorA = new PropertyItemColor("bulletcolora", (string)this.pluginResources["bulletcolora"], (string)pluginResources["categoryMedia"], Colors.White, OnValueChanged, this);
            PropertyItemBulletColorB = new PropertyItemColor("bulletcolorb", (string)this.pluginResources["bulletcolorb"], (string)pluginResources["categoryMedia"], Colors.Black, OnValueChanged, this);
            PropertyItemMuteVideo = new PropertyItemBoolean("mutevideo", (string)pluginResources["mutevideo"], (string)pluginResources["categoryMedia"], true, OnValueChanged);

            // This group belongs to the "navandfooter" category, and Loaded exposes it only when
            // ShowCommon is set. The font and font style defaults are passed as strings and parsed
            // by NGFont and NGFontStyle.
            PropertyItemCommonShowPages = new PropertyItemBoolean("showpages", (string)pluginResources["commonPages"], (string)pluginResources["navandfooter"], true, OnValueChanged);
            PropertyItemCommonShowFoldersAndPages = new PropertyItemBoolean("showfoldersandpages", (string)this.pluginResources["commonFolderPages"], (string)pluginResources["navandfooter"], true, OnValueChanged);
            PropertyItemCommonShowContact = new PropertyItemBoolean("showcontact", (string)pluginResources["commonContact"], (string)pluginResources["navandfooter"], false, OnValueChanged);
            PropertyItemCommonPages = new PropertyItemFont("pages", (string)pluginResources["commonFontPages"], (string)pluginResources["navandfooter"], new NGFont("Open Sans,15,false,false,false,828282"), OnValueChanged, this);
            PropertyItemCommonFolders = new PropertyItemFont("folders", (string)pluginResources["commonFontFolders"], (string)pluginResources["navandfooter"], new NGFont("Open Sans,15,false,false,true,828282"), OnValueChanged, this);
            PropertyItemCommonText = new PropertyItemFont("commontext", (string)pluginResources["commonFontText"], (string)pluginResources["navandfooter"], new NGFont("Open Sans,15,false,false,false,828282"), OnValueChanged, this);
            PropertyItemCommonPagesHover = new PropertyItemFontStyle("text", (string)pluginResources["commonFontPagesHover"], (string)pluginResources["navandfooter"], new NGFontStyle("false,false,false,000000"), OnValueChanged, this);
            PropertyItemCommonLink = new PropertyItemFontStyle("link", (string)pluginResources["commonFontLinks"], (string)pluginResources["navandfooter"], new NGFontStyle("true,false,false,828282"), OnValueChanged, this);
            this.PropertyItemCommonLinkHover = new PropertyItemFontStyle("hover", (string)pluginResources["commonFontHover"], (string)pluginResources["navandfooter"], new NGFontStyle("true,false,false,000000"), OnValueChanged, this);
            PropertyItemCommonHtml = new PropertyItemHtml("html", (string)pluginResources["commonFooter"], (string)pluginResources["navandfooter"], "", OnValueChanged, this);
            PropertyItemCommonCustomFooter = new PropertyItemCustomFooter("customfooter", (string)pluginResources["commonCustom"], (string)pluginResources["navandfooter"], "", OnValueChanged, this);
            // Each selection item maps a stored key to a localized label. The stored value is one
            // of the keys "left", "center" or "right", and the label is what the user sees.
            PropertyItemCommonPagesAlignment = new PropertyItemSelection("pagesalignment", (string)this.pluginResources["alignmentpages"], (string)pluginResources["navandfooter"], "left", new Dictionary<string, string> { { "left", (string)this.pluginResources["left"] }, { "center", (string)this.pluginResources["center"] }, { "right", (string)this.pluginResources["right"] } }, OnValueChanged);
            PropertyItemCommonContactAlignment = new PropertyItemSelection("contactalignment", (string)this.pluginResources["alignmentcontact"], (string)pluginResources["navandfooter"], "right", new Dictionary<string, string> { { "left", (string)this.pluginResources["left"] }, { "center", (string)this.pluginResources["center"] }, { "right", (string)this.pluginResources["right"] } }, OnValueChanged);

            // These items use the same keys and labels as the common pages items but are separate
            // objects in the "nav" category. Loaded exposes them only when ShowCommonTop is set.
            PropertyItemCommonTopPages = new PropertyItemFont("pages", (string)pluginResources["commonFontPages"], (string)pluginResources["nav"], new NGFont("Open Sans,15,false,false,false,828282"), OnValueChanged, this);
            PropertyItemCommonTopPagesHover = new PropertyItemFontStyle("text", (string)pluginResources["commonFontPagesHover"], (string)pluginResources["nav"], new NGFontStyle("false,false,false,000000"), OnValueChanged, this);
            PropertyItemCommonTopAlignment = new PropertyItemSelection("alignment", (string)this.pluginResources["alignment"], (string)pluginResources["nav"], "right", new Dictionary<string, string> { { "left", (string)this.pluginResources["left"] }, { "center", (string)this.pluginResources["center"] }, { "right", (string)this.pluginResources["right"] } }, OnValueChanged);

            // Two items share the "hidemobile" key and label but differ in their default. Loaded
            // adds the first when ShowCommonTop, ShowContact, ShowAlert or ShowSecNav is set, and
            // the second when ShowVerticalNav is set.
            PropertyItemHideMobileDefaultTrue = new PropertyItemBoolean("hidemobile", (string)pluginResources["hidemobile"], (string)pluginResources["categoryBasic"], true, OnValueChanged);
            PropertyItemHideMobileDefaultFalse = new PropertyItemBoolean("hidemobile", (string)pluginResources["hidemobile"], (string)pluginResources["categoryBasic"], false, OnValueChanged);

            // The contact info group is exposed only when ShowContact is set. The contact value
            // starts from NGContact.Default and the international sites value starts as an empty
            // string.
            PropertyItemContactText = new PropertyItemFont("pages", (string)pluginResources["contact"], (string)pluginResources["contactInfo"], new NGFont("Open Sans,15,false,false,false,828282"), OnValueChanged, this);
            PropertyItemContactTextHover = new PropertyItemFontStyle("text", (string)pluginResources["contactInfoHover"], (string)pluginResources["contactInfo"], new NGFontStyle("false,false,false,000000"), OnValueChanged, this);
            PropertyItemContactAlignment = new PropertyItemSelection("alignment", (string)this.pluginResources["alignment"], (string)pluginResources["contactInfo"], "right", new Dictionary<string, string> { { "left", (string)this.pluginResources["left"] }, { "center", (string)this.pluginResources["center"] }, { "right", (string)this.pluginResources["right"] } }, OnValueChanged);
            PropertyItemContactContact = new PropertyItemContact("contact", (string)this.pluginResources["editcontact"], (string)pluginResources["contactInfo"], NGContact.Default, OnValueChanged, this);
            PropertyItemContactInternationalSites = new PropertyItemInternationalSites("internationalsites", (string)this.pluginResources["editinternationalsites"], (string)pluginResources["contactInfo"], "", OnValueChanged, this);
            // The panorama item defaults to true. When ShowPanorama is set, Update uses it to
            // choose between a full-width margin and an inset margin.
            PropertyItemPanorama = new PropertyItemBoolean("panorama", (string)pluginResources["panorama"], (string)pluginResources["categoryBasic"], true, OnValueChanged);
            PropertyItemDropDownMenu = new PropertyItemDropDownMenu("dropdownmenu", (string)this.pluginResources["editdropdown"], (string)pluginResources["categoryCommon"], NGDropDownMenu.Default, OnValueChanged, this);

            // The logo item uses the "logo" resource as both its label and its category, so the
            // three logo items are grouped together.
            PropertyItemLogo = new PropertyItemPicture("logo", (string)pluginResources["logo"], (string)pluginResources["logo"], "", OnValueChanged, this);
            // The logo width is bounded to the range 30 to 1200 and starts at 320. Update divides
            // it by 1.5 before using it as the viewer's MaxWidth.
            PropertyItemLogoWidth = new PropertyItemInt("logowidth", (string)pluginResources["width"], (string)pluginResources["logo"], 320, OnValueChanged) { MinValue = 30, MaxValue = 1200 };
            PropertyItemLogoAlignment = new PropertyItemSelection("alignment", (string)this.pluginResources["alignment"], (string)pluginResources["logo"], "left", new Dictionary<string, string> { { "left", (string)this.pluginResources["left"] }, { "center", (string)this.pluginResources["center"] }, { "right", (string)this.pluginResources["right"] } }, OnValueChanged);

            // The alert group is exposed only when ShowAlert is set. Its text font starts from a
            // white color string, and its link padding is parsed from the four-value string "5 15
            // 5 15".
            PropertyItemAlertHTML = new PropertyItemHtml("alerthtml", (string)pluginResources["editAlert"], (string)pluginResources["categoryAlert"], "", OnValueChanged, this);
            PropertyItemAlertText = new PropertyItemFont("alerttext", (string)pluginResources["font"], (string)pluginResources["categoryAlert"], new NGFont("Open Sans,15,false,false,false,ffffff"), OnValueChanged, this);
            PropertyItemAlertLink = new PropertyItemLink("alertlink", (string)pluginResources["link"], (string)pluginResources["categoryAlert"], "", OnValueChanged, this);
            PropertyItemAlertLinkText = new PropertyItemString("alertlinktext", (string)pluginResources["linktext"], (string)pluginResources["categoryAlert"], "", OnValueChanged);
            PropertyItemAlertLinkPadding = new PropertyItemMargin("alertlinkpadding", (string)pluginResources["linkpadding"], (string)pluginResources["categoryAlert"], new NGMargin("5 15 5 15"), OnValueChanged);

            // The search background is a plain PropertyItemBackground, not the NoFixed variant
            // used for the main background and fill. Its two trailing flags are false where those
            // pass true.
            PropertyItemSearchBackground = new PropertyItemBackground("searchbackground", (string)pluginResources["background"], (string)pluginResources["categorySearch"], new NGBackground("solid ffffff"), OnValueChanged, this, false, false);
            PropertyItemSearchPadding = new PropertyItemMargin("searchpadding", (string)pluginResources["padding"], (string)pluginResources["categorySearch"], new NGMargin("8"), OnValueChanged);
            PropertyItemSearchStyle = new PropertyItemStyle("searchstyle", (string)this.pluginResources["style"], (string)pluginResources["categorySearch"], "searchdefault", OnValueChanged, this, "/classes/plugins/ngpluginlayout/ngpluginlayoutflexr/styles/search");
            PropertyItemSearchFont = new PropertyItemFont("searchfont", (string)pluginResources["font"], (string)pluginResources["categorySearch"], new NGFont("Open Sans,15,false,false,false,444444"), OnValueChanged, this);
            PropertyItemSearchSuggestKeywords = new PropertyItemBoolean("searchsuggestkeywords", (string)pluginResources["suggest"], (string)pluginResources["categorySearch"], true, OnValueChanged);
            // The button background and foreground defaults are built with Color.FromRgb, as grey
            // (90, 90, 90) and white (255, 255, 255). The background item also passes an extra
            // true flag that the foreground item does not.
            PropertyItemSearchButtonBackground = new PropertyItemColor("searchbuttonbackground", (string)pluginResources["buttonbackground"], (string)pluginResources["categorySearch"], System.Windows.Media.Color.FromRgb(90, 90, 90), OnValueChanged, this, true);
            PropertyItemSearchButtonForeground = new PropertyItemColor("searchbuttonforeground", (string)pluginResources["buttonforeground"], (string)pluginResources["categorySearch"], System.Windows.Media.Color.FromRgb(255,255,255), OnValueChanged, this);

            // The vertical navigation position offers only "left" and "right" and starts at
            // "left". The width offers "small", "medium" and "large" and starts at "medium".
            PropertyItemVerticalNavPosition = new PropertyItemSelection("verticalnavposition", (string)pluginResources["position"], (string)pluginResources["categoryCommon"], "left", new Dictionary<string, string> { { "left", (string)this.pluginResources["left"] }, { "right", (string)this.pluginResources["right"] } }, OnValueChanged);
            PropertyItemVerticalNavWidth = new PropertyItemSelection("verticalnavwidth", (string)pluginResources["width"], (string)pluginResources["categoryCommon"], "medium", new Dictionary<string, string> { { "small", (string)this.pluginResources["smallwidth"] }, { "medium", (string)this.pluginResources["mediumwidth"] }, { "large", (string)this.pluginResources["largewidth"] } }, OnValueChanged);
            PropertyItemVerticalNav = new PropertyItemVerticalNavigation("verticalnav", (string)this.pluginResources["editverticalnav"], (string)pluginResources["categoryCommon"], NGVerticalNavigation.Default, OnValueChanged, this);

            // The stored level keys are "0", "2" and "3". The labels for "2" and "3" come from
            // string.Format on the localized "includelevel" text with that number as the argument,
            // so the text supplies the wording around the number.
            PropertyItemSecNavLevel = new PropertyItemSelection("secnavlevel", (string)this.pluginResources["level"], (string)pluginResources["categoryNavigation"], "0", new Dictionary<string, string> { { "0", (string)this.pluginResources["currentlevel"] }, { "2", string.Format((string)this.pluginResources["includelevel"], 2) }, { "3", string.Format((string)this.pluginResources["includelevel"], 3) } }, OnValueChanged);
            PropertyItemSecNavFont = new PropertyItemFont("secnavsearchfont", (string)pluginResources["font"], (string)pluginResources["categoryNavigation"], new NGFont("Open Sans,15,false,false,false,444444"), OnValueChanged, this);
            PropertyItemSecNavCenter = new PropertyItemBoolean("secnavcenter", (string)this.pluginResources["centerelement"], (string)pluginResources["categoryNavigation"], false, OnValueChanged);
            PropertyItemSecNavHover = new PropertyItemBoolean("secnavhover", (string)this.pluginResources["hover"], (string)pluginResources["categoryNavigation"], false, OnValueChanged);
            PropertyItemSecNavMarkActive = new PropertyItemBoolean("secnavmarkactive", (string)this.pluginResources["markactive"], (string)pluginResources["categoryNavigation"], false, OnValueChanged);
            // The secondary navigation font item is keyed "secnavsearchfont". Item padding is
            // parsed from the string "15".
            PropertyItemSecNavItemPadding = new PropertyItemMargin("secnavitempadding", (string)pluginResources["padding"], (string)pluginResources["categoryNavigation"], new NGMargin("15"), OnValueChanged);

            // The brush binds its Session to this control's Session dependency property, and
            // borderMain's Background binds to the brush's Brush property. Update then only has to
            // assign BackgroundBrush.Background; the binding carries the resulting brush to the
            // border.
            this.BackgroundBrush = new ZalvaRo.UI.BackgroundBrush();
            BindingOperations.SetBinding(this.BackgroundBrush, ZalvaRo.UI.BackgroundBrush.SessionProperty, new Binding("Session") { Source = this });
            this.borderMain.SetBinding(Border.BackgroundProperty, new Binding("Brush") { Source = this.BackgroundBrush });
            // The fill brush is wired the same way, except that its Brush is bound to this
            // control's own Background rather than to borderMain.
            this.FillBrush = new ZalvaRo.UI.BackgroundBrush();
            BindingOperations.SetBinding(this.FillBrush, ZalvaRo.UI.BackgroundBrush.SessionProperty, new Binding("Session") { Source = this });
            this.SetBinding(Control.BackgroundProperty, new Binding("Brush") { Source = this.FillBrush });
        }

        /// <summary>
        /// Supplies every localized label and category string used in the constructor. The field
        /// initializer runs before the constructor body, which is why the constructor can read it.
        /// </summary>
        private PluginResources pluginResources = new PluginResources();

        #endregion

        #region Private functions

        /// <summary>
        /// Handler for the Loaded routed event. It clears and refills propertyItems from the Show
        /// flags, then runs Update once. WPF can raise Loaded again when a control is taken out of
        /// and put back into the visual tree, and the Clear keeps a repeated run from adding
        /// duplicates.
        /// </summary>
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            propertyItems.Clear();
            // The visibility item is exposed only with ShowVisible. Without that flag the item
            // keeps its value, true unless changed in code, so Update keeps the control visible.
            if (ShowVisible)
            {
                propertyItems.Add(PropertyItemVisible);
            }

            // Any one of these four flags adds the "hidemobile" item whose default is true. With
            // several of them set, it is still added only once.
            if (ShowCommonTop || ShowContact || ShowAlert || ShowSecNav)
            {
                propertyItems.Add(PropertyItemHideMobileDefaultTrue);
            }

            if (ShowVerticalNav)
            {
                propertyItems.Add(PropertyItemHideMobileDefaultFalse);
            }

            // PropertyItems and propertyItems are the same list, so this Add has the same effect
            // as the others.
            if (ShowPanorama)
            {
                PropertyItems.Add(PropertyItemPanorama);
            }

            // Background is added on every run whatever the flags say, and padding is added a few
            // lines below in the same way. An empty flag set therefore still yields two items.
            propertyItems.Add(PropertyItemBackground);

            if (ShowFill)
            {
                propertyItems.Add(PropertyItemFill);
            }

            propertyItems.Add(PropertyItemPadding);

            if (ShowMargin)
            {
                propertyItems.Add(PropertyItemMargin);
            }

            if (ShowSticky)
            {
                PropertyItems.Add(PropertyItemSticky);
            }

            // A single flag adds all eight media items, in this order. The order of the Add calls
            // is the order of entries in PropertyItems.
            if (ShowPicture)
            {
                propertyItems.Add(PropertyItemHeight);
                propertyItems.Add(PropertyItemPicture);
                propertyItems.Add(PropertyItemInheritance);
                propertyItems.Add(PropertyItemAutoProgress);
                propertyItems.Add(PropertyItemMuteVideo);
                PropertyItems.Add(PropertyItemBulletStyle);
                PropertyItems.Add(PropertyItemBulletColorA);
                PropertyItems.Add(PropertyItemBulletColorB);
            }

            if (ShowLogo)
            {
                propertyItems.Add(PropertyItemLogo);
                propertyItems.Add(PropertyItemLogoWidth);
                propertyItems.Add(PropertyItemLogoAlignment);
            }

            // The common group is the largest, at thirteen items. Its toggles and alignments come
            // before the footer content and the fonts.
            if (ShowCommon)
            {
                propertyItems.Add(PropertyItemCommonShowPages);
                propertyItems.Add(PropertyItemCommonPagesAlignment);
                propertyItems.Add(PropertyItemCommonShowFoldersAndPages);
                propertyItems.Add(PropertyItemCommonShowContact);
                propertyItems.Add(PropertyItemCommonContactAlignment);
                propertyItems.Add(PropertyItemCommonCustomFooter);
                propertyItems.Add(PropertyItemCommonHtml);
                propertyItems.Add(PropertyItemCommonFolders);
                propertyItems.Add(PropertyItemCommonPages);
                propertyItems.Add(PropertyItemCommonPagesHover);
                propertyItems.Add(PropertyItemCommonText);
                propertyItems.Add(PropertyItemCommonLink);
                propertyItems.Add(PropertyItemCommonLinkHover);
            }

            if (ShowCommonTop)
            {
                propertyItems.Add(PropertyItemCommonTopPages);
                propertyItems.Add(PropertyItemCommonTopPagesHover);
                propertyItems.Add(PropertyItemCommonTopAlignment);
            }

            if (ShowContact)
            {
                propertyItems.Add(PropertyItemContactText);
                propertyItems.Add(PropertyItemContactTextHover);
                propertyItems.Add(PropertyItemContactAlignment);
                propertyItems.Add(PropertyItemContactContact);
                propertyItems.Add(PropertyItemContactInternationalSites);
            }

            // The drop-down menu is one composite item built from NGDropDownMenu.Default.
            if (ShowDropDownMenu)
            {
                propertyItems.Add(this.PropertyItemDropDownMenu);
            }

            if (ShowAlert)
            {
                propertyItems.Add(PropertyItemAlertText);
                propertyItems.Add(PropertyItemAlertHTML);
                propertyItems.Add(PropertyItemAlertLink);
                propertyItems.Add(PropertyItemAlertLinkText);
                propertyItems.Add(PropertyItemAlertLinkPadding);
            }

            // Shares the trigger with the "hidemobile" item above: with ShowSecNav set, that item
            // is followed here by six secondary navigation items.
            if (ShowSecNav)
            {
                propertyItems.Add(PropertyItemSecNavLevel);
                propertyItems.Add(PropertyItemSecNavFont);
                propertyItems.Add(PropertyItemSecNavItemPadding);
                propertyItems.Add(PropertyItemSecNavCenter);
                propertyItems.Add(PropertyItemSecNavHover);
                propertyItems.Add(PropertyItemSecNavMarkActive);
            }

            if (ShowSearch)
            {
                propertyItems.Add(PropertyItemSearchBackground);
                propertyItems.Add(PropertyItemSearchFont);
                propertyItems.Add(PropertyItemSearchStyle);
                propertyItems.Add(PropertyItemSearchButtonBackground);
                propertyItems.Add(PropertyItemSearchButtonForeground);
                propertyItems.Add(PropertyItemSearchPadding);
                propertyItems.Add(PropertyItemSearchSuggestKeywords);
            }

            // ShowVerticalNav contributes at two places: the default-false "hidemobile" item near
            // the start of the list and these three items at the end.
            if (ShowVerticalNav)
            {
                propertyItems.Add(PropertyItemVerticalNavPosition);
                propertyItems.Add(PropertyItemVerticalNavWidth);
                propertyItems.Add(PropertyItemVerticalNav);
            }

            // Runs Update after the list is built so the visuals match the current item values
            // before any edit has happened.
            Update();
        }

        /// <summary>
        /// Notify subscribers for property change
        /// </summary>
        public void OnPropertyChanged(string propertyName)
        {
            // With no subscribers the call does nothing; otherwise each subscriber receives this
            // control as the sender and the given name.
            if (this.PropertyChanged != null)
            {
                this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        #endregion

        #region Private functions

        /// <summary>
        /// Copies the current property item values into the visual elements. It is called once from
        /// the Loaded handler and again after every item change. When the visibility item is false
        /// it only hides the control and leaves every other visual as it was.
        /// </summary>
        private void Update()
        {
            if (PropertyItemVisible.Value == true)
            {
                // Hidden is used rather than Collapsed in both branches. In WPF a Hidden element
                // still takes up its layout space; it is just not drawn.
                this.Visibility = Visibility.Visible;

                if (this.ShowPicture)
                {
                    // The picture viewer gets the picture item's value and the padding as its
                    // margin. The padding rectangle is hidden so only the picture shows.
                    pictureViewer.PictureUID = PropertyItemPicture.Value;
                    // Padding becomes a Thickness in one of two ways. If IndividualMargins is set,
                    // its four sides are used; otherwise All is used for every side. For example,
                    // All = 20 without individual margins gives Thickness(20, 20, 20, 20).
                    pictureViewer.Margin = PropertyItemPadding.Value.IndividualMargins ? new Thickness(PropertyItemPadding.Value.Left, PropertyItemPadding.Value.Top, PropertyItemPadding.Value.Right, PropertyItemPadding.Value.Bottom) : new Thickness(PropertyItemPadding.Value.All);
                    rectanglePadding.Visibility = Visibility.Hidden;
                    pictureViewer.Visibility = Visibility.Visible;
                }
                else
                {
                    // Without a picture, the same padding Thickness moves onto the padding
                    // rectangle and the picture viewer is hidden.
                    rectanglePadding.Margin = PropertyItemPadding.Value.IndividualMargins ? new Thickness(PropertyItemPadding.Value.Left, PropertyItemPadding.Value.Top, PropertyItemPadding.Value.Right, PropertyItemPadding.Value.Bottom) : new Thickness(PropertyItemPadding.Value.All);
                    pictureViewer.Visibility = Visibility.Hidden;
                }

                // The logo branch repeats the picture pattern for the logo viewer. When both flags
                // are set, both viewers get the padding margin and the padding rectangle stays
                // hidden.
                if (this.ShowLogo)
                {
                    pictureViewerLogo.PictureUID = PropertyItemLogo.Value;
                    pictureViewerLogo.Margin = PropertyItemPadding.Value.IndividualMargins ? new Thickness(PropertyItemPadding.Value.Left, PropertyItemPadding.Value.Top, PropertyItemPadding.Value.Right, PropertyItemPadding.Value.Bottom) : new Thickness(PropertyItemPadding.Value.All);
                    rectanglePadding.Visibility = Visibility.Hidden;
                    pictureViewerLogo.Visibility = Visibility.Visible;
                    // The stored width is divided by 1.5 for the preview. The default 320 gives a
                    // MaxWidth of about 213.3, and the allowed range 30 to 1200 maps to 20 to 800.
                    pictureViewerLogo.MaxWidth = PropertyItemLogoWidth.Value / 1.5;

                    // Only "right" and "center" are matched. Any other stored value, including
                    // "left" or an unexpected string, ends in Left alignment.
                    if (PropertyItemLogoAlignment.Value == "right")
                    {
                        pictureViewerLogo.HorizontalAlignment = HorizontalAlignment.Right;
                    }
                    else if (PropertyItemLogoAlignment.Value == "center")
                    {
                        pictureViewerLogo.HorizontalAlignment = HorizontalAlignment.Center;
                    }
                    else
                    {
                        pictureViewerLogo.HorizontalAlignment = HorizontalAlignment.Left;
                    }
                }
                else
                {
                    // With ShowLogo off, the padding rectangle gets the padding margin here. If
                    // ShowPicture is on, the rectangle is still hidden from the earlier branch, so
                    // this margin has no visible effect.
                    rectanglePadding.Margin = PropertyItemPadding.Value.IndividualMargins ? new Thickness(PropertyItemPadding.Value.Left, PropertyItemPadding.Value.Top, PropertyItemPadding.Value.Right, PropertyItemPadding.Value.Bottom) : new Thickness(PropertyItemPadding.Value.All);
                    pictureViewerLogo.Visibility = Visibility.Hidden;
                }

                // borderMain's margin changes only when ShowPanorama is set. Otherwise Update
                // leaves it at whatever it was before.
                if (this.ShowPanorama)
                {
                    if (PropertyItemPanorama.Value == true)
                    {
                        // With panorama on, the left and right margins are forced to 0 and only
                        // top and bottom come from the margin item. For example, All = 10 gives
                        // Thickness(0, 10, 0, 10).
                        borderMain.Margin = new System.Windows.Thickness(0, PropertyItemMargin.Value.IndividualMargins ? PropertyItemMargin.Value.Top : PropertyItemMargin.Value.All, 0, (PropertyItemMargin.Value.IndividualMargins ? PropertyItemMargin.Value.Bottom : PropertyItemMargin.Value.All));
                    }
                    else
                    {
                        // With panorama off, 30 is added to the left and right sides. For example,
                        // All = 10 without individual margins gives Thickness(40, 10, 40, 10), and
                        // the default margin of 0 gives Thickness(30, 0, 30, 0).
                        borderMain.Margin = new System.Windows.Thickness((PropertyItemMargin.Value.IndividualMargins ? PropertyItemMargin.Value.Left : PropertyItemMargin.Value.All) + 30, (PropertyItemMargin.Value.IndividualMargins ? PropertyItemMargin.Value.Top : PropertyItemMargin.Value.All), (PropertyItemMargin.Value.IndividualMargins ? PropertyItemMargin.Value.Right : PropertyItemMargin.Value.All) + 30, (PropertyItemMargin.Value.IndividualMargins ? PropertyItemMargin.Value.Bottom : PropertyItemMargin.Value.All));
                    }
                }

                // Assigning Background on the brush is enough; the binding set up in the
                // constructor carries the resulting Brush to borderMain.
                this.BackgroundBrush.Background = this.PropertyItemBackground.Value;

                // The fill brush is updated only with ShowFill. Otherwise the control's Background
                // keeps whatever the fill brush already held, starting from its initial state.
                if (this.ShowFill)
                {
                    this.FillBrush.Background = this.PropertyItemFill.Value;
                }
            }
            else
            {
                this.Visibility = Visibility.Hidden;
            }
        }

        /// <summary>
        /// The callback every property item got in the constructor. It redraws first, then notifies
        /// listeners, so ValueChanged subscribers read a control that already shows the new value.
        /// </summary>
        private void OnValueChanged(PropertyItem propertyItem)
        {
            Update();

            // With no subscribers to ValueChanged, the redraw is the only effect.
            if (this.ValueChanged != null)
            {
                this.ValueChanged(propertyItem);
            }

            // The check compares object references. Only the visibility item raises
            // PropertyChanged for "Visible", the one property here whose value comes straight from
            // a property item.
            if (propertyItem == PropertyItemVisible)
            {
                this.OnPropertyChanged("Visible");
            }
        }

        #endregion
    }
}
