/*
 * Runs a modal WPF dialog that edits the settings of a drop-down menu and shows a live preview of
 * the result. The constructor builds one editor per setting, starting from NGDropDownMenu.Default
 * values. It sorts the editors into four groups in listBoxElements, and choosing a group fills
 * propertyGrid with that group's editors. When the window loads, WriteToControls copies
 * propertyItem.Value into the editors. After that, every edit goes through OnValueChanged to
 * Update, which redraws the preview borders and text blocks from the editor values. On OK, Accept
 * calls ReadFromControls, which replaces propertyItem.Value with a new NGDropDownMenu and closes
 * the dialog. The editor fields are the state shared by all of these steps.
 */
using System;
using System.Xml.XPath;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Controls;
using ZalvaRo;
using ZalvaRo.UI;

namespace NGPluginLayoutFlexRNS
{
    public partial class WindowEditDropDownMenu : Window
    {
        /// <summary>
        /// The menu property being edited. WriteToControls reads its Value, and ReadFromControls
        /// replaces that Value with a newly built object. Its Session feeds the Session binding of
        /// every BackgroundBrush below. Its layoutElement supplies the page background and fill
        /// drawn behind the preview.
        /// </summary>
        private PropertyItemDropDownMenu propertyItem;
        /// <summary>
        /// One editor per setting. Each is created once in the constructor and placed in one of the
        /// four containers. WriteToControls fills it from propertyItem.Value, Update reads it to
        /// redraw the preview, and ReadFromControls reads it to build the saved value. The Pri,
        /// Sec, Ter and Search suffixes match the groups that the preview draws separately.
        /// </summary>
        private PropertyItemMargin propertyItemPaddingPri;
        private PropertyItemBackgroundNoFixed propertyItemBackgroundPri;
        private PropertyItemFont propertyItemFontPri;
        private PropertyItemBackgroundNoFixed propertyItemBackgroundPriOpen;
        private PropertyItemColor propertyItemColorPriOpen;
        private PropertyItemMargin propertyItemPaddingSec;
        private PropertyItemBackgroundNoFixed propertyItemBackgroundSec;
        private PropertyItemBackgroundNoFixed propertyItemFillSec;
        private PropertyItemFont propertyItemFontSec;
        private PropertyItemColor propertyItemColorBubble;
        private PropertyItemBackgroundNoFixed propertyItemBackgroundBubble;
        private PropertyItemMargin propertyItemPaddingTer;
        private PropertyItemFont propertyItemFontTer;
        private PropertyItemSelection propertyItemPicturesPri;
        private PropertyItemSelection propertyItemPicturesSec;
        private PropertyItemSelection propertyItemPicturesTer;
        private PropertyItemBoolean propertyItemSummaryPri;
        private PropertyItemBoolean propertyItemSummarySec;
        private PropertyItemBoolean propertyItemSummaryTer;
        /// <summary>
        /// Accepts only 2 to 5, through the MinValue and MaxValue set in the constructor.
        /// </summary>
        private PropertyItemInt propertyItemColumns;
        private PropertyItemColor propertyItemHoverColor;
        /// <summary>
        /// Holds one of the keys dropdown, super, simple or onepage. These keys are compared as
        /// literal strings in WriteToControls, ReadFromControls and Update, so renaming a key means
        /// changing it in all four places.
        /// </summary>
        private PropertyItemSelection propertyItemMode;
        private PropertyItemBoolean propertyItemCenter;
        private PropertyItemBoolean propertyItemHamburgerDesktop;
        private PropertyItemBoolean propertyItemHideSimple;
        private PropertyItemSelection propertyItemHamburgerPosition;
        private PropertyItemSelection propertyItemHamburgerWidth;
        private PropertyItemBoolean propertyItemDivider;
        private PropertyItemBoolean propertyItemHover;
        private PropertyItemBoolean propertyItemAnimate;
        private PropertyItemPicture propertyItemLogo;
        private PropertyItemStyle propertyItemStyleMore;
        private PropertyItemStyle propertyItemStyleHome;
        private PropertyItemStyle propertyItemStyleMenu;
        private PropertyItemStyle propertyItemStyleAccount;
        private PropertyItemStyle propertyItemStyleCart;
        private PropertyItemMargin propertyItemPaddingSearch;
        private PropertyItemBackgroundNoFixed propertyItemBackgroundSearch;
        private PropertyItemStyle propertyItemStyleSearch;
        private PropertyItemFont propertyItemFontSearch;
        private PropertyItemBoolean propertyItemShowSearch;
        private PropertyItemBoolean propertyItemSearchSuggestKeywords;
        private PropertyItemBoolean propertyItemIncludeHome;
        private PropertyItemBoolean propertyItemMarkActive;
        private PropertyItemBoolean propertyItemShadow;
        private PropertyItemBoolean propertyItemFixed;
        private PropertyItemBoolean propertyItemAutoHide;
        private PropertyItemStyle propertyItemToTopStyle;
        private PropertyItemColor propertyItemToTopColor;

        /// <summary>
        /// The four groups listed on the left. Each holds an ordered list of editors that
        /// listBoxElements_SelectionChanged copies into propertyGrid. The preview click handlers
        /// select one of these groups directly.
        /// </summary>
        private PropertyItemContainer propertyItemContainerCommon;
        private PropertyItemContainer propertyItemContainerPri;
        private PropertyItemContainer propertyItemContainerSec;
        private PropertyItemContainer propertyItemContainerSearch;

        /// <summary>
        /// Brushes that turn a background setting into something a Border can draw. The constructor
        /// binds each one's Session to propertyItem.Session, and preview borders bind their
        /// Background to its Brush property. Update assigns a new Background to most of them after
        /// each edit, and the borders pick up the result through the binding.
        /// </summary>
        public BackgroundBrush backgroundBrushPri = new BackgroundBrush();
        public BackgroundBrush backgroundBrushPriOpen = new BackgroundBrush();
        public BackgroundBrush backgroundBrushSec = new BackgroundBrush();
        public BackgroundBrush backgroundBrushSearch = new BackgroundBrush();
        public BackgroundBrush backgroundBrushBackground = new BackgroundBrush();
        public BackgroundBrush backgroundBrushFill = new BackgroundBrush();
        public BackgroundBrush backgroundBrushFillSec = new BackgroundBrush();
        public BackgroundBrush backgroundBrushBubble = new BackgroundBrush();

        /// <summary>
        /// Builds every editor, binds the preview and fills the group list. It does not load the
        /// current menu value; that happens later in Window_Loaded through WriteToControls, so
        /// until then the editors hold defaults.
        /// </summary>
        public WindowEditDropDownMenu(PropertyItemDropDownMenu propertyItem)
        {
            // Stored first because the editors created below and every Session binding refer to
            // this.propertyItem.
            this.propertyItem = propertyItem;

            // Creates the named elements used below (propertyGrid, the preview borders and text
            // blocks, listBoxElements); they cannot be used before this call.
            InitializeComponent();

            // Empties the grid before any group is chosen; the first real fill happens when the
            // selection is set at the end of this constructor.
            propertyGrid.Clear();
            // Arguments are the key, a label and a category, both taken from window resources,
            // then the starting value and the change callback. Every editor reports edits to
            // OnValueChanged, which reruns Update. Starting values from NGDropDownMenu.Default are
            // placeholders until Window_Loaded overwrites them.
            this.propertyItemDivider = (new PropertyItemBoolean("divider", (string)Resources["divider"], (string)Resources["categoryCommon"], NGDropDownMenu.Default.Divider, new PropertyItem.ValueChangedDelegate(OnValueChanged)));
            this.propertyItemHover = (new PropertyItemBoolean("hover", (string)Resources["hover"], (string)Resources["categoryCommon"], NGDropDownMenu.Default.Hover, new PropertyItem.ValueChangedDelegate(OnValueChanged)));
            this.propertyItemAnimate = (new PropertyItemBoolean("animate", (string)Resources["animate"], (string)Resources["categoryCommon"], NGDropDownMenu.Default.Animate, new PropertyItem.ValueChangedDelegate(OnValueChanged)));
            this.propertyItemIncludeHome = (new PropertyItemBoolean("includehome", (string)Resources["includehome"], (string)Resources["categoryCommon"], NGDropDownMenu.Default.IncludeHome, new PropertyItem.ValueChangedDelegate(OnValueChanged)));
            this.propertyItemMarkActive = (new PropertyItemBoolean("markactive", (string)Resources["markactive"], (string)Resources["categoryCommon"], NGDropDownMenu.Default.MarkActive, new PropertyItem.ValueChangedDelegate(OnValueChanged)));
            this.propertyItemShadow = (new PropertyItemBoolean("shadow", (string)Resources["shadow"], (string)Resources["categoryCommon"], NGDropDownMenu.Default.Shadow, new PropertyItem.ValueChangedDelegate(OnValueChanged)));
            this.propertyItemFixed = (new PropertyItemBoolean("fixed", (string)Resources["fixed"], (string)Resources["categoryCommon"], NGDropDownMenu.Default.Fixed, new PropertyItem.ValueChangedDelegate(OnValueChanged)));
            this.propertyItemAutoHide = (new PropertyItemBoolean("autohide", (string)Resources["autohide"], (string)Resources["categoryCommon"], NGDropDownMenu.Default.AutoHide, new PropertyItem.ValueChangedDelegate(OnValueChanged)));
            // Style pickers also take the edited item and a folder path under
            // /classes/plugins/ngpluginlayout/ngpluginlayoutflexr/styles. Each picker has its own
            // subfolder: totop, more, home, menu, cart, account and search.
            this.propertyItemToTopStyle = (new PropertyItemStyle("styletotop", (string)Resources["styleToTop"], (string)Resources["categoryOnePage"], NGDropDownMenu.Default.ToTopStyle, new PropertyItem.ValueChangedDelegate(OnValueChanged), (DependencyObject)this.propertyItem, "/classes/plugins/ngpluginlayout/ngpluginlayoutflexr/styles/totop"));
            // Colors are stored in NGDropDownMenu as web color strings and converted to a Color
            // here. ConvertWebColorToRGB gets a fallback color as its second argument: Transparent
            // for the to-top color, White for the bubble and open-item colors, Black for the hover
            // color. WriteToControls repeats the same fallbacks, so both paths agree.
            this.propertyItemToTopColor = (new PropertyItemColor("colortotop", (string)Resources["colorToTop"], (string)Resources["categoryOnePage"], NGColor.ConvertWebColorToRGB(NGDropDownMenu.Default.ToTopColor, System.Windows.Media.Colors.Transparent), new PropertyItem.ValueChangedDelegate(OnValueChanged), (DependencyObject)this.propertyItem, false, ""));
            this.propertyItemLogo = new PropertyItemPicture("logo", (string) Resources["logo"], (string) Resources["categoryCommon"], NGDropDownMenu.Default.Logo, new PropertyItem.ValueChangedDelegate(this.OnValueChanged), (DependencyObject) this.propertyItem);
            this.propertyItemStyleMore = new PropertyItemStyle("stylemore", (string) Resources["stylemore"], (string) Resources["categoryCommon"], NGDropDownMenu.Default.StyleMore, new PropertyItem.ValueChangedDelegate(this.OnValueChanged), (DependencyObject) this.propertyItem, "/classes/plugins/ngpluginlayout/ngpluginlayoutflexr/styles/more");
            this.propertyItemStyleHome = new PropertyItemStyle("stylehome", (string) Resources["stylehome"], (string) Resources["categoryCommon"], NGDropDownMenu.Default.StyleHome, new PropertyItem.ValueChangedDelegate(this.OnValueChanged), (DependencyObject) this.propertyItem, "/classes/plugins/ngpluginlayout/ngpluginlayoutflexr/styles/home");
            this.propertyItemStyleMenu = new PropertyItemStyle("stylemenu", (string) Resources["stylemenu"], (string) Resources["categoryCommon"], NGDropDownMenu.Default.StyleMenu, new PropertyItem.ValueChangedDelegate(this.OnValueChanged), (DependencyObject) this.propertyItem, "/classes/plugins/ngpluginlayout/ngpluginlayoutflexr/styles/menu");
            this.propertyItemStyleCart = new PropertyItemStyle("stylecart", (string) Resources["stylecart"], (string) Resources["categoryCommon"], NGDropDownMenu.Default.StyleCart, new PropertyItem.ValueChangedDelegate(this.OnValueChanged), (DependencyObject) this.propertyItem, "/classes/plugins/ngpluginlayout/ngpluginlayoutflexr/styles/cart");
            this.propertyItemStyleAccount = new PropertyItemStyle("styleaccount", (string) Resources["styleaccount"], (string) Resources["categoryCommon"], NGDropDownMenu.Default.StyleAccount, new PropertyItem.ValueChangedDelegate(this.OnValueChanged), (DependencyObject) this.propertyItem, "/classes/plugins/ngpluginlayout/ngpluginlayoutflexr/styles/account");
            // Padding, background and font settings are stored as strings. They are wrapped in
            // NGMargin, NGBackground or NGFont for editing, and ReadFromControls turns them back
            // into strings with ToString.
            this.propertyItemPaddingPri = (new PropertyItemMargin("marginpri", (string)Resources["padding"], (string)Resources["categoryCommon"], new NGMargin(NGDropDownMenu.Default.PaddingPri), new PropertyItem.ValueChangedDelegate(OnValueChanged)));
            this.propertyItemBackgroundPri = (new PropertyItemBackgroundNoFixed("backgroundpri", (string)Resources["background"], (string)Resources["categoryCommon"], new NGBackground(NGDropDownMenu.Default.BackgroundPri), new PropertyItem.ValueChangedDelegate(OnValueChanged), propertyItem, true, true));
            this.propertyItemFontPri = (new PropertyItemFont("fontpri", (string)Resources["font"], (string)Resources["categoryCommon"], new NGFont(NGDropDownMenu.Default.FontPri), new PropertyItem.ValueChangedDelegate(OnValueChanged), (DependencyObject)this.propertyItem));
            this.propertyItemColorBubble = (new PropertyItemColor("colorbubble", (string)Resources["fontcolor"], (string)Resources["categoryBubble"], NGColor.ConvertWebColorToRGB(NGDropDownMenu.Default.ColorBubble, System.Windows.Media.Colors.White), new PropertyItem.ValueChangedDelegate(OnValueChanged), (DependencyObject)this.propertyItem, false, ""));
            this.propertyItemBackgroundBubble = (new PropertyItemBackgroundNoFixed("backgroundbubble", (string)Resources["background"], (string)Resources["categoryBubble"], new NGBackground(NGDropDownMenu.Default.BackgroundBubble), new PropertyItem.ValueChangedDelegate(OnValueChanged), propertyItem, true, true));
            this.propertyItemBackgroundPriOpen = (new PropertyItemBackgroundNoFixed("backgroundpriopen", (string)Resources["background"], (string)Resources["categoryPriOpen"], new NGBackground(NGDropDownMenu.Default.BackgroundPriOpen), new PropertyItem.ValueChangedDelegate(OnValueChanged), propertyItem, true, true));
            this.propertyItemColorPriOpen = (new PropertyItemColor("colorpriopen", (string)Resources["fontcolor"], (string)Resources["categoryPriOpen"], NGColor.ConvertWebColorToRGB(NGDropDownMenu.Default.ColorPriOpen, System.Windows.Media.Colors.White), new PropertyItem.ValueChangedDelegate(OnValueChanged), (DependencyObject)this.propertyItem, false, ""));
            this.propertyItemPaddingSec = (new PropertyItemMargin("marginsec", (string)Resources["padding"], (string)Resources["categoryCommon"], new NGMargin(NGDropDownMenu.Default.PaddingSec), new PropertyItem.ValueChangedDelegate(OnValueChanged)));
            this.propertyItemBackgroundSec = (new PropertyItemBackgroundNoFixed("backgroundsec", (string)Resources["background"], (string)Resources["categoryCommon"], new NGBackground(NGDropDownMenu.Default.BackgroundSec), new PropertyItem.ValueChangedDelegate(OnValueChanged), propertyItem, true, true));
            this.propertyItemFillSec = (new PropertyItemBackgroundNoFixed("fillsec", (string)Resources["fill"], (string)Resources["categorySuper"], new NGBackground(NGDropDownMenu.Default.FillSec), new PropertyItem.ValueChangedDelegate(OnValueChanged), propertyItem, true, true));
            this.propertyItemFontSec = (new PropertyItemFont("fontsec", (string)Resources["font"], (string)Resources["categoryCommon"], new NGFont(NGDropDownMenu.Default.FontSec), new PropertyItem.ValueChangedDelegate(OnValueChanged), (DependencyObject)this.propertyItem));
            // Some editors start from literal values rather than NGDropDownMenu.Default: center,
            // hamburgerdesktop, mode, the three picture choices and the three summary flags.
            // WriteToControls replaces these on load like every other editor.
            this.propertyItemCenter = (new PropertyItemBoolean("center", (string)Resources["center"], (string)Resources["categoryCommon"], false, new PropertyItem.ValueChangedDelegate(OnValueChanged)));
            this.propertyItemHamburgerDesktop = (new PropertyItemBoolean("hamburgerdesktop", (string)Resources["hamburgerdesktop"], (string)Resources["categorySimple"], false, new PropertyItem.ValueChangedDelegate(OnValueChanged)));
            this.propertyItemHideSimple = (new PropertyItemBoolean("hidesimple", (string)Resources["hidesimple"], (string)Resources["categorySimple"], NGDropDownMenu.Default.HideSimple, new PropertyItem.ValueChangedDelegate(OnValueChanged)));
            // The dictionary keys are the stored values and the resource strings are only display
            // labels. Whichever of left or right is chosen is written back to HamburgerPosition
            // unchanged.
            this.propertyItemHamburgerPosition = (new PropertyItemSelection("hamburgerposition", (string)Resources["hamburgerposition"], (string)Resources["categorySimple"], NGDropDownMenu.Default.HamburgerPosition, new Dictionary<string, string>() { { "left", (string)Resources["left"] }, { "right", (string)Resources["right"] } }, new PropertyItem.ValueChangedDelegate(OnValueChanged)));
            // HamburgerWidth is an integer, so its default is turned into a string key. The keys
            // 300, 400 and 500 are labelled small, medium and large. ReadFromControls parses the
            // chosen key with int.Parse, so choosing 400 saves the integer 400.
            this.propertyItemHamburgerWidth = (new PropertyItemSelection("hamburgerwidth", (string)Resources["hamburgerwidth"], (string)Resources["categorySimple"], NGDropDownMenu.Default.HamburgerWidth.ToString(), new Dictionary<string, string>() { { "300", (string)Resources["small"] }, { "400", (string)Resources["medium"] }, { "500", (string)Resources["large"] } }, new PropertyItem.ValueChangedDelegate(OnValueChanged)));
            // Mode is not one stored field. NGDropDownMenu keeps it as three booleans, Super,
            // Simple and OnePage, and this selection maps onto them in WriteToControls and
            // ReadFromControls. The dropdown key means all three are false.
            this.propertyItemMode = (new PropertyItemSelection("mode", (string)Resources["mode"], (string)Resources["categoryCommon"], "dropdown", new Dictionary<string, string>() { { "dropdown", (string)Resources["dropdown"] }, { "super", (string)Resources["super"] }, { "simple", (string)Resources["simple"] }, { "onepage", (string)Resources["onepage"] } }, new PropertyItem.ValueChangedDelegate(OnValueChanged)));
            this.propertyItemPaddingTer = (new PropertyItemMargin("marginter", (string)Resources["paddingter"], (string)Resources["categorySuper"], new NGMargin(NGDropDownMenu.Default.PaddingTer), new PropertyItem.ValueChangedDelegate(OnValueChanged)));
            this.propertyItemFontTer = (new PropertyItemFont("fontter", (string)Resources["fontter"], (string)Resources["categorySuper"], new NGFont(NGDropDownMenu.Default.FontTer), new PropertyItem.ValueChangedDelegate(OnValueChanged), (DependencyObject)this.propertyItem));
            // Hover color is the only color editor here created with true as its seventh argument;
            // the others pass false.
            this.propertyItemHoverColor = (new PropertyItemColor("hovercolor", (string)Resources["hovercolor"], (string)Resources["categorySuper"], NGColor.ConvertWebColorToRGB(NGDropDownMenu.Default.HoverColor, System.Windows.Media.Colors.Black), new PropertyItem.ValueChangedDelegate(OnValueChanged), (DependencyObject)this.propertyItem, true, ""));
            // Columns is held between 2 and 5 and shows a unit label from resources; it is the
            // only numeric editor in the window.
            this.propertyItemColumns = (new PropertyItemInt("columns", (string)Resources["columns"], (string)Resources["categorySuper"], NGDropDownMenu.Default.Columns, new PropertyItem.ValueChangedDelegate(OnValueChanged)) { MinValue = 2, MaxValue = 5, Unit = (string)Resources["columns2"] });
            // The three picture selections share one key list: Hidden, RatioUnknown and a run of
            // ratio keys from Ratio3by1 to Ratio1by3. The chosen key string is stored unchanged in
            // PicturesPri, PicturesSec or PicturesTer.
            this.propertyItemPicturesPri = (new PropertyItemSelection("picturespri", (string)Resources["picturespri"], (string)Resources["categorySuper"], "Hidden", new Dictionary<string, string>() { { "Hidden", (string)Resources["Hidden"] }, { "RatioUnknown", (string)Resources["RatioUnknown"] }, { "Ratio3by1", (string)Resources["Ratio3by1"] }, { "Ratio2by1", (string)Resources["Ratio2by1"] }, { "Ratio16by9", (string)Resources["Ratio16by9"] }, { "Ratio3by2", (string)Resources["Ratio3by2"] }, { "Ratio4by3", (string)Resources["Ratio4by3"] }, { "Ratio1by1", (string)Resources["Ratio1by1"] }, { "Ratio3by4", (string)Resources["Ratio3by4"] }, { "Ratio2by3", (string)Resources["Ratio2by3"] }, { "Ratio1by2", (string)Resources["Ratio1by2"] }, { "Ratio1by3", (string)Resources["Ratio1by3"] } }, new PropertyItem.ValueChangedDelegate(OnValueChanged)));
            this.propertyItemPicturesSec = (new PropertyItemSelection("picturessec", (string)Resources["picturessec"], (string)Resources["categorySuper"], "Hidden", new Dictionary<string, string>() { { "Hidden", (string)Resources["Hidden"] }, { "RatioUnknown", (string)Resources["RatioUnknown"] }, { "Ratio3by1", (string)Resources["Ratio3by1"] }, { "Ratio2by1", (string)Resources["Ratio2by1"] }, { "Ratio16by9", (string)Resources["Ratio16by9"] }, { "Ratio3by2", (string)Resources["Ratio3by2"] }, { "Ratio4by3", (string)Resources["Ratio4by3"] }, { "Ratio1by1", (string)Resources["Ratio1by1"] }, { "Ratio3by4", (string)Resources["Ratio3by4"] }, { "Ratio2by3", (string)Resources["Ratio2by3"] }, { "Ratio1by2", (string)Resources["Ratio1by2"] }, { "Ratio1by3", (string)Resources["Ratio1by3"] } }, new PropertyItem.ValueChangedDelegate(OnValueChanged)));
            this.propertyItemPicturesTer = (new PropertyItemSelection("picturester", (string)Resources["picturester"], (string)Resources["categorySuper"], "Hidden", new Dictionary<string, string>() { { "Hidden", (string)Resources["Hidden"] }, { "RatioUnknown", (string)Resources["RatioUnknown"] }, { "Ratio3by1", (string)Resources["Ratio3by1"] }, { "Ratio2by1", (string)Resources["Ratio2by1"] }, { "Ratio16by9", (string)Resources["Ratio16by9"] }, { "Ratio3by2", (string)Resources["Ratio3by2"] }, { "Ratio4by3", (string)Resources["Ratio4by3"] }, { "Ratio1by1", (string)Resources["Ratio1by1"] }, { "Ratio3by4", (string)Resources["Ratio3by4"] }, { "Ratio2by3", (string)Resources["Ratio2by3"] }, { "Ratio1by2", (string)Resources["Ratio1by2"] }, { "Ratio1by3", (string)Resources["Ratio1by3"] } }, new PropertyItem.ValueChangedDelegate(OnValueChanged)));
            // The three summary flags share one label resource and are told apart only by key and
            // by their position in the secondary group.
            this.propertyItemSummaryPri = (new PropertyItemBoolean("summarypri", (string)Resources["showsummary"], (string)Resources["categorySuper"], false, new PropertyItem.ValueChangedDelegate(OnValueChanged)));
            this.propertyItemSummarySec = (new PropertyItemBoolean("summarysec", (string)Resources["showsummary"], (string)Resources["categorySuper"], false, new PropertyItem.ValueChangedDelegate(OnValueChanged)));
            this.propertyItemSummaryTer = (new PropertyItemBoolean("summaryter", (string)Resources["showsummary"], (string)Resources["categorySuper"], false, new PropertyItem.ValueChangedDelegate(OnValueChanged)));
            this.propertyItemShowSearch = (new PropertyItemBoolean("showsearch", (string)Resources["showsearch"], (string)Resources["categoryCommon"], NGDropDownMenu.Default.ShowSearch, new PropertyItem.ValueChangedDelegate(OnValueChanged)));
            this.propertyItemSearchSuggestKeywords = (new PropertyItemBoolean("searchsuggestkeywords", (string)Resources["searchsuggestkeywords"], (string)Resources["categoryCommon"], NGDropDownMenu.Default.SearchSuggestKeywords, new PropertyItem.ValueChangedDelegate(OnValueChanged)));
            this.propertyItemPaddingSearch = (new PropertyItemMargin("marginsearch", (string)Resources["padding"], (string)Resources["categoryCommon"], new NGMargin(NGDropDownMenu.Default.PaddingSearch), new PropertyItem.ValueChangedDelegate(OnValueChanged)));
            // The search background passes false as its first flag, where the other background
            // editors pass true.
            this.propertyItemBackgroundSearch = (new PropertyItemBackgroundNoFixed("backgroundsearch", (string)Resources["background"], (string)Resources["categoryCommon"], new NGBackground(NGDropDownMenu.Default.BackgroundSearch), new PropertyItem.ValueChangedDelegate(OnValueChanged), propertyItem, false, true));
            this.propertyItemStyleSearch = (new PropertyItemStyle("stylesearch", (string)Resources["style"], (string)Resources["categoryCommon"], NGDropDownMenu.Default.StyleSearch, new PropertyItem.ValueChangedDelegate(OnValueChanged), (DependencyObject)this.propertyItem, "/classes/plugins/ngpluginlayout/ngpluginlayoutflexr/styles/search"));
            this.propertyItemFontSearch = (new PropertyItemFont("fontsearch", (string)Resources["font"], (string)Resources["categoryCommon"], new NGFont(NGDropDownMenu.Default.FontSearch), new PropertyItem.ValueChangedDelegate(OnValueChanged), (DependencyObject)this.propertyItem));

            // Binding pattern used throughout: a BackgroundBrush gets its Session from
            // propertyItem, and each preview border binds Border.Background to that brush's Brush
            // property. One brush can feed several borders, as borderPriA and borderPriB share
            // backgroundBrushPri.
            BindingOperations.SetBinding(backgroundBrushPri, BackgroundBrush.SessionProperty, new Binding("Session") { Source = propertyItem });
            BindingOperations.SetBinding(borderPriA, Border.BackgroundProperty, new Binding("Brush") { Source = backgroundBrushPri });
            BindingOperations.SetBinding(borderPriB, Border.BackgroundProperty, new Binding("Brush") { Source = backgroundBrushPri });
            BindingOperations.SetBinding(backgroundBrushPriOpen, BackgroundBrush.SessionProperty, new Binding("Session") { Source = propertyItem });
            BindingOperations.SetBinding(borderPriOpen, Border.BackgroundProperty, new Binding("Brush") { Source = backgroundBrushPriOpen });
            BindingOperations.SetBinding(backgroundBrushBubble, BackgroundBrush.SessionProperty, new Binding("Session") { Source = propertyItem });
            BindingOperations.SetBinding(borderBubble, Border.BackgroundProperty, new Binding("Brush") { Source = backgroundBrushBubble });
            BindingOperations.SetBinding(backgroundBrushSec, BackgroundBrush.SessionProperty, new Binding("Session") { Source = propertyItem });
            BindingOperations.SetBinding(borderSecA, Border.BackgroundProperty, new Binding("Brush") { Source = backgroundBrushSec });
            BindingOperations.SetBinding(borderSecB, Border.BackgroundProperty, new Binding("Brush") { Source = backgroundBrushSec });
            // borderSearch and borderSuper take the secondary brush, not backgroundBrushSearch, so
            // they show the secondary background. Only borderSearchInner uses the search
            // background.
            BindingOperations.SetBinding(borderSearch, Border.BackgroundProperty, new Binding("Brush") { Source = backgroundBrushSec });
            BindingOperations.SetBinding(borderSuper, Border.BackgroundProperty, new Binding("Brush") { Source = backgroundBrushSec });
            BindingOperations.SetBinding(backgroundBrushSearch, BackgroundBrush.SessionProperty, new Binding("Session") { Source = propertyItem });
            BindingOperations.SetBinding(borderSearchInner, Border.BackgroundProperty, new Binding("Brush") { Source = backgroundBrushSearch });
            BindingOperations.SetBinding(backgroundBrushBackground, BackgroundBrush.SessionProperty, new Binding("Session") { Source = propertyItem });
            BindingOperations.SetBinding(backgroundBrushFill, BackgroundBrush.SessionProperty, new Binding("Session") { Source = propertyItem });
            BindingOperations.SetBinding(backgroundBrushFillSec, BackgroundBrush.SessionProperty, new Binding("Session") { Source = propertyItem });
            BindingOperations.SetBinding(borderBackground, Border.BackgroundProperty, new Binding("Brush") { Source = backgroundBrushBackground });
            // The page background and fill come from the layout element and are assigned once
            // here. Update never changes backgroundBrushBackground or backgroundBrushFill, and no
            // editor in this window sets them.
            backgroundBrushBackground.Background = propertyItem.layoutElement.PropertyItemBackground.Value;
            BindingOperations.SetBinding(borderFill, Border.BackgroundProperty, new Binding("Brush") { Source = backgroundBrushFill });
            backgroundBrushFill.Background = propertyItem.layoutElement.PropertyItemFill.Value;
            // The super panel fill has its own brush. Update assigns its Background from the
            // fillsec editor.
            BindingOperations.SetBinding(borderSuperFill, Border.BackgroundProperty, new Binding("Brush") { Source = backgroundBrushFillSec });

            // The order of each list is the order in which its editors appear in the grid. Cart
            // and account style pickers are appended only for shop sessions; the two to-top
            // editors are always added last.
            propertyItemContainerCommon = new PropertyItemContainer() { Caption = (string)Resources["basic"], PropertyItems = new List<PropertyItem>() { propertyItemMode, propertyItemDivider, propertyItemHover, propertyItemAnimate, propertyItemIncludeHome, propertyItemMarkActive, propertyItemShadow, propertyItemFixed, propertyItemAutoHide, propertyItemLogo, propertyItemStyleMore, propertyItemStyleHome, propertyItemStyleMenu } };
            // For non-shop sessions the cart and account editors are still created and still
            // handled by WriteToControls and ReadFromControls. Their stored values therefore pass
            // through unchanged even though the editors are never shown.
            if (propertyItem.Session.IsShop)
            {
                propertyItemContainerCommon.PropertyItems.Add(propertyItemStyleCart);
                propertyItemContainerCommon.PropertyItems.Add(propertyItemStyleAccount);
            }
            propertyItemContainerCommon.PropertyItems.Add(propertyItemToTopStyle);
            propertyItemContainerCommon.PropertyItems.Add(propertyItemToTopColor);

            propertyItemContainerPri = new PropertyItemContainer() { Caption = (string)Resources["pri"], PropertyItems = new List<PropertyItem>() { propertyItemPaddingPri, propertyItemBackgroundPri, propertyItemFontPri, propertyItemCenter, propertyItemBackgroundPriOpen, propertyItemColorPriOpen, propertyItemHideSimple, propertyItemHamburgerDesktop, propertyItemHamburgerPosition, propertyItemHamburgerWidth } };
            if (propertyItem.Session.IsShop)
            {
                propertyItemContainerPri.PropertyItems.Add(propertyItemColorBubble);
                propertyItemContainerPri.PropertyItems.Add(propertyItemBackgroundBubble);
            }
            else
            {
                // Without a shop the bubble editors are left out of the group and the preview
                // bubble is collapsed. Update still restyles the bubble, but it stays out of
                // sight.
                borderBubble.Visibility = Visibility.Collapsed;
            }

            // The secondary group also holds every categorySuper editor: tertiary padding and
            // font, columns, hover color, fill, pictures and summaries. Super mode settings are
            // therefore edited from this group.
            propertyItemContainerSec = new PropertyItemContainer() { Caption = (string)Resources["sec"], PropertyItems = new List<PropertyItem>() { propertyItemPaddingSec, propertyItemBackgroundSec, propertyItemFontSec, propertyItemColumns, propertyItemPaddingTer, propertyItemFontTer, propertyItemHoverColor, propertyItemFillSec, propertyItemPicturesPri, propertyItemSummaryPri, propertyItemPicturesSec, propertyItemSummarySec, propertyItemPicturesTer, propertyItemSummaryTer } };
            propertyItemContainerSearch = new PropertyItemContainer() { Caption = (string)Resources["search"], PropertyItems = new List<PropertyItem>() { propertyItemShowSearch, propertyItemSearchSuggestKeywords, propertyItemPaddingSearch, propertyItemBackgroundSearch, propertyItemStyleSearch, propertyItemFontSearch } };

            // The order of this list is the order of the groups on the left.
            listBoxElements.ItemsSource = new List<PropertyItemContainer>() { propertyItemContainerCommon, propertyItemContainerPri, propertyItemContainerSec, propertyItemContainerSearch };
            // Selecting the common group triggers listBoxElements_SelectionChanged, which fills
            // propertyGrid. The window therefore opens with the basic settings showing.
            listBoxElements.SelectedItem = propertyItemContainerCommon;
        }

        /// <summary>
        /// Opens the editor modally, centered on the screen. ShowDialog blocks until the window
        /// closes, and after OK propertyItem.Value holds the new settings.
        /// </summary>
        public static void Show(PropertyItemDropDownMenu propertyItem)
        {
            WindowEditDropDownMenu wnd = new WindowEditDropDownMenu(propertyItem);
            wnd.WindowStartupLocation = WindowStartupLocation.CenterScreen;
            wnd.ShowDialog();
        }

        /// <summary>
        /// Same as the overload above, but the window is owned by and centered on the given window.
        /// </summary>
        public static void Show(PropertyItemDropDownMenu propertyItem, Window owner)
        {
            WindowEditDropDownMenu wnd = new WindowEditDropDownMenu(propertyItem);
            wnd.Owner = owner;
            wnd.WindowStartupLocation = WindowStartupLocation.CenterOwner;
            wnd.ShowDialog();
        }

        /// <summary>
        /// Finds the window that contains the control with NGUI.GetParentWindow and hands off to
        /// the window-owner overload.
        /// </summary>
        public static void Show(PropertyItemDropDownMenu propertyItem, Control owner)
        {
            Show(propertyItem, NGUI.GetParentWindow(owner));
        }

        /// <summary>
        /// Copies the editors into propertyItem.Value only when Validate passes and reports whether
        /// it did. Validate returns true, so each call saves and returns true.
        /// </summary>
        private bool Accept()
        {
            if (Validate())
            {
                ReadFromControls();
                return true;
            }

            return false;
        }

        /// <summary>
        /// Copies every setting from propertyItem.Value into its editor, converting strings to
        /// NGMargin, NGBackground, NGFont or Color the same way the constructor does. It then calls
        /// Update once so the preview matches the loaded value.
        /// </summary>
        private void WriteToControls()
        {
            this.propertyItemPaddingPri.Value = new NGMargin(propertyItem.Value.PaddingPri);
            this.propertyItemBackgroundPri.Value = new NGBackground(propertyItem.Value.BackgroundPri);
            this.propertyItemFontPri.Value = new NGFont(propertyItem.Value.FontPri);
            this.propertyItemBackgroundPriOpen.Value = new NGBackground(propertyItem.Value.BackgroundPriOpen);
            // Uses the same fallback colors as the constructor: White for the open-item and bubble
            // colors, Transparent for to-top and Black for hover.
            this.propertyItemColorPriOpen.Value = NGColor.ConvertWebColorToRGB(propertyItem.Value.ColorPriOpen, System.Windows.Media.Colors.White);
            this.propertyItemBackgroundBubble.Value = new NGBackground(propertyItem.Value.BackgroundBubble);
            this.propertyItemColorBubble.Value = NGColor.ConvertWebColorToRGB(propertyItem.Value.ColorBubble, System.Windows.Media.Colors.White);
            this.propertyItemPaddingSec.Value = new NGMargin(propertyItem.Value.PaddingSec);
            this.propertyItemBackgroundSec.Value = new NGBackground(propertyItem.Value.BackgroundSec);
            this.propertyItemFillSec.Value = new NGBackground(propertyItem.Value.FillSec);
            this.propertyItemFontSec.Value = new NGFont(propertyItem.Value.FontSec);
            this.propertyItemDivider.Value = propertyItem.Value.Divider;
            this.propertyItemHover.Value = propertyItem.Value.Hover;
            this.propertyItemAnimate.Value = propertyItem.Value.Animate;
            this.propertyItemLogo.Value = propertyItem.Value.Logo;
            this.propertyItemStyleMore.Value = propertyItem.Value.StyleMore;
            this.propertyItemStyleHome.Value = propertyItem.Value.StyleHome;
            this.propertyItemStyleMenu.Value = propertyItem.Value.StyleMenu;
            // The cart and account pickers are set even when they are not part of any group.
            this.propertyItemStyleCart.Value = propertyItem.Value.StyleCart;
            this.propertyItemStyleAccount.Value = propertyItem.Value.StyleAccount;
            this.propertyItemPaddingSearch.Value = new NGMargin(propertyItem.Value.PaddingSearch);
            this.propertyItemBackgroundSearch.Value = new NGBackground(propertyItem.Value.BackgroundSearch);
            this.propertyItemStyleSearch.Value = propertyItem.Value.StyleSearch;
            this.propertyItemFontSearch.Value = new NGFont(propertyItem.Value.FontSearch);
            this.propertyItemShowSearch.Value = propertyItem.Value.ShowSearch;
            this.propertyItemSearchSuggestKeywords.Value = propertyItem.Value.SearchSuggestKeywords;
            this.propertyItemMarkActive.Value = propertyItem.Value.MarkActive;
            this.propertyItemShadow.Value = propertyItem.Value.Shadow;
            this.propertyItemIncludeHome.Value = propertyItem.Value.IncludeHome;
            this.propertyItemFixed.Value = propertyItem.Value.Fixed;
            this.propertyItemAutoHide.Value = propertyItem.Value.AutoHide;
            this.propertyItemToTopColor.Value = NGColor.ConvertWebColorToRGB(propertyItem.Value.ToTopColor, System.Windows.Media.Colors.Transparent);
            this.propertyItemToTopStyle.Value = propertyItem.Value.ToTopStyle;

            // Mode is derived from three booleans checked in a fixed order: Super beats Simple,
            // which beats OnePage. For example, Super false with Simple and OnePage both true
            // gives simple, and all three false gives dropdown.
            if (propertyItem.Value.Super)
                this.propertyItemMode.Value = "super";
            else if (propertyItem.Value.Simple)
                this.propertyItemMode.Value = "simple";
            else if (propertyItem.Value.OnePage)
                this.propertyItemMode.Value = "onepage";
            else
                this.propertyItemMode.Value = "dropdown";

            this.propertyItemCenter.Value = propertyItem.Value.Center;
            this.propertyItemHamburgerDesktop.Value = propertyItem.Value.HamburgerDesktop;
            this.propertyItemHamburgerPosition.Value = propertyItem.Value.HamburgerPosition;
            // The width is shown through its string form, so a stored 500 selects the key 500.
            this.propertyItemHamburgerWidth.Value = propertyItem.Value.HamburgerWidth.ToString();
            this.propertyItemHideSimple.Value = propertyItem.Value.HideSimple;
            this.propertyItemColumns.Value = propertyItem.Value.Columns;
            this.propertyItemHoverColor.Value = NGColor.ConvertWebColorToRGB(propertyItem.Value.HoverColor, System.Windows.Media.Colors.Black);
            this.propertyItemPaddingTer.Value = new NGMargin(propertyItem.Value.PaddingTer);
            this.propertyItemFontTer.Value = new NGFont(propertyItem.Value.FontTer);
            this.propertyItemPicturesPri.Value = propertyItem.Value.PicturesPri;
            this.propertyItemPicturesSec.Value = propertyItem.Value.PicturesSec;
            this.propertyItemPicturesTer.Value = propertyItem.Value.PicturesTer;
            this.propertyItemSummaryPri.Value = propertyItem.Value.SummaryPri;
            this.propertyItemSummarySec.Value = propertyItem.Value.SummarySec;
            this.propertyItemSummaryTer.Value = propertyItem.Value.SummaryTer;

            // Redraws the preview once, after every editor has been set.
            Update();
        }

        /// <summary>
        /// Builds a complete new NGDropDownMenu from the editors and assigns it to
        /// propertyItem.Value in one step, instead of changing fields of the existing value. Any
        /// NGDropDownMenu property not listed in the initializer keeps whatever the new object
        /// starts with. Colors go back to web strings through ConvertRGBToWebColor, and composite
        /// values go back through ToString.
        /// </summary>
        private void ReadFromControls()
        {
            // The mode key maps back to three booleans, at most one of them true. For example,
            // onepage gives Super false, Simple false and OnePage true, while dropdown leaves all
            // three false. HamburgerWidth parses the chosen key, so the key 300 becomes the
            // integer 300.
            propertyItem.Value = new NGDropDownMenu()
            {
                BackgroundPri = propertyItemBackgroundPri.Value.ToString(),
                BackgroundPriOpen = propertyItemBackgroundPriOpen.Value.ToString(),
                BackgroundSec = propertyItemBackgroundSec.Value.ToString(),
                FillSec = propertyItemFillSec.Value.ToString(),
                ColorPriOpen = NGColor.ConvertRGBToWebColor(propertyItemColorPriOpen.Value),
                BackgroundBubble = propertyItemBackgroundBubble.Value.ToString(),
                ColorBubble = NGColor.ConvertRGBToWebColor(propertyItemColorBubble.Value),
                FontPri = propertyItemFontPri.Value.ToString(),
                FontSec = propertyItemFontSec.Value.ToString(),
                PaddingPri = propertyItemPaddingPri.Value.ToString(),
                PaddingSec = propertyItemPaddingSec.Value.ToString(),
                Divider = propertyItemDivider.Value,
                Hover = propertyItemHover.Value,
                Animate = propertyItemAnimate.Value,
                Logo = propertyItemLogo.Value,
                StyleMore = propertyItemStyleMore.Value,
                StyleHome = propertyItemStyleHome.Value,
                StyleMenu = propertyItemStyleMenu.Value,
                StyleCart = propertyItemStyleCart.Value,
                StyleAccount = propertyItemStyleAccount.Value,
                PaddingSearch = propertyItemPaddingSearch.Value.ToString(),
                BackgroundSearch = propertyItemBackgroundSearch.Value.ToString(),
                StyleSearch = propertyItemStyleSearch.Value,
                FontSearch = propertyItemFontSearch.Value.ToString(),
                ShowSearch = propertyItemShowSearch.Value,
                SearchSuggestKeywords = propertyItemSearchSuggestKeywords.Value,
                IncludeHome = propertyItemIncludeHome.Value,
                MarkActive = propertyItemMarkActive.Value,
                Shadow = propertyItemShadow.Value,
                Fixed = propertyItemFixed.Value,
                AutoHide = propertyItemAutoHide.Value,
                ToTopColor = NGColor.ConvertRGBToWebColor(propertyItemToTopColor.Value),
                ToTopStyle = propertyItemToTopStyle.Value,
                Center = propertyItemCenter.Value,
                HamburgerDesktop = propertyItemHamburgerDesktop.Value,
                HamburgerPosition = propertyItemHamburgerPosition.Value,
                HamburgerWidth = int.Parse(propertyItemHamburgerWidth.Value),
                HideSimple = propertyItemHideSimple.Value,
                Super = (propertyItemMode.Value == "super"),
                Simple = (propertyItemMode.Value == "simple"), 
                OnePage = (propertyItemMode.Value == "onepage"),
                Columns = propertyItemColumns.Value,
                PaddingTer = propertyItemPaddingTer.Value.ToString(),
                FontTer = propertyItemFontTer.Value.ToString(),
                HoverColor = NGColor.ConvertRGBToWebColor(propertyItemHoverColor.Value),
                PicturesPri = propertyItemPicturesPri.Value,
                PicturesSec = propertyItemPicturesSec.Value,
                PicturesTer = propertyItemPicturesTer.Value,
                SummaryPri = propertyItemSummaryPri.Value,
                SummarySec = propertyItemSummarySec.Value,
                SummaryTer = propertyItemSummaryTer.Value,
            };
        }

        /// <summary>
        /// Shared change callback for every editor. It ignores which item changed and redraws the
        /// whole preview.
        /// </summary>
        private void OnValueChanged(PropertyItem changedItem)
        {
            Update();
        }

        /// <summary>
        /// Redraws the preview from the current editor values, not from propertyItem.Value, so
        /// unsaved edits show at once. It sets paddings, brush backgrounds, label fonts and text,
        /// the shadow and which mode-specific parts are visible. It keeps no state of its own and
        /// can run any number of times.
        /// </summary>
        private void Update()
        {
            // Primary padding applies to both primary items and to the open primary item;
            // secondary padding to both secondary items; search padding to the search border.
            borderPriA.Padding = propertyItemPaddingPri.Value.ToThickness();
            borderPriB.Padding = propertyItemPaddingPri.Value.ToThickness();
            borderPriOpen.Padding = propertyItemPaddingPri.Value.ToThickness();
            borderSecA.Padding = propertyItemPaddingSec.Value.ToThickness();
            borderSecB.Padding = propertyItemPaddingSec.Value.ToThickness();
            borderSearch.Padding = propertyItemPaddingSearch.Value.ToThickness();
            // Assigning Background on the brushes is how the bound preview borders receive their
            // new fill.
            backgroundBrushPri.Background = propertyItemBackgroundPri.Value;
            backgroundBrushPriOpen.Background = propertyItemBackgroundPriOpen.Value;
            backgroundBrushSearch.Background = propertyItemBackgroundSearch.Value;
            backgroundBrushBubble.Background = propertyItemBackgroundBubble.Value;
            // The bubble takes the primary font family and size but its own color, from
            // propertyItemColorBubble.
            textBlockBubble.FontFamily = new System.Windows.Media.FontFamily(propertyItemFontPri.Value.FontFamily);
            textBlockBubble.FontSize = propertyItemFontPri.Value.FontSize;
            textBlockBubble.Foreground = new System.Windows.Media.SolidColorBrush(propertyItemColorBubble.Value);
            backgroundBrushSec.Background = propertyItemBackgroundSec.Value;
            textBlockPriA.Foreground = new System.Windows.Media.SolidColorBrush(propertyItemFontPri.Value.Color);
            textBlockPriB.Foreground = new System.Windows.Media.SolidColorBrush(propertyItemFontPri.Value.Color);
            // The open primary item takes its text color from propertyItemColorPriOpen, not from
            // the primary font color. Its family, size, weight and style still follow the primary
            // font.
            textBlockPriOpen.Foreground = new System.Windows.Media.SolidColorBrush(propertyItemColorPriOpen.Value);
            textBlockSecA.Foreground = new System.Windows.Media.SolidColorBrush(propertyItemFontSec.Value.Color);
            textBlockSecB.Foreground = new System.Windows.Media.SolidColorBrush(propertyItemFontSec.Value.Color);
            // The super panel's secondary labels use the secondary font color; its tertiary labels
            // below use the tertiary font color.
            textBlockSuperSecA.Foreground = new System.Windows.Media.SolidColorBrush(propertyItemFontSec.Value.Color);
            textBlockSuperSecB.Foreground = new System.Windows.Media.SolidColorBrush(propertyItemFontSec.Value.Color);
            textBlockSuperTerA1.Foreground = new System.Windows.Media.SolidColorBrush(propertyItemFontTer.Value.Color);
            textBlockSuperTerA2.Foreground = new System.Windows.Media.SolidColorBrush(propertyItemFontTer.Value.Color);
            textBlockSuperTerB1.Foreground = new System.Windows.Media.SolidColorBrush(propertyItemFontTer.Value.Color);
            textBlockSuperTerB2.Foreground = new System.Windows.Media.SolidColorBrush(propertyItemFontTer.Value.Color);
            textBlockSearch.Foreground = new System.Windows.Media.SolidColorBrush(propertyItemFontSearch.Value.Color);
            textBlockPriA.FontFamily = new System.Windows.Media.FontFamily(propertyItemFontPri.Value.FontFamily);
            textBlockPriA.FontSize = propertyItemFontPri.Value.FontSize;
            // Bold maps to the Bold weight and otherwise Normal; Italic maps to the Italic style
            // and otherwise Normal. Every label below follows the same mapping.
            textBlockPriA.FontWeight = (propertyItemFontPri.Value.Bold ? FontWeights.Bold : FontWeights.Normal);
            textBlockPriA.FontStyle = (propertyItemFontPri.Value.Italic ? FontStyles.Italic : FontStyles.Normal);
            // Label text comes from resources and is upper-cased when the font's UpperCase flag is
            // set, so the preview shows the chosen casing.
            textBlockPriA.Text = (propertyItemFontPri.Value.UpperCase ? ((string)Resources["pri"]).ToUpper() : (string)Resources["pri"]);
            // LetterSpacing is divided by 10, so a stored 15 is drawn as 1.5 and a stored 0 as 0.
            textBlockPriA.LetterSpacing = propertyItemFontPri.Value.LetterSpacing / 10.0;
            textBlockPriB.FontFamily = new System.Windows.Media.FontFamily(propertyItemFontPri.Value.FontFamily);
            textBlockPriB.FontSize = propertyItemFontPri.Value.FontSize;
            textBlockPriB.FontWeight = (propertyItemFontPri.Value.Bold ? FontWeights.Bold : FontWeights.Normal);
            textBlockPriB.FontStyle = (propertyItemFontPri.Value.Italic ? FontStyles.Italic : FontStyles.Normal);
            textBlockPriB.Text = (propertyItemFontPri.Value.UpperCase ? ((string)Resources["pri"]).ToUpper() : (string)Resources["pri"]);
            textBlockPriB.LetterSpacing = propertyItemFontPri.Value.LetterSpacing / 10.0;
            textBlockPriOpen.FontFamily = new System.Windows.Media.FontFamily(propertyItemFontPri.Value.FontFamily);
            textBlockPriOpen.FontSize = propertyItemFontPri.Value.FontSize;
            textBlockPriOpen.FontWeight = (propertyItemFontPri.Value.Bold ? FontWeights.Bold : FontWeights.Normal);
            textBlockPriOpen.FontStyle = (propertyItemFontPri.Value.Italic ? FontStyles.Italic : FontStyles.Normal);
            // The open primary item uses its own priopen resource text, cased by the primary
            // font's UpperCase flag.
            textBlockPriOpen.Text = (propertyItemFontPri.Value.UpperCase ? ((string)Resources["priopen"]).ToUpper() : (string)Resources["priopen"]);
            textBlockPriOpen.LetterSpacing = propertyItemFontPri.Value.LetterSpacing / 10.0;
            textBlockSecA.FontFamily = new System.Windows.Media.FontFamily(propertyItemFontSec.Value.FontFamily);
            textBlockSecA.FontSize = propertyItemFontSec.Value.FontSize;
            textBlockSecA.FontWeight = (propertyItemFontSec.Value.Bold ? FontWeights.Bold : FontWeights.Normal);
            textBlockSecA.FontStyle = (propertyItemFontSec.Value.Italic ? FontStyles.Italic : FontStyles.Normal);
            textBlockSecA.Text = (propertyItemFontSec.Value.UpperCase ? ((string)Resources["sec"]).ToUpper() : (string)Resources["sec"]);
            textBlockSecA.LetterSpacing = propertyItemFontSec.Value.LetterSpacing / 10.0;
            textBlockSecB.FontFamily = new System.Windows.Media.FontFamily(propertyItemFontSec.Value.FontFamily);
            textBlockSecB.FontSize = propertyItemFontSec.Value.FontSize;
            textBlockSecB.FontWeight = (propertyItemFontSec.Value.Bold ? FontWeights.Bold : FontWeights.Normal);
            textBlockSecB.FontStyle = (propertyItemFontSec.Value.Italic ? FontStyles.Italic : FontStyles.Normal);
            textBlockSecB.Text = (propertyItemFontSec.Value.UpperCase ? ((string)Resources["sec"]).ToUpper() : (string)Resources["sec"]);
            textBlockSecB.LetterSpacing = propertyItemFontSec.Value.LetterSpacing / 10.0;
            textBlockSearch.FontFamily = new System.Windows.Media.FontFamily(propertyItemFontSearch.Value.FontFamily);
            textBlockSearch.FontSize = propertyItemFontSearch.Value.FontSize;
            textBlockSearch.FontWeight = (propertyItemFontSearch.Value.Bold ? FontWeights.Bold : FontWeights.Normal);
            textBlockSearch.FontStyle = (propertyItemFontSearch.Value.Italic ? FontStyles.Italic : FontStyles.Normal);
            // The search label uses the search font throughout, so it can differ from the primary
            // and secondary labels.
            textBlockSearch.Text = (propertyItemFontSearch.Value.UpperCase ? ((string)Resources["search"]).ToUpper() : (string) Resources["search"]);
            textBlockSearch.LetterSpacing = propertyItemFontSearch.Value.LetterSpacing / 10.0;
            textBlockSuperSecA.FontFamily = new System.Windows.Media.FontFamily(propertyItemFontSec.Value.FontFamily);
            textBlockSuperSecA.FontSize = propertyItemFontSec.Value.FontSize;
            textBlockSuperSecA.FontWeight = (propertyItemFontSec.Value.Bold ? FontWeights.Bold : FontWeights.Normal);
            textBlockSuperSecA.FontStyle = (propertyItemFontSec.Value.Italic ? FontStyles.Italic : FontStyles.Normal);
            textBlockSuperSecA.Text = (propertyItemFontSec.Value.UpperCase ? ((string)Resources["sec"]).ToUpper(): (string)Resources["sec"]);
            // In the super panel the secondary padding is applied as the Margin of the text block
            // itself, not as a border Padding.
            textBlockSuperSecA.Margin = propertyItemPaddingSec.Value.ToThickness();
            textBlockSuperSecA.LetterSpacing = propertyItemFontSec.Value.LetterSpacing / 10.0;
            textBlockSuperSecB.FontFamily = new System.Windows.Media.FontFamily(propertyItemFontSec.Value.FontFamily);
            textBlockSuperSecB.FontSize = propertyItemFontSec.Value.FontSize;
            textBlockSuperSecB.FontWeight = (propertyItemFontSec.Value.Bold ? FontWeights.Bold : FontWeights.Normal);
            textBlockSuperSecB.FontStyle = (propertyItemFontSec.Value.Italic ? FontStyles.Italic : FontStyles.Normal);
            textBlockSuperSecB.Text = (propertyItemFontSec.Value.UpperCase ? ((string)Resources["sec"]).ToUpper() : (string)Resources["sec"]);
            textBlockSuperSecB.Margin = propertyItemPaddingSec.Value.ToThickness();
            textBlockSuperSecB.LetterSpacing = propertyItemFontSec.Value.LetterSpacing / 10.0;
            // Super Ter
            textBlockSuperTerA1.FontFamily = new System.Windows.Media.FontFamily(propertyItemFontTer.Value.FontFamily);
            // The four tertiary labels in the super panel share the tertiary font, with the
            // tertiary padding as their Margin.
            textBlockSuperTerA1.FontSize = propertyItemFontTer.Value.FontSize;
            textBlockSuperTerA1.FontWeight = (propertyItemFontTer.Value.Bold ? FontWeights.Bold : FontWeights.Normal);
            textBlockSuperTerA1.FontStyle = (propertyItemFontTer.Value.Italic ? FontStyles.Italic : FontStyles.Normal);
            textBlockSuperTerA1.Text = (propertyItemFontTer.Value.UpperCase ? ((string)Resources["ter"]).ToUpper() : (string)Resources["ter"]);
            textBlockSuperTerA1.Margin = propertyItemPaddingTer.Value.ToThickness();
            textBlockSuperTerA1.LetterSpacing = propertyItemFontTer.Value.LetterSpacing / 10.0;
            textBlockSuperTerA2.FontFamily = new System.Windows.Media.FontFamily(propertyItemFontTer.Value.FontFamily);
            textBlockSuperTerA2.FontSize = propertyItemFontTer.Value.FontSize;
            textBlockSuperTerA2.FontWeight = (propertyItemFontTer.Value.Bold ? FontWeights.Bold : FontWeights.Normal);
            textBlockSuperTerA2.FontStyle = (propertyItemFontTer.Value.Italic ? FontStyles.Italic : FontStyles.Normal);
            textBlockSuperTerA2.Text = (propertyItemFontTer.Value.UpperCase ? ((string)Resources["ter"]).ToUpper() : (string)Resources["ter"]);
            textBlockSuperTerA2.Margin = propertyItemPaddingTer.Value.ToThickness();
            textBlockSuperTerA2.LetterSpacing = propertyItemFontTer.Value.LetterSpacing / 10.0;
            textBlockSuperTerB1.FontFamily = new System.Windows.Media.FontFamily(propertyItemFontTer.Value.FontFamily);
            textBlockSuperTerB1.FontSize = propertyItemFontTer.Value.FontSize;
            textBlockSuperTerB1.FontWeight = (propertyItemFontTer.Value.Bold ? FontWeights.Bold : FontWeights.Normal);
            textBlockSuperTerB1.FontStyle = (propertyItemFontTer.Value.Italic ? FontStyles.Italic : FontStyles.Normal);
            textBlockSuperTerB1.Text = (propertyItemFontTer.Value.UpperCase ? ((string)Resources["ter"]).ToUpper() : (string)Resources["ter"]);
            textBlockSuperTerB1.Margin = propertyItemPaddingTer.Value.ToThickness();
            textBlockSuperTerB1.LetterSpacing = propertyItemFontTer.Value.LetterSpacing / 10.0;
            textBlockSuperTerB2.FontFamily = new System.Windows.Media.FontFamily(propertyItemFontTer.Value.FontFamily);
            textBlockSuperTerB2.FontSize = propertyItemFontTer.Value.FontSize;
            textBlockSuperTerB2.FontWeight = (propertyItemFontTer.Value.Bold ? FontWeights.Bold : FontWeights.Normal);
            textBlockSuperTerB2.FontStyle = (propertyItemFontTer.Value.Italic ? FontStyles.Italic : FontStyles.Normal);
            textBlockSuperTerB2.Text = (propertyItemFontTer.Value.UpperCase ? ((string)Resources["ter"]).ToUpper() : (string)Resources["ter"]);
            textBlockSuperTerB2.Margin = propertyItemPaddingTer.Value.ToThickness();
            textBlockSuperTerB2.LetterSpacing = propertyItemFontTer.Value.LetterSpacing / 10.0;

            // Misc
            backgroundBrushFillSec.Background = propertyItemFillSec.Value;
            // With the shadow on, gridMenu gets the shadoweffect resource; with it off, setting
            // null removes any effect.
            gridMenu.Effect = (propertyItemShadow.Value ? (System.Windows.Media.Effects.Effect)this.Resources["shadoweffect"] : null);

            // Mode decides which preview parts show. Super shows the fill, super border, super
            // grid and search, and hides the two secondary items. Simple hides all super and
            // secondary parts but keeps search. Onepage also hides search. Any other key, dropdown
            // included, falls to the last branch, which shows the secondary items and search.
            if (propertyItemMode.Value == "super")
            {
                borderSuperFill.Visibility = Visibility.Visible;
                borderSuper.Visibility = Visibility.Visible;
                gridSuper.Visibility = Visibility.Visible;
                borderSecA.Visibility = Visibility.Collapsed;
                borderSecB.Visibility = Visibility.Collapsed;
                borderSearch.Visibility = Visibility.Visible;
            }
            else if (propertyItemMode.Value == "simple")
            {
                borderSuperFill.Visibility = Visibility.Collapsed;
                borderSuper.Visibility = Visibility.Collapsed;
                gridSuper.Visibility = Visibility.Collapsed;
                borderSecA.Visibility = Visibility.Collapsed;
                borderSecB.Visibility = Visibility.Collapsed;
                borderSearch.Visibility = Visibility.Visible;
            }
            else if (propertyItemMode.Value == "onepage")
            {
                borderSuperFill.Visibility = Visibility.Collapsed;
                borderSuper.Visibility = Visibility.Collapsed;
                gridSuper.Visibility = Visibility.Collapsed;
                borderSecA.Visibility = Visibility.Collapsed;
                borderSecB.Visibility = Visibility.Collapsed;
                borderSearch.Visibility = Visibility.Collapsed;
            }
            else
            {
                borderSuperFill.Visibility = Visibility.Collapsed;
                borderSuper.Visibility = Visibility.Collapsed;
                gridSuper.Visibility = Visibility.Collapsed;
                borderSecA.Visibility = Visibility.Visible;
                borderSecB.Visibility = Visibility.Visible;
                borderSearch.Visibility = Visibility.Visible;
            }
        }

        /// <summary>
        /// Returns true, so Accept never refuses to save.
        /// </summary>
        private bool Validate()
        {
            return true;
        }

        private void buttonCancel_Click(object sender, RoutedEventArgs e)
        {
        }

        /// <summary>
        /// Setting DialogResult to true on a window shown with ShowDialog closes it and makes
        /// ShowDialog return true. If Accept returned false the window would stay open. This is the
        /// only path that runs ReadFromControls, so any other way of closing leaves
        /// propertyItem.Value as it was.
        /// </summary>
        private void buttonOK_Click(object sender, RoutedEventArgs e)
        {
            if (Accept())
                DialogResult = true;
        }

        /// <summary>
        /// Loads the editors from the current value once the window has loaded. Before this they
        /// hold the constructor defaults.
        /// </summary>
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            WriteToControls();
        }

        /// <summary>
        /// Rebuilds propertyGrid from the chosen group: it sets the caption, clears the grid, then
        /// adds each editor in list order. The AppStarting cursor shows while this runs, and null
        /// afterwards returns the window to its inherited cursor.
        /// </summary>
        private void listBoxElements_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            PropertyItemContainer item = listBoxElements.SelectedItem as PropertyItemContainer;
            this.Cursor = System.Windows.Input.Cursors.AppStarting;
            propertyGrid.Caption = item.Caption;
            propertyGrid.Clear();
            // The same editor objects are added each time, so values entered in one group survive
            // switching to another and back.
            foreach (PropertyItem propertyItem in item.PropertyItems)
                propertyGrid.AddPropertyItem(propertyItem);
            this.Cursor = null;
        }

        /// <summary>
        /// Clicking a primary item in the preview selects the primary group. Marking the event
        /// handled stops it bubbling further, so an enclosing element's handler does not change the
        /// selection again for the same click.
        /// </summary>
        private void borderPriA_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            listBoxElements.SelectedItem = propertyItemContainerPri;
            e.Handled = true;
        }

        /// <summary>
        /// Clicking a secondary item in the preview selects the secondary group, and marking the
        /// click handled stops it bubbling further.
        /// </summary>
        private void borderSecA_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            listBoxElements.SelectedItem = propertyItemContainerSec;
            e.Handled = true;
        }

        /// <summary>
        /// Clicking the search area in the preview selects the search group, and marking the click
        /// handled stops it bubbling further.
        /// </summary>
        private void borderSearch_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            listBoxElements.SelectedItem = propertyItemContainerSearch;
            e.Handled = true;
        }

        /// <summary>
        /// Opens the windows/dropdown.html topic in the help file named by
        /// NGPluginLayoutFlexR.HelpFile.
        /// </summary>
        private void CommandBindingHelp_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            HTMLHelp.DisplayTopic(NGPluginLayoutFlexR.HelpFile, @"windows/dropdown.html");
        }

        /// <summary>
        /// Selects the common group for clicks that reach this handler. The primary, secondary and
        /// search handlers mark their own clicks handled so that they stop bubbling.
        /// </summary>
        private void Border_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            listBoxElements.SelectedItem = propertyItemContainerCommon;
            e.Handled = true;
        }
    }
}
