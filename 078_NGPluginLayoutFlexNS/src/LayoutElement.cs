/*
 * A configurable layout block for an editor surface. It owns a fixed set of property items
 * covering size, visibility, border, background, shadow, eyecatcher, logo, search box, navigation,
 * content and panorama settings. Every item reports changes to OnValueChanged, which redraws the
 * XAML parts through Update and then re-raises the change to listeners. The Show… flags decide two
 * things: which items UserControl_Loaded puts into PropertyItems, and which content mode Update
 * renders. Eyecatcher preview controls are built through the Session's eyecatcher controller and
 * cached by id, so switching back to an earlier eyecatcher reuses its control.
 */
using ZalvaRo;
using ZalvaRo.UI;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Markup;
using System.Windows.Media;
using System.Windows.Media.Effects;

namespace NGPluginLayoutFlexNS {
    //-------------------------------------------------------------------------------------------------------

    /// <summary>
    /// Interaction logic for LayoutElement.xaml
    /// </summary>
    public partial class LayoutElement : UserControl, IPropertyItemContainer, INotifyPropertyChanged {

        //---------------------

        public static readonly DependencyProperty IsSelectedProperty = DependencyProperty.Register("IsSelected", typeof(Selectable.Types), typeof(LayoutElement), new UIPropertyMetadata(Selectable.Types.None));
        public Selectable.Types IsSelected { get { return (Selectable.Types)GetValue(IsSelectedProperty); } set { SetValue(IsSelectedProperty, value); } }

        /// <summary>
        /// Source of every label and category string handed to the property items; each lookup is
        /// indexed by key and cast to string.
        /// </summary>
        private PluginResources pluginResources = new PluginResources();
        /// <summary>
        /// Backing list for PropertyItems; it stays empty until UserControl_Loaded fills it, and
        /// each Loaded clears and refills it.
        /// </summary>
        private List<PropertyItem> propertyItems;
        /// <summary>
        /// Cache of eyecatcher preview controls keyed by eyecatcher id, so reselecting an id shows
        /// the same control instance instead of creating a new one.
        /// </summary>
        private Dictionary<string, FrameworkElement> previewControls = new Dictionary<string, FrameworkElement>();
        /// <summary>
        /// One shared effect instance: it is attached to borderMain only while the shadow opacity
        /// is nonzero, and Update reconfigures it in place.
        /// </summary>
        private DropShadowEffect dropShadowEffect;
        /// <summary>
        /// Id of the preview currently placed in gridEyecatcher; it starts as null, so the first
        /// non-empty id always counts as a change.
        /// </summary>
        private string currentPreviewControlID;

        /// <summary>
        /// Bound to this control's Session in the constructor and feeding borderMain's Background;
        /// Update assigns its Background from PropertyItemBackground.
        /// </summary>
        public BackgroundBrush BackgroundBrush;
        /// <summary>
        /// Same arrangement as BackgroundBrush, but for borderSearch, fed from
        /// PropertyItemSearchBackground.
        /// </summary>
        public BackgroundBrush BackgroundBrushSearch;

        /// <summary>
        /// Content width only; TotalWidth and Update add margin, padding and border widths on top
        /// of it.
        /// </summary>
        public PropertyItemInt PropertyItemWidth;

        /// <summary>
        /// Common appearance items; UserControl_Loaded always lists these, and Update always
        /// applies them while the control is visible.
        /// </summary>
        public PropertyItemBackground PropertyItemBackground;
        public PropertyItemMargin PropertyItemBorderWidth;
        public PropertyItemColor PropertyItemBorderColor;
        public PropertyItemRoundedCorners PropertyItemRoundedCorners;
        public PropertyItemMargin PropertyItemMargin;
        public PropertyItemMargin PropertyItemPadding;

        /// <summary>
        /// Update reads PropertyItemVisible even when ShowVisible keeps it out of the list; its
        /// constructor default is true.
        /// </summary>
        public PropertyItemBoolean PropertyItemVisible;
        public PropertyItemEyecatcher PropertyItemEyecatcher;
        public PropertyItemShadow PropertyItemShadow;
        public PropertyItemSelection PropertyItemSubNavigation;
        public PropertyItemBoolean PropertyItemShowBreadcrumbs;
        public PropertyItemColor PropertyItemBorderBreadcrumbs;
        public PropertyItemNavigation PropertyItemNavigationHorizontal;
        public PropertyItemNavigation PropertyItemNavigationVertical;

        /// <summary>
        /// Search box items, listed by UserControl_Loaded and applied by Update only when
        /// ShowSearch is set.
        /// </summary>
        public PropertyItemColor PropertyItemSearchBorderColor;
        public PropertyItemColor PropertyItemSearchColor;
        public PropertyItemBackground PropertyItemSearchBackground;
        public PropertyItemMargin PropertyItemSearchBorderWidth;
        public PropertyItemRoundedCorners PropertyItemSearchRoundedCorners;
        public PropertyItemStyle PropertyItemSearchStyle;

        /// <summary>
        /// Panorama items, listed only when ShowPanorama is set; their changes still pass through
        /// OnValueChanged like every other item.
        /// </summary>
        public PropertyItemBackground PropertyItemFill;
        public PropertyItemLine PropertyItemLineTop;
        public PropertyItemLine PropertyItemLineBottom;
        public PropertyItemSelection PropertyItemPosition;
        public PropertyItemNavigation PropertyItemNavigationCommon;
        public PropertyItemPicture PropertyItemLogo;

        //---------------------

        [Category("Common Properties")]
        public int DefaultWidth {
            // Zero means automatic width: the width item is not listed and Update sets Width to
            // NaN. A nonzero value seeds the width item on Loaded.
            get => (int)GetValue(DefaultWidthProperty);
            set => SetValue(DefaultWidthProperty, value);
        }

        public static readonly DependencyProperty DefaultWidthProperty = DependencyProperty.Register("DefaultWidth", typeof(int), typeof(LayoutElement), new UIPropertyMetadata(0));

        /// <summary>
        /// None of the Show… flags registers a change callback, so changing one after Loaded has no
        /// effect on the list until the next Loaded and no effect on rendering until the next
        /// Update.
        /// </summary>
        [Category("Common Properties")]
        public bool ShowVisible {
            get => (bool)GetValue(ShowVisibleProperty);
            set => SetValue(ShowVisibleProperty, value);
        }

        /// <summary>
        /// Update checks this flag before ShowLogo and ShowSearch; when several are set, only the
        /// first one in that chain is rendered.
        /// </summary>
        [Category("Common Properties")]
        public bool ShowEyecatcher {
            get => (bool)GetValue(ShowEyecatcherProperty);
            set => SetValue(ShowEyecatcherProperty, value);
        }

        [Category("Common Properties")]
        public bool ShowLogo {
            get => (bool)GetValue(ShowLogoProperty);
            set => SetValue(ShowLogoProperty, value);
        }

        [Category("Common Properties")]
        public bool ShowPanorama {
            get => (bool)GetValue(ShowPanoramaProperty);
            set => SetValue(ShowPanoramaProperty, value);
        }

        [Category("Common Properties")]
        public bool ShowContentSettings {
            get => (bool)GetValue(ShowContentSettingsProperty);
            set => SetValue(ShowContentSettingsProperty, value);
        }

        /// <summary>
        /// Besides listing the horizontal navigation item, this flag also lists the position item.
        /// </summary>
        [Category("Common Properties")]
        public bool ShowNavigationHorizontal {
            get => (bool)GetValue(ShowNavigationHorizontalProperty);
            set => SetValue(ShowNavigationHorizontalProperty, value);
        }

        [Category("Common Properties")]
        public bool ShowNavigationVertical {
            get => (bool)GetValue(ShowNavigationVerticalProperty);
            set => SetValue(ShowNavigationVerticalProperty, value);
        }

        [Category("Common Properties")]
        public bool ShowNavigationCommon {
            get => (bool)GetValue(ShowNavigationCommonProperty);
            set => SetValue(ShowNavigationCommonProperty, value);
        }

        public static readonly DependencyProperty ShowVisibleProperty = DependencyProperty.Register("ShowVisible", typeof(bool), typeof(LayoutElement), new UIPropertyMetadata(false));
        public static readonly DependencyProperty ShowEyecatcherProperty = DependencyProperty.Register("ShowEyecatcher", typeof(bool), typeof(LayoutElement), new UIPropertyMetadata(false));
        public static readonly DependencyProperty ShowLogoProperty = DependencyProperty.Register("ShowLogo", typeof(bool), typeof(LayoutElement), new UIPropertyMetadata(false));
        public static readonly DependencyProperty ShowPanoramaProperty = DependencyProperty.Register("ShowPanorama", typeof(bool), typeof(LayoutElement), new UIPropertyMetadata(false));
        public static readonly DependencyProperty ShowContentSettingsProperty = DependencyProperty.Register("ShowContentSettings", typeof(bool), typeof(LayoutElement), new UIPropertyMetadata(false));
        public static readonly DependencyProperty ShowNavigationHorizontalProperty = DependencyProperty.Register("ShowNavigationHorizontal", typeof(bool), typeof(LayoutElement), new UIPropertyMetadata(false));
        public static readonly DependencyProperty ShowNavigationVerticalProperty = DependencyProperty.Register("ShowNavigationVertical", typeof(bool), typeof(LayoutElement), new UIPropertyMetadata(false));
        public static readonly DependencyProperty ShowNavigationCommonProperty = DependencyProperty.Register("ShowNavigationCommon", typeof(bool), typeof(LayoutElement), new UIPropertyMetadata(false));

        public Thickness Indent {
            get => (Thickness)GetValue(IndentProperty);
            set => SetValue(IndentProperty, value);
        }

        public static readonly DependencyProperty IndentProperty = DependencyProperty.Register("Indent", typeof(Thickness), typeof(LayoutElement), new UIPropertyMetadata(new Thickness(0)));

        [Category("Common Properties")]
        public bool ShowSearch {
            get => (bool)GetValue(ShowSearchProperty);
            set => SetValue(ShowSearchProperty, value);
        }

        public static readonly DependencyProperty ShowSearchProperty = DependencyProperty.Register("ShowSearch", typeof(bool), typeof(LayoutElement), new UIPropertyMetadata(false));

        //---------------------

        public int TotalWidth {
            // Zero while hidden, otherwise content width plus TotalMargins. For example, with
            // width 200 and margin, padding and border TotalWidth values of 20, 20 and 2, the
            // result is 242.
            get {
                if (PropertyItemVisible.Value) return PropertyItemWidth.Value + TotalMargins; else return 0;
            }
        }

        public int TotalMargins {
            get {
                // Horizontal space around the content; TotalWidth and UpdateTotalWidth subtract or
                // add it.
                return PropertyItemMargin.Value.TotalWidth + PropertyItemPadding.Value.TotalWidth + PropertyItemBorderWidth.Value.TotalWidth;
            }
        }

        //---------------------

        [Category("Common Properties")]
        public string Caption {
            get { return (string)GetValue(CaptionProperty); }
            set { SetValue(CaptionProperty, value); }
        }

        public static readonly DependencyProperty CaptionProperty = DependencyProperty.Register("Caption", typeof(string), typeof(LayoutElement), new UIPropertyMetadata(""));

        //---------------------

        [Category("Common Properties")]
        public bool ShowLabel {
            get => (bool)GetValue(ShowLabelProperty);
            set => SetValue(ShowLabelProperty, value);
        }

        /// <summary>
        /// Defaults to true, unlike the Show… flags above, which default to false.
        /// </summary>
        public static readonly DependencyProperty ShowLabelProperty = DependencyProperty.Register("ShowLabel", typeof(bool), typeof(LayoutElement), new UIPropertyMetadata(true));

        //---------------------

        [Category("Common Properties")]
        public NGMargin DefaultMargin {
            get => (NGMargin)GetValue(DefaultMarginProperty);
            set => SetValue(DefaultMarginProperty, value);
        }

        /// <summary>
        /// The callback runs only when the value is set after registration, not for the registered
        /// default. It relies on PropertyItemMargin already existing, and it changes the item's
        /// DefaultValue but never its current Value.
        /// </summary>
        public static readonly DependencyProperty DefaultMarginProperty = DependencyProperty.Register("DefaultMargin", typeof(NGMargin), typeof(LayoutElement), new UIPropertyMetadata(new NGMargin(10), (s, e) => {
            ((LayoutElement)s).PropertyItemMargin.DefaultValue = (NGMargin)e.NewValue;
        }));

        //-------------------

        [Category("Common Properties")]
        public NGMargin DefaultPadding {
            get => (NGMargin)GetValue(DefaultPaddingProperty);
            set => SetValue(DefaultPaddingProperty, value);
        }

        /// <summary>
        /// Same rule as DefaultMargin, applied to PropertyItemPadding.DefaultValue.
        /// </summary>
        public static readonly DependencyProperty DefaultPaddingProperty = DependencyProperty.Register("DefaultPadding", typeof(NGMargin), typeof(LayoutElement), new UIPropertyMetadata(new NGMargin(10), (s, e) => {
            ((LayoutElement)s).PropertyItemPadding.DefaultValue = (NGMargin)e.NewValue;
        }));

        //-------------------

        [Category("Common Properties")]
        public NGSession Session {
            get => (NGSession)GetValue(SessionProperty);
            set => SetValue(SessionProperty, value);
        }

        /// <summary>
        /// Has no default, so it stays null until set. Both background brushes bind to it, and
        /// GetPreviewControl needs it for any eyecatcher id that is not cached yet.
        /// </summary>
        public static readonly DependencyProperty SessionProperty = DependencyProperty.Register("Session", typeof(NGSession), typeof(LayoutElement), new UIPropertyMetadata());

        //-------------------

        public List<PropertyItem> PropertyItems { get { return propertyItems; } }
        /// <summary>
        /// Raised after Update for every item change, so listeners observe an already redrawn
        /// control.
        /// </summary>
        public event PropertyItem.ValueChangedDelegate ValueChanged;

        /// <summary>
        /// Mirrors PropertyItemVisible; OnValueChanged raises PropertyChanged("Visible") when that
        /// item changes.
        /// </summary>
        public bool Visible { get { return PropertyItemVisible.Value; } }

        public LayoutElement() {
            // Must run first, because the constructor binds to borderMain and borderSearch, which
            // exist only afterwards.
            InitializeComponent();

            // Direction 315 is only an initial value; Update overwrites opacity, blur, depth and
            // direction from the shadow item.
            dropShadowEffect = new DropShadowEffect();
            dropShadowEffect.Color = Colors.Black;
            dropShadowEffect.Direction = 315;

            propertyItems = new List<PropertyItem>();

            // Every item is wired to the same OnValueChanged, so any single change triggers a full
            // Update.
            PropertyItemVisible = new PropertyItemBoolean("visible", (string)pluginResources["visible"], (string)pluginResources["categoryBasic"], true, new PropertyItem.ValueChangedDelegate(OnValueChanged));
            // DefaultWidth still holds its registered 0 here, because markup sets it after
            // construction; UserControl_Loaded corrects both the value and the default.
            PropertyItemWidth = new PropertyItemInt("width", (string)pluginResources["width"], (string)pluginResources["categoryBasic"], DefaultWidth, new PropertyItem.ValueChangedDelegate(OnValueChanged));

            PropertyItemLogo = new PropertyItemPicture("logo", (string)pluginResources["picture"], (string)pluginResources["categoryCommon"], "", new PropertyItem.ValueChangedDelegate(OnValueChanged), this);
            PropertyItemBackground = new PropertyItemBackground("background", (string)pluginResources["background"], (string)pluginResources["categoryCommon"], NGBackground.CreateSolidColor(Colors.Transparent), new PropertyItem.ValueChangedDelegate(OnValueChanged), this, true, false);
            PropertyItemBorderColor = new PropertyItemColor("bordercolor", (string)pluginResources["bordercolor"], (string)pluginResources["categoryCommon"], Colors.LightGray, new PropertyItem.ValueChangedDelegate(OnValueChanged), this, false, "");
            PropertyItemBorderWidth = new PropertyItemMargin("borderwidth", (string)pluginResources["borderwidth"], (string)pluginResources["categoryCommon"], new NGMargin(1), new PropertyItem.ValueChangedDelegate(OnValueChanged));
            PropertyItemRoundedCorners = new PropertyItemRoundedCorners("roundedcorners", (string)pluginResources["roundedcorners"], (string)pluginResources["categoryCommon"], new NGRoundedCorners(0), new PropertyItem.ValueChangedDelegate(OnValueChanged));
            PropertyItemMargin = new PropertyItemMargin("margin", (string)pluginResources["margin"], (string)pluginResources["categoryCommon"], new NGMargin(10), new PropertyItem.ValueChangedDelegate(OnValueChanged));
            PropertyItemPadding = new PropertyItemMargin("padding", (string)pluginResources["padding"], (string)pluginResources["categoryCommon"], new NGMargin(10), new PropertyItem.ValueChangedDelegate(OnValueChanged));
            PropertyItemEyecatcher = new PropertyItemEyecatcher("eyecatcher", (string)pluginResources["eyecatcherstyle"], (string)pluginResources["categoryCommon"], "", new PropertyItem.ValueChangedDelegate(OnValueChanged), this);
            PropertyItemShadow = new PropertyItemShadow("shadow", (string)pluginResources["shadow"], (string)pluginResources["categoryCommon"], new NGShadow(0, 3, 3, NGShadow.Directions.SW), new PropertyItem.ValueChangedDelegate(OnValueChanged));

            PropertyItemShowBreadcrumbs = new PropertyItemBoolean("showbreadcrumbs", (string)pluginResources["showBreadcrumbs"], (string)pluginResources["categoryContent"], false, new PropertyItem.ValueChangedDelegate(OnValueChanged));
            PropertyItemBorderBreadcrumbs = new PropertyItemColor("borderbreadcrumbs", (string)pluginResources["borderBreadcrumbs"], (string)pluginResources["categoryContent"], Colors.Transparent, new PropertyItem.ValueChangedDelegate(OnValueChanged), this, true, "");

            // The three navigation items share one label and category and differ only in key,
            // default value and orientation.
            PropertyItemNavigationHorizontal = new PropertyItemNavigation("navigationhorizontal", (string)pluginResources["navigationstyle"], (string)pluginResources["categoryNav"], "NGPluginNavigationDropDown", new PropertyItem.ValueChangedDelegate(OnValueChanged), this, NGPluginNavigation.Orientations.Horizontal);
            PropertyItemNavigationVertical = new PropertyItemNavigation("navigationvertical", (string)pluginResources["navigationstyle"], (string)pluginResources["categoryNav"], "NGPluginNavigationVertical", new PropertyItem.ValueChangedDelegate(OnValueChanged), this, NGPluginNavigation.Orientations.Vertical);
            PropertyItemNavigationCommon = new PropertyItemNavigation("navigationcommon", (string)pluginResources["navigationstyle"], (string)pluginResources["categoryNav"], "NGPluginNavigationCommon", new PropertyItem.ValueChangedDelegate(OnValueChanged), this, NGPluginNavigation.Orientations.Common);

            PropertyItemSearchColor = new PropertyItemColor("searchcolor", (string)pluginResources["searchcolor"], (string)pluginResources["categorySearch"], System.Windows.Media.Color.FromRgb(68, 68, 68), new PropertyItem.ValueChangedDelegate(OnValueChanged), this, false, "");
            PropertyItemSearchBorderColor = new PropertyItemColor("searchbordercolor", (string)pluginResources["searchbordercolor"], (string)pluginResources["categorySearch"], System.Windows.Media.Color.FromRgb(238, 238, 238), new PropertyItem.ValueChangedDelegate(OnValueChanged), this, false, "");
            PropertyItemSearchBackground = new PropertyItemBackground("searchbackground", (string)pluginResources["searchbackground"], (string)pluginResources["categorySearch"], NGBackground.CreateSolidColor(Colors.White), new PropertyItem.ValueChangedDelegate(OnValueChanged), this, false, false);
            PropertyItemSearchBorderWidth = new PropertyItemMargin("searchborderwidth", (string)pluginResources["borderwidth"], (string)pluginResources["categorySearch"], new NGMargin(1), new PropertyItem.ValueChangedDelegate(OnValueChanged));
            PropertyItemSearchRoundedCorners = new PropertyItemRoundedCorners("searchroundedcorners", (string)pluginResources["roundedcorners"], (string)pluginResources["categorySearch"], new NGRoundedCorners(0), new PropertyItem.ValueChangedDelegate(OnValueChanged));
            PropertyItemSearchStyle = new PropertyItemStyle("seachstyle", (string)pluginResources["searchstyle"], (string)pluginResources["categorySearch"], "default", new PropertyItem.ValueChangedDelegate(OnValueChanged), this, "/classes/plugins/ngpluginparagraph/ngpluginparagraphsearch/styles/");

            PropertyItemFill = new PropertyItemBackground("fill", (string)pluginResources["fillcolor"], (string)pluginResources["categoryPanorama"], NGBackground.CreateSolidColor(Colors.Transparent), new PropertyItem.ValueChangedDelegate(OnValueChanged), this, true, false);
            PropertyItemLineTop = new PropertyItemLine("linetop", (string)pluginResources["linetop"], (string)pluginResources["categoryPanorama"], new NGLine(0, System.Windows.Media.Color.FromRgb(211, 211, 211)), new PropertyItem.ValueChangedDelegate(OnValueChanged), this);
            PropertyItemLineBottom = new PropertyItemLine("linebottom", (string)pluginResources["linebottom"], (string)pluginResources["categoryPanorama"], new NGLine(0, System.Windows.Media.Color.FromRgb(211, 211, 211)), new PropertyItem.ValueChangedDelegate(OnValueChanged), this);
            // Both selection items are built by helpers that wire OnValueChanged in the same way.
            PropertyItemSubNavigation = CreatePropertyItemsSubNavigation();
            PropertyItemPosition = CreatePropertyItemsPosition();

            BackgroundBrush = new BackgroundBrush();
            // The brush takes its Session from this control through a binding, so a Session
            // assigned later still reaches it; borderMain's Background follows the brush's Brush
            // property.
            System.Windows.Data.BindingOperations.SetBinding(BackgroundBrush, ZalvaRo.UI.BackgroundBrush.SessionProperty, new System.Windows.Data.Binding("Session") { Source = this });
            borderMain.SetBinding(Border.BackgroundProperty, new System.Windows.Data.Binding("Brush") { Source = BackgroundBrush });

            BackgroundBrushSearch = new BackgroundBrush();
            System.Windows.Data.BindingOperations.SetBinding(BackgroundBrushSearch, ZalvaRo.UI.BackgroundBrush.SessionProperty, new System.Windows.Data.Binding("Session") { Source = this });
            borderSearch.SetBinding(Border.BackgroundProperty, new System.Windows.Data.Binding("Brush") { Source = BackgroundBrushSearch });

        }

        /// <summary>
        /// Option keys map to localized labels; the empty key is the first option and also the
        /// item's default.
        /// </summary>
        private PropertyItemSelection CreatePropertyItemsSubNavigation() {
            Dictionary<string, string> dicSubNavigation = new Dictionary<string, string>();
            dicSubNavigation.Add("", (string)pluginResources["subnavNone"]);
            dicSubNavigation.Add("nextprevious", (string)pluginResources["subnavNextPrevious"]);
            dicSubNavigation.Add("numbers", (string)pluginResources["subnavNumbers"]);
            dicSubNavigation.Add("dropdown", (string)pluginResources["subnavDropdown"]);
            return new PropertyItemSelection("subnav", (string)pluginResources["subnav"], (string)pluginResources["categoryContent"], "", dicSubNavigation, new PropertyItem.ValueChangedDelegate(OnValueChanged));
        }

        /// <summary>
        /// Three placement options; "above" is the default.
        /// </summary>
        private PropertyItemSelection CreatePropertyItemsPosition() {
            Dictionary<string, string> dicPosition = new Dictionary<string, string>();
            dicPosition.Add("above", (string)pluginResources["aboveEyecatcher"]);
            dicPosition.Add("below", (string)pluginResources["belowEyecatcher"]);
            dicPosition.Add("fixed", (string)pluginResources["fixed"]);

            return new PropertyItemSelection("position", (string)pluginResources["position"], (string)pluginResources["categoryCommon"], "above", dicPosition, new PropertyItem.ValueChangedDelegate(OnValueChanged));
        }

        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Returns either the cached control or a newly created and cached one. When the
        /// controller's entry is not an IPluginEyecatcherUI, it returns an empty Border that is not
        /// cached, so a later call tries again.
        /// </summary>
        private FrameworkElement GetPreviewControl(string key) {
            if (previewControls.ContainsKey(key)) return previewControls[key]; // return if found in collection
            else if (Session.EyecatcherController[key] is IPluginEyecatcherUI ngEyecatcher) {
                FrameworkElement fe = ngEyecatcher.CreatePreviewControl(PropertyItemEyecatcher);
                previewControls[key] = fe; // add to collection, if found
                return fe;
            } else return new Border(); // something else went wrong
        }

        /// <summary>
        /// When hidden, the control collapses with Width 0. When visible, it applies the border,
        /// corners and margin, then renders exactly one content mode, then sets width, shadow and
        /// background.
        /// </summary>
        private void Update() {
            if (PropertyItemVisible.Value) {
                Visibility = Visibility.Visible;

                // IndividualMargins selects a four-sided Thickness over the uniform All value; for
                // example, IndividualMargins false with All 2 gives Thickness(2).
                borderMain.BorderThickness = PropertyItemBorderWidth.Value.IndividualMargins ? new Thickness(PropertyItemBorderWidth.Value.Left, PropertyItemBorderWidth.Value.Top, PropertyItemBorderWidth.Value.Right, PropertyItemBorderWidth.Value.Bottom) : new Thickness(PropertyItemBorderWidth.Value.All);
                borderMain.BorderBrush = new SolidColorBrush(PropertyItemBorderColor.Value);
                // WPF's CornerRadius constructor takes topLeft, topRight, bottomRight, bottomLeft,
                // so the individual corners are passed clockwise.
                borderMain.CornerRadius = PropertyItemRoundedCorners.Value.IndividualCorners ? new CornerRadius(PropertyItemRoundedCorners.Value.TopLeft, PropertyItemRoundedCorners.Value.TopRight, PropertyItemRoundedCorners.Value.BottomRight, PropertyItemRoundedCorners.Value.BottomLeft) : new CornerRadius(PropertyItemRoundedCorners.Value.All);
                borderMain.Margin = PropertyItemMargin.Value.IndividualMargins ? new Thickness(PropertyItemMargin.Value.Left, PropertyItemMargin.Value.Top, PropertyItemMargin.Value.Right, PropertyItemMargin.Value.Bottom) : new Thickness(PropertyItemMargin.Value.All);

                // In eyecatcher mode the padding becomes the preview grid's margin, and
                // rectanglePadding is collapsed so the padding is not applied twice.
                if (ShowEyecatcher) {
                    rectanglePadding.Visibility = Visibility.Collapsed;
                    gridEyecatcher.Visibility = Visibility.Visible;
                    gridEyecatcher.Margin = PropertyItemPadding.Value.IndividualMargins ? new Thickness(PropertyItemPadding.Value.Left, PropertyItemPadding.Value.Top, PropertyItemPadding.Value.Right, PropertyItemPadding.Value.Bottom) : new Thickness(PropertyItemPadding.Value.All);
                    UpdateEyecatcherPreview();
                } else if (ShowLogo) {
                    pictureViewerLogo.Visibility = PropertyItemLogo.Value == "" ? Visibility.Hidden : Visibility.Visible;
                    pictureViewerLogo.PictureUID = PropertyItemLogo.Value;
                    pictureViewerLogo.Margin = PropertyItemPadding.Value.IndividualMargins ? new Thickness(PropertyItemPadding.Value.Left, PropertyItemPadding.Value.Top, PropertyItemPadding.Value.Right, PropertyItemPadding.Value.Bottom) : new Thickness(PropertyItemPadding.Value.All);
                    rectanglePadding.Visibility = Visibility.Collapsed;
                } else if (ShowSearch) {
                    borderSearch.Visibility = Visibility.Visible;
                    borderSearch.BorderThickness = PropertyItemSearchBorderWidth.Value.IndividualMargins ? new Thickness(PropertyItemSearchBorderWidth.Value.Left, PropertyItemSearchBorderWidth.Value.Top, PropertyItemSearchBorderWidth.Value.Right, PropertyItemSearchBorderWidth.Value.Bottom) : new Thickness(PropertyItemSearchBorderWidth.Value.All);
                    borderSearch.BorderBrush = new SolidColorBrush(PropertyItemSearchBorderColor.Value);
                    borderSearch.CornerRadius = PropertyItemSearchRoundedCorners.Value.IndividualCorners ? new CornerRadius(PropertyItemSearchRoundedCorners.Value.TopLeft, PropertyItemSearchRoundedCorners.Value.TopRight, PropertyItemSearchRoundedCorners.Value.BottomRight, PropertyItemSearchRoundedCorners.Value.BottomLeft) : new CornerRadius(PropertyItemSearchRoundedCorners.Value.All);
                    borderSearch.Margin = PropertyItemPadding.Value.IndividualMargins ? new Thickness(PropertyItemPadding.Value.Left, PropertyItemPadding.Value.Top, PropertyItemPadding.Value.Right, PropertyItemPadding.Value.Bottom) : new Thickness(PropertyItemPadding.Value.All);
                    rectanglePadding.Visibility = Visibility.Collapsed;
                    BackgroundBrushSearch.Background = PropertyItemSearchBackground.Value;
                    searchImage.Path = NG.CombinePathsUnix(PropertyItemSearchStyle.Url, PropertyItemSearchStyle.Value) + ".png";
                    rectangleInput.Fill = new SolidColorBrush(PropertyItemSearchColor.Value);
                } else {
                    rectanglePadding.Margin = PropertyItemPadding.Value.IndividualMargins ? new Thickness(PropertyItemPadding.Value.Left, PropertyItemPadding.Value.Top, PropertyItemPadding.Value.Right, PropertyItemPadding.Value.Bottom) : new Thickness(PropertyItemPadding.Value.All);
                    gridEyecatcher.Visibility = Visibility.Collapsed;
                    borderSearch.Visibility = Visibility.Collapsed;
                    pictureViewerLogo.Visibility = Visibility.Collapsed;
                }

                // NaN lets WPF size the control automatically. Otherwise Width is content plus
                // margin, border and padding: 200 + 20 + 2 + 20 gives 242.
                if (DefaultWidth == 0) {
                    Width = double.NaN;
                } else {
                    Width = PropertyItemWidth.Value + PropertyItemMargin.Value.TotalWidth + PropertyItemBorderWidth.Value.TotalWidth + PropertyItemPadding.Value.TotalWidth;
                }

                // Opacity is a percentage: 0 removes the effect entirely, and for example 40
                // becomes 0.4.
                if (PropertyItemShadow.Value.Opacity == 0) {
                    borderMain.Effect = null;
                } else {
                    borderMain.Effect = dropShadowEffect;
                    dropShadowEffect.Opacity = PropertyItemShadow.Value.Opacity / 100.0;
                    dropShadowEffect.BlurRadius = PropertyItemShadow.Value.Blur;
                    dropShadowEffect.ShadowDepth = PropertyItemShadow.Value.Offset;
                    // The shadow stores a compass direction, which DirectionSelector turns into
                    // the angle that DropShadowEffect expects.
                    dropShadowEffect.Direction = DirectionSelector.DirectionToAngle(PropertyItemShadow.Value.Direction);
                }

                BackgroundBrush.Background = PropertyItemBackground.Value;

            } else {
                Visibility = Visibility.Collapsed;
                // Width 0 in addition to Collapsed, so width sums over sibling elements see
                // nothing from a hidden block.
                Width = 0.0;
            }
        }

        private void UpdateEyecatcherPreview() {
            // The preview id is taken from the eyecatcher value using ',' as separator; the rest
            // of the value is not used here.
            string id = NG.LeftOfSeparator(PropertyItemEyecatcher.Value, ',');
            // An empty id leaves the previous preview in place, and an unchanged id skips the
            // rebuild; otherwise the grid holds exactly one child, the control for the new id.
            if (id != currentPreviewControlID && id != "") { // new eyecatcher selected
                gridEyecatcher.Children.Clear();
                gridEyecatcher.Children.Add(GetPreviewControl(id));
                currentPreviewControlID = id;
            }
        }

        /// <summary>
        /// Redraws first, then notifies, so handlers of ValueChanged and PropertyChanged see the
        /// updated visuals.
        /// </summary>
        private void OnValueChanged(PropertyItem propertyItem) {
            Update();
            ValueChanged?.Invoke(propertyItem);
            if (propertyItem == PropertyItemVisible) OnPropertyChanged("Visible");
        }

        /// <summary>
        /// Negative widths clamp to 0. In eyecatcher mode the preview gets the width minus
        /// TotalMargins, e.g. 300 − 42 = 258, while 30 − 42 clamps to 0. The next Update recomputes
        /// Width and replaces the value set here.
        /// </summary>
        public void UpdateTotalWidth(int width) {
            this.Width = Math.Max(0, width);

            if (ShowEyecatcher) PropertyItemEyecatcher.CurrentWidth = Math.Max(0, width - TotalMargins);
        }

        public void OnPropertyChanged(string propertyName) {
            PropertyChanged?.Invoke(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// The property list is built only once the XAML-set flags (DefaultWidth, Show...) are
        /// known; in the constructor they still hold their registered defaults. The order of the
        /// Add calls is the order the settings appear in the list. A second Loaded rebuilds the
        /// list from scratch.
        /// </summary>
        private void UserControl_Loaded(object sender, RoutedEventArgs e) {
            propertyItems.Clear();
            // With a nonzero DefaultWidth, the width item is listed first.
            if (DefaultWidth != 0) {
                PropertyItems.Add(PropertyItemWidth);
                // The width item was created in the constructor with DefaultWidth at its
                // registered default of 0, so both its value and its default are corrected here.
                // For example, DefaultWidth 960 sets both to 960. Only the first Loaded does this,
                // so a later Loaded keeps the width the user has set.
                if (PropertyItemWidth.DefaultValue != DefaultWidth) {
                    PropertyItemWidth.Value = DefaultWidth;
                    PropertyItemWidth.DefaultValue = DefaultWidth;
                }
            }
            // Visibility, eyecatcher and logo items follow, each only when its flag is set.
            if (ShowVisible) propertyItems.Add(PropertyItemVisible);
            if (ShowEyecatcher) propertyItems.Add(PropertyItemEyecatcher);
            if (ShowLogo) propertyItems.Add(PropertyItemLogo);

            if (ShowNavigationHorizontal) propertyItems.Add(PropertyItemNavigationHorizontal);
            if (ShowNavigationVertical) propertyItems.Add(PropertyItemNavigationVertical);
            if (ShowNavigationCommon) propertyItems.Add(PropertyItemNavigationCommon);
            // Search items are listed as one group in this order, after the navigation items.
            if (ShowSearch) {
                propertyItems.Add(PropertyItemSearchColor);
                propertyItems.Add(PropertyItemSearchBackground);
                propertyItems.Add(PropertyItemSearchBorderColor);
                propertyItems.Add(PropertyItemSearchBorderWidth);
                propertyItems.Add(PropertyItemSearchRoundedCorners);
                propertyItems.Add(PropertyItemSearchStyle);
            }
            // The position item is listed only together with horizontal navigation, and after any
            // search items.
            if (ShowNavigationHorizontal) propertyItems.Add(PropertyItemPosition);

            // The seven common appearance items are listed regardless of the flags.
            propertyItems.Add(PropertyItemBackground);
            propertyItems.Add(PropertyItemBorderColor);
            propertyItems.Add(PropertyItemBorderWidth);
            propertyItems.Add(PropertyItemRoundedCorners);
            propertyItems.Add(PropertyItemMargin);
            propertyItems.Add(PropertyItemPadding);
            propertyItems.Add(PropertyItemShadow);

            // Content and panorama groups come last, each only when its flag is set.
            if (ShowContentSettings) {
                propertyItems.Add(PropertyItemShowBreadcrumbs);
                propertyItems.Add(PropertyItemBorderBreadcrumbs);
                propertyItems.Add(PropertyItemSubNavigation);
            }
            if (ShowPanorama) {
                propertyItems.Add(PropertyItemFill);
                propertyItems.Add(PropertyItemLineTop);
                propertyItems.Add(PropertyItemLineBottom);
            }

            // One Update after the list is built applies every value, including the width
            // corrected above.
            Update();
        }

    }
    //-------------------------------------------------------------------------------------------------------
}
