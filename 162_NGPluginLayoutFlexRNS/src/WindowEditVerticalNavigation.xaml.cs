/*
 * Provides a modal WPF editor for a vertical navigation's settings, with a live preview. The
 * constructor builds one property editor per setting, seeded from NGVerticalNavigation.Default,
 * and groups them into containers listed in a list box. It also binds the preview borders'
 * backgrounds to brushes whose Session follows the edited item. When the window loads,
 * WriteToControls replaces the defaults with the item's current value. Every editor reports edits
 * through OnValueChanged, which calls Update to restyle the preview. Only the OK path runs
 * ReadFromControls, the one place this class assigns a new NGVerticalNavigation to
 * propertyItem.Value.
 */
using ZalvaRo;
using ZalvaRo.UI;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Collections.Generic;
using System.Windows.Media;
using System;

namespace NGPluginLayoutFlexRNS
{
    /// <summary>
    /// Interaction logic for WindowEditVerticalNavigation.xaml
    /// </summary>
    public partial class  WindowEditVerticalNavigation : Window
    {
        /// <summary>
        /// The item being edited. Its Value is loaded in WriteToControls and replaced in
        /// ReadFromControls. Its Session drives the preview brush bindings and the shop check, and
        /// the item itself is passed on to most editors.
        /// </summary>
        private PropertyItemVerticalNavigation propertyItem;

        /// <summary>
        /// One container per list box entry. Selecting a container fills the property grid with its
        /// editors, and clicking a preview border selects the matching container.
        /// </summary>
        private PropertyItemContainer propertyItemContainerCommon;
        private PropertyItemContainer propertyItemContainerPri;
        private PropertyItemContainer propertyItemContainerSec;
        private PropertyItemContainer propertyItemContainerTer;
        private PropertyItemContainer propertyItemContainerQua;
        private PropertyItemContainer propertyItemContainerSearch;

        /// <summary>
        /// Editors are created once in the constructor and live as long as the window. Switching
        /// containers re-adds the same instances to the grid, so unsaved edits survive moving
        /// between entries.
        /// </summary>
        private ZalvaRo.UI.PropertyItemStyle propertyItemStyleExpander;
        private ZalvaRo.UI.PropertyItemStyle propertyItemStyleCart;
        private ZalvaRo.UI.PropertyItemBoolean propertyItemIncludeHome;
        private ZalvaRo.UI.PropertyItemBoolean propertyItemDivider;
        private ZalvaRo.UI.PropertyItemBoolean propertyItemHover;
        private ZalvaRo.UI.PropertyItemMargin propertyItemPaddingPri;
        private PropertyItemBackgroundNoFixed propertyItemBackgroundPri;
        private ZalvaRo.UI.PropertyItemFont propertyItemFontPri;

        private ZalvaRo.UI.PropertyItemMargin propertyItemPaddingSec;
        private PropertyItemBackgroundNoFixed propertyItemBackgroundSec;
        private ZalvaRo.UI.PropertyItemFont propertyItemFontSec;

        private ZalvaRo.UI.PropertyItemMargin propertyItemPaddingTer;
        private PropertyItemBackgroundNoFixed propertyItemBackgroundTer;
        private ZalvaRo.UI.PropertyItemFont propertyItemFontTer;

        private ZalvaRo.UI.PropertyItemMargin propertyItemPaddingQua;
        private PropertyItemBackgroundNoFixed propertyItemBackgroundQua;
        private ZalvaRo.UI.PropertyItemFont propertyItemFontQua;

        private PropertyItemBackgroundNoFixed propertyItemBackgroundSearch;
        private ZalvaRo.UI.PropertyItemStyle propertyItemStyleSearch;
        private ZalvaRo.UI.PropertyItemFont propertyItemFontSearch;
        private ZalvaRo.UI.PropertyItemBoolean propertyItemShowSearch;
        private ZalvaRo.UI.PropertyItemBoolean propertyItemSearchSuggestKeywords;

        private ZalvaRo.UI.PropertyItemBoolean propertyItemMarkActive;
        private ZalvaRo.UI.PropertyItemColor propertyItemColorBubble;
        private PropertyItemBackgroundNoFixed propertyItemBackgroundBubble;

        private ZalvaRo.UI.PropertyItemStyle propertyItemStyleMenu;
        private ZalvaRo.UI.PropertyItemPicture propertyItemLogo;
        private ZalvaRo.UI.PropertyItemSelection propertyItemLevel;

        /// <summary>
        /// One brush per previewed area. Update assigns each brush's Background, and the
        /// constructor binds a preview border's Background to the brush's Brush property.
        /// </summary>
        public BackgroundBrush backgroundBrushPri = new BackgroundBrush();
        public BackgroundBrush backgroundBrushSec = new BackgroundBrush();
        public BackgroundBrush backgroundBrushTer = new BackgroundBrush();
        public BackgroundBrush backgroundBrushQua = new BackgroundBrush();
        public BackgroundBrush backgroundBrushSearch = new BackgroundBrush();

        /// <summary>
        /// The bubble brush only matters for shop sessions; otherwise its border is collapsed in
        /// the constructor.
        /// </summary>
        public BackgroundBrush backgroundBrushBubble = new BackgroundBrush();

        public WindowEditVerticalNavigation(PropertyItemVerticalNavigation propertyItem)
        {
            this.propertyItem = propertyItem;

            // InitializeComponent must run first, because it creates the named XAML elements
            // (propertyGrid, the borders, text blocks and list box) that the rest of the
            // constructor touches.
            InitializeComponent();
            propertyGrid.Clear();

            // Every editor starts from NGVerticalNavigation.Default rather than from the edited
            // value; WriteToControls overwrites these values once the window has loaded. Each
            // editor gets OnValueChanged, so any edit refreshes the whole preview. Captions come
            // from the window's resource dictionary.
            propertyItemIncludeHome = new PropertyItemBoolean("includehome", (string)Resources["includehome"], (string)Resources["categoryCommon"], NGVerticalNavigation.Default.IncludeHome, OnValueChanged);
            propertyItemStyleExpander = new PropertyItemStyle("styleexpander", (string)Resources["styleExpander"], (string)Resources["categoryCommon"], NGVerticalNavigation.Default.StyleExpander, OnValueChanged, propertyItem, "/classes/plugins/ngpluginlayout/ngpluginlayoutflexr/styles/more");
            propertyItemStyleCart = new PropertyItemStyle("stylecart", (string)Resources["styleCart"], (string)Resources["categoryCommon"], NGVerticalNavigation.Default.StyleCart, OnValueChanged, propertyItem, "/classes/plugins/ngpluginlayout/ngpluginlayoutflexr/styles/cart");
            propertyItemDivider = new PropertyItemBoolean("divider", (string)Resources["divider"], (string)Resources["categoryCommon"], NGVerticalNavigation.Default.Divider, OnValueChanged);
            propertyItemHover = new PropertyItemBoolean("hover", (string)Resources["hover"], (string)Resources["categoryCommon"], NGVerticalNavigation.Default.Hover, OnValueChanged);

            // Stored padding, background and font values are strings, so they are wrapped in
            // NGMargin, NGBackground and NGFont for editing. ReadFromControls turns them back into
            // strings with ToString.
            propertyItemPaddingPri = new PropertyItemMargin("marginpri", (string)Resources["padding"], (string)Resources["categoryCommon"], new NGMargin(NGVerticalNavigation.Default.PaddingPri), OnValueChanged);
            propertyItemBackgroundPri = new PropertyItemBackgroundNoFixed("backgroundpri", (string)Resources["background"], (string)Resources["categoryCommon"], new NGBackground(NGVerticalNavigation.Default.BackgroundPri), OnValueChanged, propertyItem, true, true);
            propertyItemFontPri = new PropertyItemFont("fontpri", (string)Resources["font"], (string)Resources["categoryCommon"], new NGFont(NGVerticalNavigation.Default.FontPri), OnValueChanged, propertyItem);

            propertyItemPaddingSec = new PropertyItemMargin("marginsec", (string)Resources["padding"], (string)Resources["categoryCommon"], new NGMargin(NGVerticalNavigation.Default.PaddingSec), OnValueChanged);
            propertyItemBackgroundSec = new PropertyItemBackgroundNoFixed("backgroundsec", (string)Resources["background"], (string)Resources["categoryCommon"], new NGBackground(NGVerticalNavigation.Default.BackgroundSec), OnValueChanged, propertyItem, true, true);
            propertyItemFontSec = new PropertyItemFont("fontsec", (string)Resources["font"], (string)Resources["categoryCommon"], new NGFont(NGVerticalNavigation.Default.FontSec), OnValueChanged, propertyItem);

            propertyItemPaddingTer = new PropertyItemMargin("marginter", (string)Resources["padding"], (string)Resources["categoryCommon"], new NGMargin(NGVerticalNavigation.Default.PaddingTer), OnValueChanged);
            propertyItemBackgroundTer = new PropertyItemBackgroundNoFixed("backgroundter", (string)Resources["background"], (string)Resources["categoryCommon"], new NGBackground(NGVerticalNavigation.Default.BackgroundTer), OnValueChanged, propertyItem, true, true);
            propertyItemFontTer = new PropertyItemFont("fontter", (string)Resources["font"], (string)Resources["categoryCommon"], new NGFont(NGVerticalNavigation.Default.FontTer), OnValueChanged, propertyItem);

            propertyItemPaddingQua = new PropertyItemMargin("marginqua", (string)Resources["padding"], (string)Resources["categoryCommon"], new NGMargin(NGVerticalNavigation.Default.PaddingQua), OnValueChanged);
            propertyItemBackgroundQua = new PropertyItemBackgroundNoFixed("backgroundqua", (string)Resources["background"], (string)Resources["categoryCommon"], new NGBackground(NGVerticalNavigation.Default.BackgroundQua), OnValueChanged, propertyItem, true, true);
            propertyItemFontQua = new PropertyItemFont("fontqua", (string)Resources["font"], (string)Resources["categoryCommon"], new NGFont(NGVerticalNavigation.Default.FontQua), OnValueChanged, propertyItem);

            propertyItemShowSearch = new PropertyItemBoolean("showsearch", (string)Resources["showsearch"], (string)Resources["categoryCommon"], NGVerticalNavigation.Default.ShowSearch, OnValueChanged);
            propertyItemSearchSuggestKeywords = new PropertyItemBoolean("searchsuggestkeywords", (string)Resources["searchsuggestkeywords"], (string)Resources["categoryCommon"], NGVerticalNavigation.Default.SearchSuggestKeywords, OnValueChanged);
            // Unlike the four level backgrounds and the bubble background, the search background
            // passes false as the first of the two trailing flags.
            propertyItemBackgroundSearch = new PropertyItemBackgroundNoFixed("backgroundsearch", (string)Resources["background"], (string)Resources["categoryCommon"], new NGBackground(NGVerticalNavigation.Default.BackgroundSearch), OnValueChanged, propertyItem, false, true);
            propertyItemStyleSearch = new PropertyItemStyle("stylesearch", (string)Resources["style"], (string)Resources["categoryCommon"], NGVerticalNavigation.Default.StyleSearch, OnValueChanged, propertyItem, "/classes/plugins/ngpluginlayout/ngpluginlayoutflexr/styles/search");
            propertyItemFontSearch = new PropertyItemFont("fontsearch", (string)Resources["font"], (string)Resources["categoryCommon"], new NGFont(NGVerticalNavigation.Default.FontSearch), OnValueChanged, propertyItem);

            propertyItemLogo = new PropertyItemPicture("logo", (string)Resources["logo"], (string)Resources["categoryCommon"], NGVerticalNavigation.Default.Logo, OnValueChanged, propertyItem);
            propertyItemMarkActive = new PropertyItemBoolean("markactive", (string)Resources["markactive"], (string)Resources["categoryCommon"], NGVerticalNavigation.Default.MarkActive, OnValueChanged);
            propertyItemStyleMenu = new PropertyItemStyle("stylemenu", (string)Resources["stylemenu"], (string)Resources["categoryCommon"], NGVerticalNavigation.Default.StyleMenu, OnValueChanged, propertyItem, "/classes/plugins/ngpluginlayout/ngpluginlayoutflexr/styles/menu");

            // The bubble color is stored as a web color string and converted to an RGB color for
            // the editor, with white as the fallback color.
            propertyItemColorBubble = new PropertyItemColor("colorbubble", (string)Resources["fontcolor"], (string)Resources["categoryBubble"], NGColor.ConvertWebColorToRGB(NGVerticalNavigation.Default.ColorBubble, System.Windows.Media.Colors.White), OnValueChanged, propertyItem, false, "");
            propertyItemBackgroundBubble = new PropertyItemBackgroundNoFixed("backgroundbubble", (string)Resources["background"], (string)Resources["categoryBubble"], new NGBackground(NGVerticalNavigation.Default.BackgroundBubble), OnValueChanged, propertyItem, true, true);

            // Level choices are keyed by integer text. "0" and "-1" get the two current-level
            // captions, and the loop adds "1" to "3" from the levelchoice format. For example, i =
            // 2 adds key "2" with the levelchoice text formatted with 2. Every key parses as an
            // int, which ReadFromControls relies on.
            Dictionary<string, string> items = new Dictionary<string, string>();
            items.Add("0", (string)Resources["currentlevel"]);
            items.Add("-1", (string)Resources["currentlevelexcludehome"]);
            for (int i = 1; i <= 3; i++)
            {
                items.Add(i.ToString(), String.Format((string)Resources["levelchoice"], i));
            }
            // The initial selection is the literal "1", not a value from
            // NGVerticalNavigation.Default.
            propertyItemLevel = new PropertyItemSelection("level", (string)Resources["level"], (string)Resources["categoryCommon"], "1", items, OnValueChanged);

            // Each brush's Session is bound to the edited item's Session, and then a border's
            // Background is bound to the brush's Brush. borderPri and borderSearch share
            // backgroundBrushPri, so the outer search area takes the primary background. The inner
            // search border uses backgroundBrushSearch.
            System.Windows.Data.BindingOperations.SetBinding(backgroundBrushPri, BackgroundBrush.SessionProperty, new System.Windows.Data.Binding("Session") { Source = propertyItem });
            borderPri.SetBinding(Border.BackgroundProperty, new System.Windows.Data.Binding("Brush") { Source = backgroundBrushPri });
            borderSearch.SetBinding(Border.BackgroundProperty, new System.Windows.Data.Binding("Brush") { Source = backgroundBrushPri });

            System.Windows.Data.BindingOperations.SetBinding(backgroundBrushSec, BackgroundBrush.SessionProperty, new System.Windows.Data.Binding("Session") { Source = propertyItem });
            borderSec.SetBinding(Border.BackgroundProperty, new System.Windows.Data.Binding("Brush") { Source = backgroundBrushSec });

            System.Windows.Data.BindingOperations.SetBinding(backgroundBrushTer, BackgroundBrush.SessionProperty, new System.Windows.Data.Binding("Session") { Source = propertyItem });
            borderTer.SetBinding(Border.BackgroundProperty, new System.Windows.Data.Binding("Brush") { Source = backgroundBrushTer });

            System.Windows.Data.BindingOperations.SetBinding(backgroundBrushQua, BackgroundBrush.SessionProperty, new System.Windows.Data.Binding("Session") { Source = propertyItem });
            borderQua.SetBinding(Border.BackgroundProperty, new System.Windows.Data.Binding("Brush") { Source = backgroundBrushQua });

            System.Windows.Data.BindingOperations.SetBinding(backgroundBrushSearch, BackgroundBrush.SessionProperty, new System.Windows.Data.Binding("Session") { Source = propertyItem });
            borderSearchInner.SetBinding(Border.BackgroundProperty, new System.Windows.Data.Binding("Brush") { Source = backgroundBrushSearch });

            System.Windows.Data.BindingOperations.SetBinding(backgroundBrushBubble, BackgroundBrush.SessionProperty, new System.Windows.Data.Binding("Session") { Source = propertyItem });
            borderBubble.SetBinding(Border.BackgroundProperty, new System.Windows.Data.Binding("Brush") { Source = backgroundBrushBubble });

            // The list order here is the order in which the editors appear in the property grid
            // when this container is selected.
            propertyItemContainerCommon = new PropertyItemContainer
            {
                Caption = (string)Resources["common"],
                PropertyItems = new List<ZalvaRo.UI.PropertyItem>
                {
                    propertyItemStyleExpander,
                    propertyItemStyleCart,
                    propertyItemStyleMenu,
                    propertyItemLevel,
                    propertyItemIncludeHome,
                    propertyItemHover,
                    propertyItemDivider,
                    propertyItemMarkActive,
                    propertyItemLogo
                }
            };

            propertyItemContainerPri = new PropertyItemContainer
            {
                Caption = (string)Resources["pri"],
                PropertyItems = new List<ZalvaRo.UI.PropertyItem>
                {
                    propertyItemPaddingPri,
                    propertyItemBackgroundPri,
                    propertyItemFontPri
                }
            };
            // Bubble editors are offered only in shop sessions, appended to the primary container.
            // Otherwise the bubble preview is collapsed and the editors never appear in the grid.
            // They are still written in WriteToControls and read back in ReadFromControls, so
            // bubble values pass through unchanged.
            if (propertyItem.Session.IsShop)
                propertyItemContainerPri.PropertyItems.AddRange(new ZalvaRo.UI.PropertyItem[] {
                    propertyItemColorBubble,
                    propertyItemBackgroundBubble
                });
            else
                borderBubble.Visibility = Visibility.Collapsed;

            propertyItemContainerSec = new PropertyItemContainer
            {
                Caption = (string)Resources["sec"],
                PropertyItems = new List<ZalvaRo.UI.PropertyItem>
                {
                    propertyItemPaddingSec,
                    propertyItemBackgroundSec,
                    propertyItemFontSec
                }
            };

            propertyItemContainerTer = new PropertyItemContainer
            {
                Caption = (string)Resources["ter"],
                PropertyItems = new List<ZalvaRo.UI.PropertyItem>
                {
                    propertyItemPaddingTer,
                    propertyItemBackgroundTer,
                    propertyItemFontTer
                }
            };

            propertyItemContainerQua = new PropertyItemContainer
            {
                Caption = (string)Resources["qua"],
                PropertyItems = new List<ZalvaRo.UI.PropertyItem>
                {
                    propertyItemPaddingQua,
                    propertyItemBackgroundQua,
                    propertyItemFontQua
                }
            };

            propertyItemContainerSearch = new PropertyItemContainer
            {
                Caption = (string)Resources["search"],
                PropertyItems = new List<ZalvaRo.UI.PropertyItem>
                {
                    propertyItemShowSearch,
                    propertyItemSearchSuggestKeywords,
                    propertyItemBackgroundSearch,
                    propertyItemStyleSearch,
                    propertyItemFontSearch
                }
            };

            // The list box shows the containers in this order; the preview borders' click handlers
            // select entries from the same set.
            listBoxElements.ItemsSource = new List<PropertyItemContainer>
            {
                propertyItemContainerCommon,
                propertyItemContainerPri,
                propertyItemContainerSec,
                propertyItemContainerTer,
                propertyItemContainerQua,
                propertyItemContainerSearch
            };
            // Selecting Common here raises SelectionChanged, which fills the property grid, so the
            // window opens with the common settings shown.
            listBoxElements.SelectedItem = propertyItemContainerCommon;
        }

        /// <summary>
        /// Opens the editor modally, centered on the screen, and returns only after it closes. No
        /// result is returned, so the caller sees an accepted edit only through propertyItem.Value.
        /// </summary>
        public static void Show(PropertyItemVerticalNavigation propertyItem)
        {
            Window window = new WindowEditVerticalNavigation(propertyItem) { WindowStartupLocation = WindowStartupLocation.CenterScreen };
            window.ShowDialog();
            return;
        }

        /// <summary>
        /// Same as the screen-centered overload, but the dialog is owned by the given window and
        /// centered over it.
        /// </summary>
        public static void Show(PropertyItemVerticalNavigation propertyItem, Window owner)
        {
            Window window = new WindowEditVerticalNavigation(propertyItem) { Owner = owner, WindowStartupLocation = WindowStartupLocation.CenterOwner };
            window.ShowDialog();
            return;
        }

        /// <summary>
        /// Resolves the control's enclosing window with NGUI.GetParentWindow and delegates to the
        /// owner overload.
        /// </summary>
        public static void Show(PropertyItemVerticalNavigation propertyItem, Control owner)
        {
            Show(propertyItem, NGUI.GetParentWindow(owner));
        }

        /// <summary>
        /// Accept the properties of the entry
        /// </summary>
        private bool Accept()
        {
            // Values are written back only after validation passes; on failure propertyItem.Value
            // is left as it was.
            if (Validate())
            {
                ReadFromControls();
                return true;
            }
            return false;
        }

        /// <summary>
        /// Loads the edited item's current value into the editors, replacing the constructor's
        /// defaults. Composite values are wrapped in new NGMargin, NGBackground or NGFont objects
        /// built from the stored strings. The method ends with an explicit Update so the preview
        /// matches what was loaded.
        /// </summary>
        private void WriteToControls()
        {
            propertyItemStyleExpander.Value = propertyItem.Value.StyleExpander;
            propertyItemStyleCart.Value = propertyItem.Value.StyleCart;
            propertyItemIncludeHome.Value = propertyItem.Value.IncludeHome;
            propertyItemDivider.Value = propertyItem.Value.Divider;
            propertyItemHover.Value = propertyItem.Value.Hover;
            // Level is turned into text to match a selection key; for example, Level -1 becomes
            // "-1", the current-level-without-home entry.
            propertyItemLevel.Value = propertyItem.Value.Level.ToString();

            propertyItemPaddingPri.Value = new NGMargin(propertyItem.Value.PaddingPri);
            propertyItemBackgroundPri.Value = new NGBackground(propertyItem.Value.BackgroundPri);
            propertyItemFontPri.Value = new NGFont(propertyItem.Value.FontPri);

            propertyItemPaddingSec.Value = new NGMargin(propertyItem.Value.PaddingSec);
            propertyItemBackgroundSec.Value = new NGBackground(propertyItem.Value.BackgroundSec);
            propertyItemFontSec.Value = new NGFont(propertyItem.Value.FontSec);

            propertyItemPaddingTer.Value = new NGMargin(propertyItem.Value.PaddingTer);
            propertyItemBackgroundTer.Value = new NGBackground(propertyItem.Value.BackgroundTer);
            propertyItemFontTer.Value = new NGFont(propertyItem.Value.FontTer);

            propertyItemPaddingQua.Value = new NGMargin(propertyItem.Value.PaddingQua);
            propertyItemBackgroundQua.Value = new NGBackground(propertyItem.Value.BackgroundQua);
            propertyItemFontQua.Value = new NGFont(propertyItem.Value.FontQua);

            propertyItemBackgroundSearch.Value = new NGBackground(propertyItem.Value.BackgroundSearch);
            propertyItemStyleSearch.Value = propertyItem.Value.StyleSearch;
            propertyItemFontSearch.Value = new NGFont(propertyItem.Value.FontSearch);
            propertyItemShowSearch.Value = propertyItem.Value.ShowSearch;
            propertyItemSearchSuggestKeywords.Value = propertyItem.Value.SearchSuggestKeywords;

            propertyItemStyleMenu.Value = propertyItem.Value.StyleMenu;
            propertyItemMarkActive.Value = propertyItem.Value.MarkActive;
            propertyItemLogo.Value = propertyItem.Value.Logo;

            propertyItemBackgroundBubble.Value = new NGBackground(propertyItem.Value.BackgroundBubble);
            // White is again the fallback when the stored web color is converted to RGB.
            propertyItemColorBubble.Value = NGColor.ConvertWebColorToRGB(propertyItem.Value.ColorBubble, System.Windows.Media.Colors.White);

            Update();
        }

        private void ReadFromControls()
        {
            // Builds a new NGVerticalNavigation and assigns it as a whole instead of changing the
            // existing value object. Composite editor values are serialized with ToString, the
            // reverse of the wrapping done in WriteToControls.
            propertyItem.Value = new NGVerticalNavigation
            {
                // Common
                StyleExpander = propertyItemStyleExpander.Value,
                StyleCart = propertyItemStyleCart.Value,
                IncludeHome = propertyItemIncludeHome.Value,
                Divider = propertyItemDivider.Value,
                Hover = propertyItemHover.Value,
                Level = int.Parse(propertyItemLevel.Value),

                PaddingPri = propertyItemPaddingPri.Value.ToString(),
                BackgroundPri = propertyItemBackgroundPri.Value.ToString(),
                FontPri = propertyItemFontPri.Value.ToString(),

                PaddingSec = propertyItemPaddingSec.Value.ToString(),
                BackgroundSec = propertyItemBackgroundSec.Value.ToString(),
                FontSec = propertyItemFontSec.Value.ToString(),

                PaddingTer = propertyItemPaddingTer.Value.ToString(),
                BackgroundTer = propertyItemBackgroundTer.Value.ToString(),
                FontTer = propertyItemFontTer.Value.ToString(),

                PaddingQua = propertyItemPaddingQua.Value.ToString(),
                BackgroundQua = propertyItemBackgroundQua.Value.ToString(),
                FontQua = propertyItemFontQua.Value.ToString(),

                // Search
                BackgroundSearch = propertyItemBackgroundSearch.Value.ToString(),
                StyleSearch = propertyItemStyleSearch.Value,
                FontSearch = propertyItemFontSearch.Value.ToString(),
                ShowSearch = propertyItemShowSearch.Value,
                SearchSuggestKeywords = propertyItemSearchSuggestKeywords.Value,

                StyleMenu = propertyItemStyleMenu.Value,
                MarkActive = propertyItemMarkActive.Value,
                Logo = propertyItemLogo.Value,
                BackgroundBubble = propertyItemBackgroundBubble.Value.ToString(),
                ColorBubble = NGColor.ConvertRGBToWebColor(propertyItemColorBubble.Value)
            };
        }

        /// <summary>
        /// The changed item is ignored, and the whole preview is recomputed on every edit.
        /// </summary>
        private void OnValueChanged(ZalvaRo.UI.PropertyItem changedItem)
        {
            Update();
        }

        /// <summary>
        /// Maps editor values onto the preview controls. Each of the four levels gets its padding,
        /// background brush and text styling in the same sequence. Search and bubble follow with
        /// their own variations. Styles, level, include home, divider, hover, mark active and logo
        /// are not reflected in the preview.
        /// </summary>
        private void Update()
        {
            borderPri.Padding = propertyItemPaddingPri.Value.ToThickness();
            // Assigning the brush's Background is enough to repaint borderPri, because the
            // border's Background is bound to this brush in the constructor.
            backgroundBrushPri.Background = propertyItemBackgroundPri.Value;
            textBlockPri.Foreground = new SolidColorBrush(propertyItemFontPri.Value.Color);
            textBlockPri.FontFamily = new FontFamily(propertyItemFontPri.Value.FontFamily);
            textBlockPri.FontSize = propertyItemFontPri.Value.FontSize;
            textBlockPri.FontWeight = (propertyItemFontPri.Value.Bold ? FontWeights.Bold : FontWeights.Normal);
            textBlockPri.FontStyle = (propertyItemFontPri.Value.Italic ? FontStyles.Italic : FontStyles.Normal);
            // The preview text is the localized level caption, upper-cased when the font setting
            // asks for it.
            textBlockPri.Text = (propertyItemFontPri.Value.UpperCase ? ((string)Resources["pri"]).ToUpper() : (string)Resources["pri"]);
            // The stored letter spacing is divided by 10 before it reaches the text block; for
            // example, a stored 15 becomes 1.5.
            textBlockPri.LetterSpacing = propertyItemFontPri.Value.LetterSpacing / 10.0;

            borderSec.Padding = propertyItemPaddingSec.Value.ToThickness();
            backgroundBrushSec.Background = propertyItemBackgroundSec.Value;
            textBlockSec.Foreground = new SolidColorBrush(propertyItemFontSec.Value.Color);
            textBlockSec.FontFamily = new FontFamily(propertyItemFontSec.Value.FontFamily);
            textBlockSec.FontSize = propertyItemFontSec.Value.FontSize;
            textBlockSec.FontWeight = (propertyItemFontSec.Value.Bold ? FontWeights.Bold : FontWeights.Normal);
            textBlockSec.FontStyle = (propertyItemFontSec.Value.Italic ? FontStyles.Italic : FontStyles.Normal);
            textBlockSec.Text = (propertyItemFontSec.Value.UpperCase ? ((string)Resources["sec"]).ToUpper() : (string)Resources["sec"]);
            textBlockSec.LetterSpacing = propertyItemFontSec.Value.LetterSpacing / 10.0;

            borderTer.Padding = propertyItemPaddingTer.Value.ToThickness();
            backgroundBrushTer.Background = propertyItemBackgroundTer.Value;
            textBlockTer.Foreground = new SolidColorBrush(propertyItemFontTer.Value.Color);
            textBlockTer.FontFamily = new FontFamily(propertyItemFontTer.Value.FontFamily);
            textBlockTer.FontSize = propertyItemFontTer.Value.FontSize;
            textBlockTer.FontWeight = (propertyItemFontTer.Value.Bold ? FontWeights.Bold : FontWeights.Normal);
            textBlockTer.FontStyle = (propertyItemFontTer.Value.Italic ? FontStyles.Italic : FontStyles.Normal);
            textBlockTer.Text = (propertyItemFontTer.Value.UpperCase ? ((string)Resources["ter"]).ToUpper() : (string)Resources["ter"]);
            textBlockTer.LetterSpacing = propertyItemFontTer.Value.LetterSpacing / 10.0;

            borderQua.Padding = propertyItemPaddingQua.Value.ToThickness();
            backgroundBrushQua.Background = propertyItemBackgroundQua.Value;
            textBlockQua.Foreground = new SolidColorBrush(propertyItemFontQua.Value.Color);
            textBlockQua.FontFamily = new FontFamily(propertyItemFontQua.Value.FontFamily);
            textBlockQua.FontSize = propertyItemFontQua.Value.FontSize;
            textBlockQua.FontWeight = (propertyItemFontQua.Value.Bold ? FontWeights.Bold : FontWeights.Normal);
            textBlockQua.FontStyle = (propertyItemFontQua.Value.Italic ? FontStyles.Italic : FontStyles.Normal);
            textBlockQua.Text = (propertyItemFontQua.Value.UpperCase ? ((string)Resources["qua"]).ToUpper() : (string)Resources["qua"]);
            textBlockQua.LetterSpacing = propertyItemFontQua.Value.LetterSpacing / 10.0;

            // Search text is styled like the level captions, but its padding is not set here. Its
            // background goes to the brush bound to the inner search border.
            textBlockSearch.FontFamily = new FontFamily(propertyItemFontSearch.Value.FontFamily);
            textBlockSearch.FontSize = propertyItemFontSearch.Value.FontSize;
            textBlockSearch.FontWeight = (propertyItemFontSearch.Value.Bold ? FontWeights.Bold : FontWeights.Normal);
            textBlockSearch.FontStyle = (propertyItemFontSearch.Value.Italic ? FontStyles.Italic : FontStyles.Normal);
            textBlockSearch.Text = (propertyItemFontSearch.Value.UpperCase ? ((string)Resources["search"]).ToUpper() : (string)Resources["search"]);
            textBlockSearch.LetterSpacing = propertyItemFontSearch.Value.LetterSpacing / 10.0;
            textBlockSearch.Foreground = new SolidColorBrush(propertyItemFontSearch.Value.Color);
            backgroundBrushSearch.Background = propertyItemBackgroundSearch.Value;

            // The bubble borrows the primary font's family and size, so it follows changes to the
            // primary font; only its text color is set separately.
            backgroundBrushBubble.Background = propertyItemBackgroundBubble.Value;
            textBlockBubble.FontFamily = new FontFamily(propertyItemFontPri.Value.FontFamily);
            textBlockBubble.FontSize = propertyItemFontPri.Value.FontSize;
            textBlockBubble.Foreground = new SolidColorBrush(propertyItemColorBubble.Value);

            // The outer search border reuses the primary padding, matching its shared primary
            // background brush, and is shown only while ShowSearch is on.
            borderSearch.Padding = propertyItemPaddingPri.Value.ToThickness();
            borderSearch.Visibility = (propertyItemShowSearch.Value ? Visibility.Visible : Visibility.Collapsed);
        }

        /// <summary>
        /// Validate the properties entered
        /// </summary>
        private bool Validate()
        {
            // Returns true unconditionally, so Accept always goes on to ReadFromControls.
            return true;
        }

        private void buttonCancel_Click(object sender, RoutedEventArgs e)
        {
        }

        /// <summary>
        /// Setting DialogResult to true closes the modal window and makes ShowDialog return. If
        /// Accept fails, the window stays open.
        /// </summary>
        private void buttonOK_Click(object sender, RoutedEventArgs e)
        {
            if (Accept())
                DialogResult = true;
        }

        /// <summary>
        /// Loaded fires after the constructor, so this is where the stored values replace the
        /// defaults the editors were created with.
        /// </summary>
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            WriteToControls();
        }

        private void listBoxElements_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // The grid is rebuilt from the selected container's editors while the cursor shows
            // AppStarting. Afterwards the cursor is reset to null, which returns it to the
            // inherited cursor.
            PropertyItemContainer propertyItemContainer = listBoxElements.SelectedItem as PropertyItemContainer;
            Cursor = Cursors.AppStarting;
            propertyGrid.Caption = propertyItemContainer.Caption;
            propertyGrid.Clear();
            foreach (ZalvaRo.UI.PropertyItem propertyItem in propertyItemContainer.PropertyItems)
                propertyGrid.AddPropertyItem(propertyItem);
            Cursor = null;
        }

        /// <summary>
        /// Opens the vertical navigation page of the plugin's HTML help file.
        /// </summary>
        private void CommandBindingHelp_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            HTMLHelp.DisplayTopic(NGPluginLayoutFlexR.HelpFile, "windows/verticalnavigation.html");
        }

        /// <summary>
        /// Clicking a preview area selects its container in the list box, and the resulting
        /// SelectionChanged loads that container's editors into the grid.
        /// </summary>
        private void BorderPri_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            listBoxElements.SelectedItem = propertyItemContainerPri;
        }

        private void BorderSec_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            listBoxElements.SelectedItem = propertyItemContainerSec;
        }

        private void BorderTer_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            listBoxElements.SelectedItem = propertyItemContainerTer;
        }

        /// <summary>
        /// Clicking the search preview selects the search container in the same way as the level
        /// borders do.
        /// </summary>
        private void borderSearch_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            listBoxElements.SelectedItem = propertyItemContainerSearch;
        }

        private void BorderQua_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            listBoxElements.SelectedItem = propertyItemContainerQua;
        }
    }
}
