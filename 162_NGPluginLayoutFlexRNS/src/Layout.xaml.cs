/*
 * Hosts a WPF editor for a page layout built from regions, each region an IPropertyItemContainer
 * whose PropertyItems hold its settings. On Loaded the control creates CommonProperties, gathers
 * it and the XAML regions into Items, hooks ValueChanged, binds three background brushes to
 * borders, and builds one context-menu entry per region; a menu click raises the bubbling
 * SelectedItemChanged event with that region. Edits arrive in handleValueChanged, which copies the
 * changed item into every container marked Selected and then calls Update to repaint brushes and
 * resize the grid columns. LoadFromSettings and SaveToSettings map values to and from
 * NGPluginLayoutFlexRSettings, and Open and Save wrap them in file dialogs and SettingsController.
 * Both mapping methods and Update dereference CommonProperties, which stays null until Loaded has
 * run.
 */
using Microsoft.Win32;
using ZalvaRo;
using ZalvaRo.UI;
using System;
using System.Collections.ObjectModel;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Media;

namespace NGPluginLayoutFlexRNS
{
    public partial class Layout : UserControl
    {

        #region "Common"

        /// <summary>
        /// Registered with RoutingStrategy.Bubble, so after this control raises the event it also
        /// travels up to ancestor elements, and any of them can handle it. In this file only
        /// menuItem_Click raises it, passing the container stored in the clicked menu item's Tag.
        /// </summary>
        public static readonly RoutedEvent SelectedItemChangedEvent = EventManager.RegisterRoutedEvent("SelectedItemChanged", RoutingStrategy.Bubble, typeof(SelectedItemChangedEventHandler), typeof(Layout));

        /// <summary>
        /// Handler shape for SelectedItemChanged; the args type carries the IPropertyItemContainer
        /// that was picked from the context menu.
        /// </summary>
        public delegate void SelectedItemChangedEventHandler(object sender, SelectedItemChangedEventArgs e);

        /// <summary>
        /// CLR event wrapper over the routed event, so `+=` in code and a handler attached in XAML
        /// both register through AddHandler on the same SelectedItemChangedEvent.
        /// </summary>
        public event SelectedItemChangedEventHandler SelectedItemChanged
        {
            add { AddHandler(SelectedItemChangedEvent, value); }
            remove { RemoveHandler(SelectedItemChangedEvent, value); }
        }

        /// <summary>
        /// Defaults to null. UserControl_Loaded passes the value it has at that moment to the
        /// CommonProperties constructor and also binds CommonProperties and the three bound
        /// BackgroundBrush objects to this property, so a Session set later still reaches them.
        /// </summary>
        public static readonly DependencyProperty SessionProperty = DependencyProperty.Register("Session", typeof(ZalvaRo.NGSession), typeof(Layout), new UIPropertyMetadata(null));

        /// <summary>
        /// Placed under "Common Properties" in designer property grids; this has no effect at
        /// runtime.
        /// </summary>
        [System.ComponentModel.Category("Common Properties")]
        public NGSession Session
        {
            get { return (NGSession)GetValue(SessionProperty); }
            set { SetValue(SessionProperty, value); }
        }

        /// <summary>
        /// Defaults to null and is read only by Open and Save, which call LoadFromFile and
        /// SaveToFile on it. The host has to assign it before either method runs, or the call
        /// throws inside their try blocks and shows the error dialog.
        /// </summary>
        public static readonly DependencyProperty SettingsControllerProperty = DependencyProperty.Register("SettingsController", typeof(NGSettingsController<NGPluginLayoutFlexRSettings>), typeof(Layout), new UIPropertyMetadata(null));

        [System.ComponentModel.Category("Common Properties")]
        public NGSettingsController<NGPluginLayoutFlexRSettings> SettingsController
        {
            get { return (NGSettingsController<NGPluginLayoutFlexRSettings>)GetValue(SettingsControllerProperty); }
            set { SetValue(SettingsControllerProperty, value); }
        }

        /// <summary>
        /// Stays null until UserControl_Loaded creates it. Update, LoadFromSettings and
        /// SaveToSettings all dereference it, so calling any of them before Loaded throws
        /// NullReferenceException.
        /// </summary>
        public CommonProperties CommonProperties;

        /// <summary>
        /// Registered with a null default, and the constructor assigns a new collection per
        /// instance. A collection given as the metadata default would be one object shared by every
        /// Layout, because a default value is stored once per property, not once per control.
        /// </summary>
        public static readonly DependencyProperty ItemsProperty = DependencyProperty.Register("Items", typeof(ObservableCollection<IPropertyItemContainer>), typeof(Layout), new UIPropertyMetadata(null));

        /// <summary>
        /// After Loaded it holds 18 containers: CommonProperties first, then the 17 XAML regions in
        /// the order they are added. handleValueChanged, ApplyFontFamily and the context-menu
        /// builder all iterate it in that order.
        /// </summary>
        public ObservableCollection<IPropertyItemContainer> Items
        {
            get { return (ObservableCollection<IPropertyItemContainer>)GetValue(ItemsProperty); }
            set { SetValue(ItemsProperty, value); }
        }

        /// <summary>
        /// Defaults to true through its metadata; like the other dependency properties here, a
        /// change fires no callback in this control.
        /// </summary>
        public static readonly DependencyProperty ShowLabelsProperty = DependencyProperty.Register("ShowLabels", typeof(bool), typeof(Layout), new UIPropertyMetadata(true));

        [System.ComponentModel.Category("Common Properties")]
        public bool ShowLabels
        {
            get { return (bool)GetValue(ShowLabelsProperty); }
            set { SetValue(ShowLabelsProperty, value); }
        }

        /// <summary>
        /// Background source for borderMain. Update sets its Background from
        /// CommonProperties.PropertyItemBackground, and the bindings made in BindToBackgroundBrush
        /// carry the resulting brush to the border.
        /// </summary>
        public BackgroundBrush BackgroundBrush = new BackgroundBrush();

        /// <summary>
        /// Background source for borderFillTop, fed by Update from
        /// CommonProperties.PropertyItemFillTop.
        /// </summary>
        public BackgroundBrush BackgroundBrushFillTop = new BackgroundBrush();

        /// <summary>
        /// Background source for borderFillBottom. Update feeds it from
        /// contentContainerContent.PropertyItemFill, not from CommonProperties, matching where
        /// LoadFromSettings stores settings.FillBottom.
        /// </summary>
        public BackgroundBrush BackgroundBrushFillBottom = new BackgroundBrush();

        public BackgroundBrush BackgroundBrushPanoramaNavigation = new BackgroundBrush();

        public BackgroundBrush BackgroundBrushPanoramaEyecatcher = new BackgroundBrush();

        public BackgroundBrush BackgroundBrushPanoramaHeader = new BackgroundBrush();

        public BackgroundBrush BackgroundBrushPanoramaContainerMain = new BackgroundBrush();

        public BackgroundBrush BackgroundBrushPanoramaFooter = new BackgroundBrush();

        #endregion


        /// <summary>
        /// Items must exist before any XAML event or Loaded handler touches it, so it is created
        /// right after InitializeComponent. borderOuter starts Hidden and is only set Visible at
        /// the end of LoadFromSettings, after every value has been applied and Update has laid out
        /// the grids.
        /// </summary>
        public Layout()
        {
            InitializeComponent();
            Items = new ObservableCollection<IPropertyItemContainer>();
            borderOuter.Visibility = Visibility.Hidden;
        }

        /// <summary>
        /// Subscribed to ValueChanged on CommonProperties and on contentContainerMain. For each
        /// container whose IsSelected equals Selectable.Types.Selected, every PropertyItem with the
        /// same Id as changedItem takes its state through CloneFrom. Containers in any other state,
        /// including SelectedPrimary, are skipped. If no container is selected nothing is copied,
        /// but Update still runs.
        /// </summary>
        void handleValueChanged(PropertyItem changedItem)
        {
            foreach (IPropertyItemContainer container in Items)
            {
                if (container.IsSelected == Selectable.Types.Selected)
                {
                    foreach (var propertyItem in container.PropertyItems)
                    {
                        // Matching is by Id only, not by object identity. If a container holds
                        // several items with that Id, each one is updated; a container with no
                        // match is left alone.
                        if (propertyItem.Id == changedItem.Id)
                        {
                            // The container keeps its own PropertyItem object, and only its
                            // content is taken from changedItem. Bindings and handlers attached to
                            // that object therefore stay in place.
                            propertyItem.CloneFrom(changedItem);
                        }
                    }
                }
            }

            // Runs after every propagated change so the brushes and column widths follow the new
            // values, even when the change did not touch a layout property.
            Update();
        }

        /// <summary>
        /// Recomputes the preview from the current values: three brush backgrounds, the two columns
        /// of gridContent for the vertical navigation, and the three columns of
        /// gridContentContainerMain for the sidebars. It reads CommonProperties, so it is valid
        /// only after UserControl_Loaded. LoadFromSettings and handleValueChanged both end by
        /// calling it.
        /// </summary>
        private void Update()
        {
            // Only these three brushes are refreshed here. They reach the borders through the
            // bindings made in BindToBackgroundBrush, so setting Background is enough to repaint
            // borderMain, borderFillTop and borderFillBottom.
            BackgroundBrush.Background = CommonProperties.PropertyItemBackground.Value;
            BackgroundBrushFillTop.Background = CommonProperties.PropertyItemFillTop.Value;
            BackgroundBrushFillBottom.Background = contentContainerContent.PropertyItemFill.Value;

            // A collapsed vertical navigation gets a 0-pixel column and the content gets 1*, i.e.
            // all the width. Visibility.Hidden is not Collapsed, so a hidden navigation takes the
            // else branch and still reserves its share.
            if (elementVerticalNavigation.Visibility==Visibility.Collapsed)
            {
                gridContent.ColumnDefinitions[0].Width = new GridLength(0, GridUnitType.Pixel);
                gridContent.ColumnDefinitions[1].Width = new GridLength(1, GridUnitType.Star);
                Grid.SetColumn(elementVerticalNavigation, 0);
                Grid.SetColumn(gridContentContainer, 1);
            }
            else
            {
                // Star weights here are treated as percentages of 100. The width starts at 20;
                // "small" gives 15 and "large" gives 25, and any other string, such as "medium" or
                // an empty value, keeps 20.
                double navWidth = 20;

                if (elementVerticalNavigation.PropertyItemVerticalNavWidth.Value == "small")
                {
                    navWidth = 15;
                }

                if (elementVerticalNavigation.PropertyItemVerticalNavWidth.Value == "large")
                {
                    navWidth = 25;
                }

                // Only the exact string "left" puts the navigation in column 0. Example: "left"
                // with "large" gives 25* and 75*, so in a 1000-pixel grid the navigation gets 250
                // pixels and the content 750.
                if (elementVerticalNavigation.PropertyItemVerticalNavPosition.Value=="left")
                {
                    gridContent.ColumnDefinitions[0].Width = new GridLength(navWidth, GridUnitType.Star);
                    gridContent.ColumnDefinitions[1].Width = new GridLength(100 - navWidth, GridUnitType.Star);
                    Grid.SetColumn(elementVerticalNavigation, 0);
                    Grid.SetColumn(gridContentContainer, 1);
                }
                else
                {
                    // Any position other than "left" swaps both the columns and the weights.
                    // Example: "right" with "small" gives column 0 = 85* for content and column 1
                    // = 15* for navigation, so on 1000 pixels that is 850 and 150.
                    gridContent.ColumnDefinitions[0].Width = new GridLength(100-navWidth, GridUnitType.Star);
                    gridContent.ColumnDefinitions[1].Width = new GridLength(navWidth, GridUnitType.Star);
                    Grid.SetColumn(gridContentContainer, 0);
                    Grid.SetColumn(elementVerticalNavigation, 1);
                }
            }

            // The four visibility combinations are tested by four separate ifs that cannot
            // overlap, so exactly one block runs. With both sidebars collapsed the mode is not
            // consulted and the main column takes everything as 1* between two 0-pixel columns.
            if (elementSidebarLeft.Visibility == Visibility.Collapsed && elementSidebarRight.Visibility == Visibility.Collapsed)
            {
                gridContentContainerMain.ColumnDefinitions[0].Width = new GridLength(0, GridUnitType.Pixel);
                gridContentContainerMain.ColumnDefinitions[1].Width = new GridLength(1, GridUnitType.Star);
                gridContentContainerMain.ColumnDefinitions[2].Width = new GridLength(0, GridUnitType.Pixel);
            }

            // Both sidebars are shown. "equal" gives three 1* columns, i.e. thirds, and the other
            // modes use weights that add up to 100. If the mode matches none of the four strings,
            // no width is assigned and the columns keep whatever the previous Update or the XAML
            // set.
            if (elementSidebarLeft.Visibility != Visibility.Collapsed && elementSidebarRight.Visibility != Visibility.Collapsed)
            {
                if (contentContainerMain.PropertyItemSidebarMode.Value == "equal")
                {
                    gridContentContainerMain.ColumnDefinitions[0].Width = new GridLength(1, GridUnitType.Star);
                    gridContentContainerMain.ColumnDefinitions[1].Width = new GridLength(1, GridUnitType.Star);
                    gridContentContainerMain.ColumnDefinitions[2].Width = new GridLength(1, GridUnitType.Star);
                }

                // Example for "small": 20/60/20 on an 800-pixel grid gives sidebars of 160 pixels
                // each and a main column of 480.
                if (contentContainerMain.PropertyItemSidebarMode.Value == "small")
                {
                    gridContentContainerMain.ColumnDefinitions[0].Width = new GridLength(20, GridUnitType.Star);
                    gridContentContainerMain.ColumnDefinitions[1].Width = new GridLength(60, GridUnitType.Star);
                    gridContentContainerMain.ColumnDefinitions[2].Width = new GridLength(20, GridUnitType.Star);
                }

                // Example for "medium": 25/50/25 on 800 pixels gives 200, 400 and 200.
                if (contentContainerMain.PropertyItemSidebarMode.Value == "medium")
                {
                    gridContentContainerMain.ColumnDefinitions[0].Width = new GridLength(25, GridUnitType.Star);
                    gridContentContainerMain.ColumnDefinitions[1].Width = new GridLength(50, GridUnitType.Star);
                    gridContentContainerMain.ColumnDefinitions[2].Width = new GridLength(25, GridUnitType.Star);
                }

                // Example for "large": 30/40/30 on 800 pixels gives 240, 320 and 240.
                if (contentContainerMain.PropertyItemSidebarMode.Value == "large")
                {
                    gridContentContainerMain.ColumnDefinitions[0].Width = new GridLength(30, GridUnitType.Star);
                    gridContentContainerMain.ColumnDefinitions[1].Width = new GridLength(40, GridUnitType.Star);
                    gridContentContainerMain.ColumnDefinitions[2].Width = new GridLength(30, GridUnitType.Star);
                }
            }

            // Only the left sidebar is shown. The right column is fixed at 0 pixels, and the
            // weights are left:main, e.g. "medium" 25:75 on 800 pixels gives 200 and 600. "equal"
            // here means halves, not thirds.
            if (elementSidebarLeft.Visibility != Visibility.Collapsed && elementSidebarRight.Visibility == Visibility.Collapsed)
            {
                if (contentContainerMain.PropertyItemSidebarMode.Value == "equal")
                {
                    // With the right column at 0 pixels, two 1* columns split the width evenly:
                    // 400 and 400 on an 800-pixel grid.
                    gridContentContainerMain.ColumnDefinitions[0].Width = new GridLength(1, GridUnitType.Star);
                    gridContentContainerMain.ColumnDefinitions[1].Width = new GridLength(1, GridUnitType.Star);
                    gridContentContainerMain.ColumnDefinitions[2].Width = new GridLength(0, GridUnitType.Pixel);
                }

                if (contentContainerMain.PropertyItemSidebarMode.Value == "small")
                {
                    // The left sidebar takes 20 of 100 parts, i.e. a fifth; on 800 pixels that is
                    // 160 against 640 for the main column.
                    gridContentContainerMain.ColumnDefinitions[0].Width = new GridLength(20, GridUnitType.Star);
                    gridContentContainerMain.ColumnDefinitions[1].Width = new GridLength(80, GridUnitType.Star);
                    gridContentContainerMain.ColumnDefinitions[2].Width = new GridLength(0, GridUnitType.Pixel);
                }

                if (contentContainerMain.PropertyItemSidebarMode.Value == "medium")
                {
                    gridContentContainerMain.ColumnDefinitions[0].Width = new GridLength(25, GridUnitType.Star);
                    gridContentContainerMain.ColumnDefinitions[1].Width = new GridLength(75, GridUnitType.Star);
                    gridContentContainerMain.ColumnDefinitions[2].Width = new GridLength(0, GridUnitType.Pixel);
                }

                if (contentContainerMain.PropertyItemSidebarMode.Value == "large")
                {
                    // The left sidebar takes 30 of 100 parts; on 800 pixels that is 240 against
                    // 560.
                    gridContentContainerMain.ColumnDefinitions[0].Width = new GridLength(30, GridUnitType.Star);
                    gridContentContainerMain.ColumnDefinitions[1].Width = new GridLength(70, GridUnitType.Star);
                    gridContentContainerMain.ColumnDefinitions[2].Width = new GridLength(0, GridUnitType.Pixel);
                }
            }

            // Mirror of the left-only case. Column 0 is set to 0 pixels, and main:right use the
            // same weights, e.g. "large" 70:30 on 800 pixels gives 560 and 240.
            if (elementSidebarLeft.Visibility == Visibility.Collapsed && elementSidebarRight.Visibility != Visibility.Collapsed)
            {
                if (contentContainerMain.PropertyItemSidebarMode.Value == "equal")
                {
                    // Two 1* columns after a 0-pixel left column split the width evenly between
                    // main and right.
                    gridContentContainerMain.ColumnDefinitions[0].Width = new GridLength(0, GridUnitType.Pixel);
                    gridContentContainerMain.ColumnDefinitions[1].Width = new GridLength(1, GridUnitType.Star);
                    gridContentContainerMain.ColumnDefinitions[2].Width = new GridLength(1, GridUnitType.Star);
                }

                if (contentContainerMain.PropertyItemSidebarMode.Value == "small")
                {
                    // The right sidebar takes 20 of 100 parts; on 800 pixels that is 160 against
                    // 640 for the main column.
                    gridContentContainerMain.ColumnDefinitions[0].Width = new GridLength(0, GridUnitType.Pixel);
                    gridContentContainerMain.ColumnDefinitions[1].Width = new GridLength(80, GridUnitType.Star);
                    gridContentContainerMain.ColumnDefinitions[2].Width = new GridLength(20, GridUnitType.Star);
                }

                if (contentContainerMain.PropertyItemSidebarMode.Value == "medium")
                {
                    // The right sidebar takes 25 of 100 parts; on 800 pixels that is 200 against
                    // 600.
                    gridContentContainerMain.ColumnDefinitions[0].Width = new GridLength(0, GridUnitType.Pixel);
                    gridContentContainerMain.ColumnDefinitions[1].Width = new GridLength(75, GridUnitType.Star);
                    gridContentContainerMain.ColumnDefinitions[2].Width = new GridLength(25, GridUnitType.Star);
                }

                if (contentContainerMain.PropertyItemSidebarMode.Value == "large")
                {
                    gridContentContainerMain.ColumnDefinitions[0].Width = new GridLength(0, GridUnitType.Pixel);
                    gridContentContainerMain.ColumnDefinitions[1].Width = new GridLength(70, GridUnitType.Star);
                    gridContentContainerMain.ColumnDefinitions[2].Width = new GridLength(30, GridUnitType.Star);
                }
            }
        }

        /// <summary>
        /// Makes two one-way links. This control's Session flows into the brush's SessionProperty,
        /// and the brush's Brush property flows into Border.BackgroundProperty of the given
        /// element. The parameter is typed DependencyObject, but the target property is the Border
        /// one, so callers pass Border elements.
        /// </summary>
        private void BindToBackgroundBrush(DependencyObject control, BackgroundBrush backgroundBrush)
        {
            Binding binding;
            // A Binding by path with this control as Source keeps the brush's Session in step with
            // later changes to Session. A one-time assignment would only copy the value present at
            // Loaded.
            binding = new Binding("Session");
            binding.Source = this;
            BindingOperations.SetBinding(backgroundBrush, BackgroundBrush.SessionProperty, binding);
            // The second binding reads from the BackgroundBrush object itself. Update never
            // touches the border directly; changing the brush's Background is the only input it
            // gives.
            binding = new Binding("Brush");
            binding.Source = backgroundBrush;
            BindingOperations.SetBinding(control, Border.BackgroundProperty, binding);
        }

        /// <summary>
        /// Runs once the XAML tree exists, because it needs the named elements. The steps are
        /// ordered: CommonProperties is created from the current Session and added first, which
        /// makes it the first Items entry and the first menu entry. Only CommonProperties and
        /// contentContainerMain get a ValueChanged handler here, so edits reach handleValueChanged
        /// only through those two.
        /// </summary>
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            // Receives the Session value present right now, possibly null. The binding set up a
            // few lines below then keeps CommonProperties.SessionProperty updated afterwards.
            CommonProperties = new CommonProperties(Session);
            Items.Add(CommonProperties);
            CommonProperties.ValueChanged += handleValueChanged;

            contentContainerMain.ValueChanged += handleValueChanged;

            Binding binding;
            binding = new Binding("Session");
            binding.Source = this;
            BindingOperations.SetBinding(CommonProperties, CommonProperties.SessionProperty, binding);

            // The three bound borders correspond to the three brushes that Update refreshes. The
            // Panorama brush fields are not passed here.
            BindToBackgroundBrush(borderMain, BackgroundBrush);
            BindToBackgroundBrush(borderFillTop, BackgroundBrushFillTop);
            BindToBackgroundBrush(borderFillBottom, BackgroundBrushFillBottom);

            // The order of these calls sets the order of the context menu and of iteration in
            // handleValueChanged and ApplyFontFamily. Adding a region means adding it here and
            // mapping its fields in LoadFromSettings and SaveToSettings.
            Items.Add(elementAlert);
            Items.Add(elementContact);
            Items.Add(elementCommonTop);
            Items.Add(elementLogo);
            Items.Add(elementNavigation);
            Items.Add(elementSecNavigation);
            Items.Add(elementEyecatcher);
            Items.Add(elementSearch);
            Items.Add(contentContainerContent);
            Items.Add(elementVerticalNavigation);
            Items.Add(elementHeader);
            Items.Add(contentContainerMain);
            Items.Add(elementSidebarLeft);
            Items.Add(elementContent);
            Items.Add(elementSidebarRight);
            Items.Add(elementFooter);
            Items.Add(elementCommon);

            // Builds one MenuItem per container, once per Loaded. The caption goes into a
            // TextBlock header, and the container goes into Tag so that menuItem_Click and
            // Grid_ContextMenuOpening can get it back without a lookup table.
            foreach (IPropertyItemContainer item in Items)
            {
                var menuItem = new MenuItem();
                var textBlock = new TextBlock();
                textBlock.Text = item.Caption;
                menuItem.Header = textBlock;
                menuItem.Tag = item;
                menuItem.Click += menuItem_Click;
                contextMenu.Items.Add(menuItem);
            }
        }

        /// <summary>
        /// Visits every PropertyItem of every container and passes the family name to those that
        /// implement IApplyFontFamily; all other items are skipped. It does not call Update, so
        /// brushes and column widths are left as they are. Before Loaded only an empty Items exists
        /// and the loop does nothing.
        /// </summary>
        internal void ApplyFontFamily(string fontFamily)
        {
            foreach (var container in Items)
            {
                // The foreach variable is typed PropertyItem, so each element is cast explicitly;
                // an element of another type would throw InvalidCastException before the interface
                // test.
                foreach (PropertyItem propertyItem in container.PropertyItems)
                {
                    var propertyItemWithFontFamily = propertyItem as IApplyFontFamily;
                    if (propertyItemWithFontFamily != null)
                    {
                        propertyItemWithFontFamily.ApplyFontFamily(fontFamily);
                    }
                }
            }
        }

        /// <summary>
        /// sender is the clicked MenuItem, and its Tag holds the container set in
        /// UserControl_Loaded. The handler changes no selection state itself; it only raises
        /// SelectedItemChanged from this control, so handlers on this control or its ancestors
        /// decide what selection means.
        /// </summary>
        private void menuItem_Click(object sender, RoutedEventArgs e)
        {
            RaiseEvent(new SelectedItemChangedEventArgs(SelectedItemChangedEvent, (IPropertyItemContainer)((MenuItem)sender).Tag));
        }

        /// <summary>
        /// Menu items are created once, so their check marks and colors are refreshed each time the
        /// menu opens. Only SelectedPrimary produces a check, and a container that is merely
        /// Selected appears unchecked. Invisible containers are drawn gray and visible ones black.
        /// Entries without a container in Tag are left unchanged.
        /// </summary>
        private void Grid_ContextMenuOpening(object sender, ContextMenuEventArgs e)
        {
            foreach (MenuItem menuItem in contextMenu.Items)
            {
                var item = menuItem.Tag as IPropertyItemContainer;

                if (item != null)
                {
                    menuItem.IsChecked = (item.IsSelected == Selectable.Types.SelectedPrimary);
                    menuItem.Foreground = (item.Visible ? Brushes.Black : Brushes.Gray);
                }
            }
        }

        /// <summary>
        /// Writes every stored setting into the matching property item. Strings become
        /// NGBackground, NGMargin, NGFont or NGFontStyle values, and web color strings become Color
        /// through NGColor. It needs CommonProperties from UserControl_Loaded. SaveToSettings is
        /// its field-by-field inverse, so a new setting needs a line in both methods to survive a
        /// load and save.
        /// </summary>
        public void LoadFromSettings(NGPluginLayoutFlexRSettings settings)
        {
            // Each NGBackground is rebuilt from its string form; SaveToSettings stores these
            // values with ToString, which is the form this constructor reads back.
            CommonProperties.PropertyItemBackground.Value = new NGBackground(settings.Background);
            CommonProperties.PropertyItemFillTop.Value = new NGBackground(settings.FillTop);
            CommonProperties.PropertyItemWidth.Value = settings.Width;
            CommonProperties.PropertyItemMobileWidth.Value = settings.MobileWidth;
            CommonProperties.PropertyItemCaptionPosition.Value = settings.CaptionPosition;
            CommonProperties.PropertyItemBreadCrumbs.Value = settings.Breadcrumbs;
            CommonProperties.PropertyItemBreadCrumbsAlignment.Value = settings.BreadcrumbsAlignment;
            CommonProperties.PropertyItemToTopStyle.Value = settings.ToTopStyle;
            // The second argument to ConvertWebColorToRGB is chosen per field. It is RGB
            // 195,195,195 here, Transparent for the theme color, White and Black for the two
            // eyecatcher bullet colors, and 90,90,90 and 255,255,255 for the search button.
            CommonProperties.PropertyItemToTopColor.Value = NGColor.ConvertWebColorToRGB(settings.ToTopColor, Color.FromRgb(195, 195, 195));
            CommonProperties.PropertyItemThemeColor.Value = NGColor.ConvertWebColorToRGB(settings.ThemeColor, Colors.Transparent);
            elementAlert.PropertyItemBackground.Value = new NGBackground(settings.AlertBackground);
            elementAlert.PropertyItemFill.Value = new NGBackground(settings.AlertFill);
            elementAlert.PropertyItemVisible.Value = settings.AlertVisible;
            elementAlert.PropertyItemHideMobileDefaultTrue.Value = settings.AlertHideMobile;
            elementAlert.PropertyItemMargin.Value = new NGMargin(settings.AlertMargin);
            elementAlert.PropertyItemPadding.Value = new NGMargin(settings.AlertPadding);
            elementAlert.PropertyItemPanorama.Value = settings.AlertPanorama;
            elementAlert.PropertyItemAlertText.Value = new NGFont(settings.AlertText);
            elementAlert.PropertyItemAlertHTML.Value = settings.AlertHtml;
            elementAlert.PropertyItemAlertLink.Value = settings.AlertLink;
            elementAlert.PropertyItemAlertLinkText.Value = settings.AlertLinkText;
            elementAlert.PropertyItemAlertLinkPadding.Value = new NGMargin(settings.AlertLinkPadding);
            contentContainerMain.PropertyItemPanorama.Value = settings.MainPanorama;
            contentContainerMain.PropertyItemFill.Value = new NGBackground(settings.MainFill);
            contentContainerMain.PropertyItemBackground.Value = new NGBackground(settings.MainBackground);
            // This string drives the sidebar branch in Update. Only "equal", "small", "medium" and
            // "large" change the column widths, and any other value leaves them as they were.
            contentContainerMain.PropertyItemSidebarMode.Value = settings.MainSidebarMode;
            contentContainerMain.PropertyItemMargin.Value = new NGMargin(settings.MainMargin);
            elementContent.PropertyItemBackground.Value = new NGBackground(settings.ContentBackground);
            elementContent.PropertyItemPadding.Value = new NGMargin(settings.ContentPadding);
            elementSidebarRight.PropertyItemBackground.Value = new NGBackground(settings.RightBackground);
            elementSidebarRight.PropertyItemPadding.Value = new NGMargin(settings.RightPadding);
            elementSidebarRight.PropertyItemVisible.Value = settings.RightVisible;
            elementSidebarRight.PropertyItemSticky.Value = settings.RightSticky;
            elementSidebarLeft.PropertyItemBackground.Value = new NGBackground(settings.LeftBackground);
            elementSidebarLeft.PropertyItemPadding.Value = new NGMargin(settings.LeftPadding);
            elementSidebarLeft.PropertyItemVisible.Value = settings.LeftVisible;
            elementSidebarLeft.PropertyItemSticky.Value = settings.LeftSticky;
            elementEyecatcher.PropertyItemBackground.Value = new NGBackground(settings.EyecatcherBackground);
            elementEyecatcher.PropertyItemPadding.Value = new NGMargin(settings.EyecatcherPadding);
            elementEyecatcher.PropertyItemMargin.Value = new NGMargin(settings.EyecatcherMargin);
            elementEyecatcher.PropertyItemPicture.Value = settings.EyecatcherPicture;
            elementEyecatcher.PropertyItemVisible.Value = settings.EyecatcherVisible;
            elementEyecatcher.PropertyItemPanorama.Value = settings.EyecatcherPanorama;
            elementEyecatcher.PropertyItemFill.Value = new NGBackground(settings.EyecatcherFill);
            elementEyecatcher.PropertyItemAutoProgress.Value = settings.EyecatcherAutoprogress;
            elementEyecatcher.PropertyItemInheritance.Value = settings.EyecatcherInheritance;
            // The three height-related settings are merged into one NGResponsiveImageSize. The
            // crop ratio strings go through NG.StringToEnum with default(CropRatios) as the second
            // argument, and SaveToSettings turns them back into strings with NG.EnumToString.
            // CropRatioDektop is the property name as declared.
            elementEyecatcher.PropertyItemHeight.Value = new NGResponsiveImageSize
            {
                CropRatioDektop = NG.StringToEnum(settings.EyecatcherCropRatioDesktop, default(NGPicture.CropSetting.CropRatios)),
                CropRatioMobile = NG.StringToEnum(settings.EyecatcherCropRatioMobile, default(NGPicture.CropSetting.CropRatios)),
                Height = settings.EyecatcherHeight,
            };
            elementEyecatcher.PropertyItemMuteVideo.Value = settings.EyecatcherMuteVideo;
            elementEyecatcher.PropertyItemBulletStyle.Value = settings.EyecatcherBulletStyle;
            // Bullet colors use White and Black as their second arguments to the color conversion.
            elementEyecatcher.PropertyItemBulletColorA.Value = NGColor.ConvertWebColorToRGB(settings.EyecatcherBulletColorA, Colors.White);
            elementEyecatcher.PropertyItemBulletColorB.Value = NGColor.ConvertWebColorToRGB(settings.EyecatcherBulletColorB, Colors.Black);
            contentContainerContent.PropertyItemPanorama.Value = settings.ContentContainerPanorama;
            contentContainerContent.PropertyItemBackground.Value = new NGBackground(settings.ContentContainerBackground);
            contentContainerContent.PropertyItemMargin.Value = new NGMargin(settings.ContentContainerMargin);
            // settings.FillBottom is stored on contentContainerContent, not on CommonProperties.
            // Update reads it from there for BackgroundBrushFillBottom, and SaveToSettings writes
            // it back from the same item.
            contentContainerContent.PropertyItemFill.Value = new NGBackground(settings.FillBottom);
            elementSecNavigation.PropertyItemFill.Value = new NGBackground(settings.SecNavFill);
            elementSecNavigation.PropertyItemBackground.Value = new NGBackground(settings.SecNavBackground);
            elementSecNavigation.PropertyItemVisible.Value = settings.SecNavVisible;
            elementSecNavigation.PropertyItemPadding.Value = new NGMargin(settings.SecNavPadding);
            elementSecNavigation.PropertyItemMargin.Value = new NGMargin(settings.SecNavMargin);
            elementSecNavigation.PropertyItemSecNavItemPadding.Value = new NGMargin(settings.SecNavItemPadding);
            // The setting is an int while the property item holds a string, so ToString is applied
            // here and SaveToSettings calls int.Parse on the way back. A non-numeric value makes
            // Save throw FormatException, and Save's catch turns that into its error dialog.
            elementSecNavigation.PropertyItemSecNavLevel.Value = settings.SecNavLevel.ToString();
            elementSecNavigation.PropertyItemHideMobileDefaultTrue.Value = settings.SecNavHideMobile;
            elementSecNavigation.PropertyItemPanorama.Value = settings.SecNavPanorama;
            elementSecNavigation.PropertyItemSecNavFont.Value = new NGFont(settings.SecNavFont);
            elementSecNavigation.PropertyItemSecNavCenter.Value = settings.SecNavCenter;
            elementSecNavigation.PropertyItemSecNavHover.Value = settings.SecNavHover;
            elementSecNavigation.PropertyItemSecNavMarkActive.Value = settings.SecNavMarkActive;
            // Visibility, position and width of the vertical navigation are the inputs to the
            // first half of Update; position must be "left" to place it first, and width "small"
            // or "large" to differ from 20.
            elementVerticalNavigation.PropertyItemVisible.Value = settings.VerticalNavVisible;
            elementVerticalNavigation.PropertyItemBackground.Value = new NGBackground(settings.VerticalNavBackground);
            elementVerticalNavigation.PropertyItemVerticalNavPosition.Value = settings.VerticalNavPosition;
            elementVerticalNavigation.PropertyItemVerticalNavWidth.Value = settings.VerticalNavWidth;
            elementVerticalNavigation.PropertyItemPadding.Value = new NGMargin(settings.VerticalNavPadding);
            elementVerticalNavigation.PropertyItemHideMobileDefaultFalse.Value = settings.VerticalNavHideMobile;
            // The many vertical-navigation settings travel as one NGVerticalNavigation object,
            // assigned to the item at once. SaveToSettings reads each member back out separately
            // rather than converting the object to a string.
            elementVerticalNavigation.PropertyItemVerticalNav.Value = new NGVerticalNavigation
            {
                BackgroundPri = settings.VerticalNavBackgroundPri,
                BackgroundSec = settings.VerticalNavBackgroundSec,
                BackgroundTer = settings.VerticalNavBackgroundTer,
                BackgroundQua = settings.VerticalNavBackgroundQua,
                FontPri = settings.VerticalNavFontPri,
                FontSec = settings.VerticalNavFontSec,
                FontTer = settings.VerticalNavFontTer,
                FontQua = settings.VerticalNavFontQua,
                IncludeHome = settings.VerticalNavIncludeHome,
                PaddingPri = settings.VerticalNavPaddingPri,
                PaddingSec = settings.VerticalNavPaddingSec,
                PaddingTer = settings.VerticalNavPaddingTer,
                PaddingQua = settings.VerticalNavPaddingQua,
                StyleExpander = settings.VerticalNavStyleExpander,
                StyleCart = settings.VerticalNavStyleCart,
                Hover = settings.VerticalNavHover,
                Divider = settings.VerticalNavDivider,
                Level = settings.VerticalNavLevel,
                BackgroundSearch = settings.VerticalNavBackgroundSearch,
                StyleSearch = settings.VerticalNavStyleSearch,
                FontSearch = settings.VerticalNavFontSearch,
                ShowSearch = settings.VerticalNavShowSearch,
                SearchSuggestKeywords = settings.VerticalNavSearchSuggestKeywords,
                StyleMenu = settings.VerticalNavStyleMenu,
                MarkActive = settings.VerticalNavMarkActive,
                Logo = settings.VerticalNavLogo,
                ColorBubble = settings.VerticalNavColorBubble,
                BackgroundBubble = settings.VerticalNavBackgroundBubble,
            };
            // Sticky sits outside the NGVerticalNavigation object and has its own property item.
            elementVerticalNavigation.PropertyItemSticky.Value = settings.VerticalNavSticky;

            elementCommonTop.PropertyItemBackground.Value = new NGBackground(settings.CommonTopBackground);
            elementCommonTop.PropertyItemPadding.Value = new NGMargin(settings.CommonTopPadding);
            elementCommonTop.PropertyItemMargin.Value = new NGMargin(settings.CommonTopMargin);
            elementCommonTop.PropertyItemVisible.Value = settings.CommonTopVisible;
            elementCommonTop.PropertyItemPanorama.Value = settings.CommonTopPanorama;
            elementCommonTop.PropertyItemFill.Value = new NGBackground(settings.CommonTopFill);
            // Pages text uses NGFont while its hover style uses NGFontStyle; the two are separate
            // types with separate string forms.
            elementCommonTop.PropertyItemCommonTopPages.Value = new NGFont(settings.CommonTopPages);
            elementCommonTop.PropertyItemCommonTopPagesHover.Value = new NGFontStyle(settings.CommonTopPagesHover);
            elementCommonTop.PropertyItemCommonTopAlignment.Value = settings.CommonTopAlignment;
            elementCommonTop.PropertyItemHideMobileDefaultTrue.Value = settings.CommonTopHideMobile;

            elementContact.PropertyItemBackground.Value = new NGBackground(settings.ContactBackground);
            elementContact.PropertyItemPadding.Value = new NGMargin(settings.ContactPadding);
            elementContact.PropertyItemMargin.Value = new NGMargin(settings.ContactMargin);
            elementContact.PropertyItemVisible.Value = settings.ContactVisible;
            elementContact.PropertyItemPanorama.Value = settings.ContactPanorama;
            elementContact.PropertyItemFill.Value = new NGBackground(settings.ContactFill);
            elementContact.PropertyItemContactText.Value = new NGFont(settings.ContactText);
            elementContact.PropertyItemContactTextHover.Value = new NGFontStyle(settings.ContactTextHover);
            elementContact.PropertyItemContactAlignment.Value = settings.ContactAlignment;
            elementContact.PropertyItemHideMobileDefaultTrue.Value = settings.ContactHideMobile;
            // Contact details and social links are combined into one NGContact value.
            // SaveToSettings copies them back member by member, so a member added here needs its
            // own line there.
            elementContact.PropertyItemContactContact.Value = new NGContact
            {
                Phone = settings.ContactPhone,
                PhoneIso = settings.ContactPhoneIso,
                Address = settings.ContactAddress,
                Mail = settings.ContactMail,
                Facebook = settings.ContactFacebook,
                GooglePlus = settings.ContactGooglePlus,
                Instagram = settings.ContactInstagram,
                LinkedIn = settings.ContactLinkedIn,
                Xing = settings.ContactXing,
                YouTube = settings.ContactYouTube,
                Pinterest = settings.ContactPinterest,
                Discord = settings.ContactDiscord,
                WhatsApp = settings.ContactWhatsApp,
                Reddit = settings.ContactReddit,
                SoundCloud = settings.ContactSoundCloud,
                TikTok = settings.ContactTikTok,
                Twitter = settings.ContactTwitter,
                Navigation = settings.ContactNavigation,
            };
            // International sites is kept outside NGContact as its own property item.
            elementContact.PropertyItemContactInternationalSites.Value = settings.ContactInternationalSites;

            elementLogo.PropertyItemBackground.Value = new NGBackground(settings.LogoBackground);
            elementLogo.PropertyItemPadding.Value = new NGMargin(settings.LogoPadding);
            elementLogo.PropertyItemMargin.Value = new NGMargin(settings.LogoMargin);
            elementLogo.PropertyItemVisible.Value = settings.LogoVisible;
            elementLogo.PropertyItemPanorama.Value = settings.LogoPanorama;
            elementLogo.PropertyItemFill.Value = new NGBackground(settings.LogoFill);
            elementLogo.PropertyItemLogo.Value = settings.LogoLogo;
            elementLogo.PropertyItemLogoWidth.Value = settings.LogoWidth;
            elementLogo.PropertyItemLogoAlignment.Value = settings.LogoAlignment;

            elementFooter.PropertyItemBackground.Value = new NGBackground(settings.FooterBackground);
            elementFooter.PropertyItemPadding.Value = new NGMargin(settings.FooterPadding);
            elementFooter.PropertyItemMargin.Value = new NGMargin(settings.FooterMargin);
            elementFooter.PropertyItemVisible.Value = settings.FooterVisible;
            elementFooter.PropertyItemPanorama.Value = settings.FooterPanorama;
            elementFooter.PropertyItemFill.Value = new NGBackground(settings.FooterFill);

            elementHeader.PropertyItemBackground.Value = new NGBackground(settings.HeaderBackground);
            elementHeader.PropertyItemPadding.Value = new NGMargin(settings.HeaderPadding);
            elementHeader.PropertyItemMargin.Value = new NGMargin(settings.HeaderMargin);
            elementHeader.PropertyItemVisible.Value = settings.HeaderVisible;
            elementHeader.PropertyItemPanorama.Value = settings.HeaderPanorama;
            elementHeader.PropertyItemFill.Value = new NGBackground(settings.HeaderFill);

            elementNavigation.PropertyItemBackground.Value = new NGBackground(settings.NavBackground);
            elementNavigation.PropertyItemPadding.Value = new NGMargin(settings.NavPadding);
            elementNavigation.PropertyItemMargin.Value = new NGMargin(settings.NavMargin);
            elementNavigation.PropertyItemVisible.Value = settings.NavVisible;
            elementNavigation.PropertyItemPanorama.Value = settings.NavPanorama;
            elementNavigation.PropertyItemFill.Value = new NGBackground(settings.NavFill);
            // The main navigation settings are grouped into one NGDropDownMenu value.
            // SaveToSettings reads every member back individually, so the member lists of the two
            // methods have to match.
            elementNavigation.PropertyItemDropDownMenu.Value = new NGDropDownMenu
            {
                BackgroundPri = settings.NavBackgroundPri,
                BackgroundPriOpen = settings.NavBackgroundPriOpen,
                BackgroundSec = settings.NavBackgroundSec,
                FillSec = settings.NavFillSec,
                ColorPriOpen = settings.NavColorPriOpen,
                FontPri = settings.NavFontPri,
                FontSec = settings.NavFontSec,
                PaddingPri = settings.NavPaddingPri,
                PaddingSec = settings.NavPaddingSec,
                Divider = settings.NavDivider,
                Hover = settings.NavHover,
                Animate = settings.NavAnimate,
                Logo = settings.NavLogo,
                StyleMore = settings.NavStyleMore,
                StyleHome = settings.NavStyleHome,
                StyleMenu = settings.NavStyleMenu,
                StyleCart = settings.NavStyleCart,
                StyleAccount = settings.NavStyleAccount,
                PaddingSearch = settings.NavPaddingSearch,
                BackgroundSearch = settings.NavBackgroundSearch,
                StyleSearch = settings.NavStyleSearch,
                FontSearch = settings.NavFontSearch,
                ShowSearch = settings.NavShowSearch,
                SearchSuggestKeywords = settings.NavSearchSuggestKeywords,
                IncludeHome = settings.NavIncludeHome,
                MarkActive = settings.NavMarkActive,
                Shadow = settings.NavShadow,
                Fixed = settings.NavFixed,
                AutoHide = settings.NavAutohide,
                ToTopColor = settings.NavToTopColor,
                ToTopStyle = settings.NavToTopStyle,
                ColorBubble = settings.NavColorBubble,
                BackgroundBubble = settings.NavBackgroundBubble,
                PaddingTer = settings.NavPaddingTer,
                FontTer = settings.NavFontTer,
                Super = settings.NavSuper,
                Simple = settings.NavSimple,
                OnePage = settings.NavOnePage,
                Center = settings.NavCenter,
                HamburgerDesktop = settings.NavHamburgerDesktop,
                HamburgerPosition = settings.NavHamburgerPosition,
                HamburgerWidth = settings.NavHamburgerWidth,
                HideSimple = settings.NavHideSimple,
                HoverColor = settings.NavHoverColor,
                Columns = settings.NavColumns,
                PicturesPri = settings.NavPicturesPri,
                PicturesSec = settings.NavPicturesSec,
                PicturesTer = settings.NavPicturesTer,
                SummaryPri = settings.NavSummaryPri,
                SummarySec = settings.NavSummarySec,
                SummaryTer = settings.NavSummaryTer,
            };

            elementSearch.PropertyItemBackground.Value = new NGBackground(settings.SearchBackground);
            elementSearch.PropertyItemPadding.Value = new NGMargin(settings.SearchPadding);
            elementSearch.PropertyItemVisible.Value = settings.SearchVisible;
            elementSearch.PropertyItemPanorama.Value = settings.SearchPanorama;
            elementSearch.PropertyItemFill.Value = new NGBackground(settings.SearchFill);
            elementSearch.PropertyItemMargin.Value = new NGMargin(settings.SearchMargin);

            // The search element has two layers of styling. The element's own background, padding
            // and margin are set above, and the inner search box has separate background, padding,
            // style, font and suggest values stored under the SearchBox keys.
            elementSearch.PropertyItemSearchBackground.Value = new NGBackground(settings.SearchBoxBackground);
            elementSearch.PropertyItemSearchPadding.Value = new NGMargin(settings.SearchBoxPadding);
            elementSearch.PropertyItemSearchStyle.Value = settings.SearchBoxStyle;
            elementSearch.PropertyItemSearchSuggestKeywords.Value = settings.SearchBoxSuggest;
            elementSearch.PropertyItemSearchFont.Value = new NGFont(settings.SearchBoxFont);
            // The search button colors pass RGB 90,90,90 and 255,255,255 as their second arguments
            // to the color conversion.
            elementSearch.PropertyItemSearchButtonBackground.Value = NGColor.ConvertWebColorToRGB(settings.SearchButtonBackground, Color.FromRgb(90, 90, 90));
            elementSearch.PropertyItemSearchButtonForeground.Value = NGColor.ConvertWebColorToRGB(settings.SearchButtonForeground, Color.FromRgb(255, 255, 255));

            elementCommon.PropertyItemBackground.Value = new NGBackground(settings.CommonBackground);
            elementCommon.PropertyItemPadding.Value = new NGMargin(settings.CommonPadding);
            elementCommon.PropertyItemMargin.Value = new NGMargin(settings.CommonMargin);
            elementCommon.PropertyItemVisible.Value = settings.CommonVisible;
            elementCommon.PropertyItemPanorama.Value = settings.CommonPanorama;
            elementCommon.PropertyItemFill.Value = new NGBackground(settings.CommonFill);

            // CommonShowFolders is stored on the property item named ShowFoldersAndPages;
            // SaveToSettings maps the same pair back.
            elementCommon.PropertyItemCommonShowFoldersAndPages.Value = settings.CommonShowFolders;
            elementCommon.PropertyItemCommonShowPages.Value = settings.CommonShowPages;
            elementCommon.PropertyItemCommonShowContact.Value = settings.CommonShowContact;
            elementCommon.PropertyItemCommonFolders.Value = new NGFont(settings.CommonFolders);
            elementCommon.PropertyItemCommonPages.Value = new NGFont(settings.CommonPages);
            elementCommon.PropertyItemCommonPagesHover.Value = new NGFontStyle(settings.CommonPagesHover);
            elementCommon.PropertyItemCommonText.Value = new NGFont(settings.CommonText);
            elementCommon.PropertyItemCommonLink.Value = new NGFontStyle(settings.CommonLink);
            elementCommon.PropertyItemCommonLinkHover.Value = new NGFontStyle(settings.CommonHover);
            elementCommon.PropertyItemCommonHtml.Value = settings.CommonHtml;
            elementCommon.PropertyItemCommonCustomFooter.Value = settings.CommonCustomFooter;
            elementCommon.PropertyItemCommonPagesAlignment.Value = settings.CommonPagesAlignment;
            elementCommon.PropertyItemCommonContactAlignment.Value = settings.CommonContactAlignment;

            // Update runs only after every value is in place, so the column widths reflect the
            // loaded sidebar mode and navigation settings. The control is then made visible, which
            // ends the hidden state set in the constructor.
            Update();
            borderOuter.Visibility = Visibility.Visible;
        }

        /// <summary>
        /// Reads every property item back into the given settings object. Composite values go
        /// through ToString and colors through NGColor.ConvertRGBToWebColor, and grouped objects
        /// are split into their individual settings. Fields this method never assigns keep whatever
        /// the passed object held; Save passes a fresh instance. Like LoadFromSettings, it needs
        /// CommonProperties to exist.
        /// </summary>
        internal void SaveToSettings(NGPluginLayoutFlexRSettings settings)
        {
            settings.Background = CommonProperties.PropertyItemBackground.Value.ToString();
            settings.FillTop = CommonProperties.PropertyItemFillTop.Value.ToString();
            settings.Width = CommonProperties.PropertyItemWidth.Value;
            settings.MobileWidth = CommonProperties.PropertyItemMobileWidth.Value;
            settings.CaptionPosition = CommonProperties.PropertyItemCaptionPosition.Value;
            settings.Breadcrumbs = CommonProperties.PropertyItemBreadCrumbs.Value;
            settings.BreadcrumbsAlignment = CommonProperties.PropertyItemBreadCrumbsAlignment.Value;
            settings.ToTopStyle = CommonProperties.PropertyItemToTopStyle.Value;
            // Colors are written as web color strings, the form ConvertWebColorToRGB reads in
            // LoadFromSettings.
            settings.ToTopColor = NGColor.ConvertRGBToWebColor(CommonProperties.PropertyItemToTopColor.Value);
            settings.ThemeColor = NGColor.ConvertRGBToWebColor(CommonProperties.PropertyItemThemeColor.Value);
            settings.AlertBackground = elementAlert.PropertyItemBackground.Value.ToString();
            settings.AlertFill = elementAlert.PropertyItemFill.Value.ToString();
            settings.AlertVisible = elementAlert.PropertyItemVisible.Value;
            settings.AlertHideMobile = elementAlert.PropertyItemHideMobileDefaultTrue.Value;
            settings.AlertMargin = elementAlert.PropertyItemMargin.Value.ToString();
            settings.AlertPadding = elementAlert.PropertyItemPadding.Value.ToString();
            settings.AlertPanorama = elementAlert.PropertyItemPanorama.Value;
            settings.AlertHtml = elementAlert.PropertyItemAlertHTML.Value;
            settings.AlertText = elementAlert.PropertyItemAlertText.Value.ToString();
            settings.AlertLink = elementAlert.PropertyItemAlertLink.Value;
            settings.AlertLinkText = elementAlert.PropertyItemAlertLinkText.Value;
            settings.AlertLinkPadding = elementAlert.PropertyItemAlertLinkPadding.Value.ToString();
            settings.MainPanorama = contentContainerMain.PropertyItemPanorama.Value;
            settings.MainFill = contentContainerMain.PropertyItemFill.Value.ToString();
            settings.MainBackground = contentContainerMain.PropertyItemBackground.Value.ToString();
            settings.MainSidebarMode = contentContainerMain.PropertyItemSidebarMode.Value;
            settings.MainMargin = contentContainerMain.PropertyItemMargin.Value.ToString();
            settings.ContentBackground = elementContent.PropertyItemBackground.Value.ToString();
            settings.ContentPadding = elementContent.PropertyItemPadding.Value.ToString();
            settings.RightBackground = elementSidebarRight.PropertyItemBackground.Value.ToString();
            settings.RightPadding = elementSidebarRight.PropertyItemPadding.Value.ToString();
            settings.RightVisible = elementSidebarRight.PropertyItemVisible.Value;
            settings.RightSticky = elementSidebarRight.PropertyItemSticky.Value;
            settings.LeftBackground = elementSidebarLeft.PropertyItemBackground.Value.ToString();
            settings.LeftPadding = elementSidebarLeft.PropertyItemPadding.Value.ToString();
            settings.LeftVisible = elementSidebarLeft.PropertyItemVisible.Value;
            settings.LeftSticky = elementSidebarLeft.PropertyItemSticky.Value;
            settings.EyecatcherBackground = elementEyecatcher.PropertyItemBackground.Value.ToString();
            settings.EyecatcherPadding = elementEyecatcher.PropertyItemPadding.Value.ToString();
            settings.EyecatcherMargin = elementEyecatcher.PropertyItemMargin.Value.ToString();
            settings.EyecatcherVisible = elementEyecatcher.PropertyItemVisible.Value;
            settings.EyecatcherPanorama = elementEyecatcher.PropertyItemPanorama.Value;
            settings.EyecatcherFill = elementEyecatcher.PropertyItemFill.Value.ToString();
            settings.EyecatcherPicture = elementEyecatcher.PropertyItemPicture.Value;
            settings.EyecatcherAutoprogress = elementEyecatcher.PropertyItemAutoProgress.Value;
            settings.EyecatcherInheritance = elementEyecatcher.PropertyItemInheritance.Value;
            // The NGResponsiveImageSize value is split back into three settings: height as is, and
            // both crop ratios turned into strings by NG.EnumToString.
            settings.EyecatcherHeight = elementEyecatcher.PropertyItemHeight.Value.Height;
            settings.EyecatcherCropRatioDesktop = NG.EnumToString(elementEyecatcher.PropertyItemHeight.Value.CropRatioDektop);
            settings.EyecatcherCropRatioMobile = NG.EnumToString(elementEyecatcher.PropertyItemHeight.Value.CropRatioMobile);
            settings.EyecatcherMuteVideo = elementEyecatcher.PropertyItemMuteVideo.Value;
            settings.EyecatcherBulletStyle = elementEyecatcher.PropertyItemBulletStyle.Value;
            settings.EyecatcherBulletColorA = NGColor.ConvertRGBToWebColor(elementEyecatcher.PropertyItemBulletColorA.Value);
            settings.EyecatcherBulletColorB = NGColor.ConvertRGBToWebColor(elementEyecatcher.PropertyItemBulletColorB.Value);
            settings.CommonTopBackground = elementCommonTop.PropertyItemBackground.Value.ToString();
            settings.CommonTopPadding = elementCommonTop.PropertyItemPadding.Value.ToString();
            settings.CommonTopMargin = elementCommonTop.PropertyItemMargin.Value.ToString();
            settings.CommonTopVisible = elementCommonTop.PropertyItemVisible.Value;
            settings.CommonTopPanorama = elementCommonTop.PropertyItemPanorama.Value;
            settings.CommonTopFill = elementCommonTop.PropertyItemFill.Value.ToString();
            settings.CommonTopPages = elementCommonTop.PropertyItemCommonTopPages.Value.ToString();
            settings.CommonTopPagesHover = elementCommonTop.PropertyItemCommonTopPagesHover.Value.ToString();
            settings.CommonTopAlignment = elementCommonTop.PropertyItemCommonTopAlignment.Value;
            settings.CommonTopHideMobile = elementCommonTop.PropertyItemHideMobileDefaultTrue.Value;
            
            settings.ContactBackground = elementContact.PropertyItemBackground.Value.ToString();
            settings.ContactPadding = elementContact.PropertyItemPadding.Value.ToString();
            settings.ContactMargin = elementContact.PropertyItemMargin.Value.ToString();
            settings.ContactVisible = elementContact.PropertyItemVisible.Value;
            settings.ContactPanorama = elementContact.PropertyItemPanorama.Value;
            settings.ContactFill = elementContact.PropertyItemFill.Value.ToString();
            settings.ContactText = elementContact.PropertyItemContactText.Value.ToString();
            settings.ContactTextHover = elementContact.PropertyItemContactTextHover.Value.ToString();
            settings.ContactAlignment = elementContact.PropertyItemContactAlignment.Value;
            settings.ContactHideMobile = elementContact.PropertyItemHideMobileDefaultTrue.Value;

            // Each NGContact member goes back to its own setting. The order differs from
            // LoadFromSettings, but every member assigned there is read here.
            settings.ContactPhone = elementContact.PropertyItemContactContact.Value.Phone;
            settings.ContactPhoneIso = elementContact.PropertyItemContactContact.Value.PhoneIso;
            settings.ContactAddress = elementContact.PropertyItemContactContact.Value.Address;
            settings.ContactMail = elementContact.PropertyItemContactContact.Value.Mail;
            settings.ContactFacebook = elementContact.PropertyItemContactContact.Value.Facebook;
            settings.ContactGooglePlus = elementContact.PropertyItemContactContact.Value.GooglePlus;
            settings.ContactInstagram = elementContact.PropertyItemContactContact.Value.Instagram;
            settings.ContactLinkedIn = elementContact.PropertyItemContactContact.Value.LinkedIn;
            settings.ContactXing = elementContact.PropertyItemContactContact.Value.Xing;
            settings.ContactYouTube = elementContact.PropertyItemContactContact.Value.YouTube;
            settings.ContactPinterest = elementContact.PropertyItemContactContact.Value.Pinterest;
            settings.ContactTikTok = elementContact.PropertyItemContactContact.Value.TikTok;
            settings.ContactReddit = elementContact.PropertyItemContactContact.Value.Reddit;
            settings.ContactSoundCloud = elementContact.PropertyItemContactContact.Value.SoundCloud;
            settings.ContactDiscord = elementContact.PropertyItemContactContact.Value.Discord;
            settings.ContactWhatsApp = elementContact.PropertyItemContactContact.Value.WhatsApp;
            settings.ContactTwitter = elementContact.PropertyItemContactContact.Value.Twitter;
            settings.ContactNavigation = elementContact.PropertyItemContactContact.Value.Navigation;
            settings.ContactInternationalSites = elementContact.PropertyItemContactInternationalSites.Value;

            settings.LogoBackground = elementLogo.PropertyItemBackground.Value.ToString();
            settings.LogoPadding = elementLogo.PropertyItemPadding.Value.ToString();
            settings.LogoMargin = elementLogo.PropertyItemMargin.Value.ToString();
            settings.LogoVisible = elementLogo.PropertyItemVisible.Value;
            settings.LogoPanorama = elementLogo.PropertyItemPanorama.Value;
            settings.LogoFill = elementLogo.PropertyItemFill.Value.ToString();
            settings.LogoLogo = elementLogo.PropertyItemLogo.Value;
            settings.LogoWidth = elementLogo.PropertyItemLogoWidth.Value;
            settings.LogoAlignment = elementLogo.PropertyItemLogoAlignment.Value;

            settings.ContentContainerPanorama = contentContainerContent.PropertyItemPanorama.Value;
            settings.ContentContainerBackground = contentContainerContent.PropertyItemBackground.Value.ToString();
            settings.ContentContainerMargin = contentContainerContent.PropertyItemMargin.Value.ToString();
            settings.FillBottom = contentContainerContent.PropertyItemFill.Value.ToString();
            settings.SecNavFill = elementSecNavigation.PropertyItemFill.Value.ToString();
            settings.SecNavBackground = elementSecNavigation.PropertyItemBackground.Value.ToString();
            settings.SecNavVisible = elementSecNavigation.PropertyItemVisible.Value;
            settings.SecNavPadding = elementSecNavigation.PropertyItemPadding.Value.ToString();
            settings.SecNavMargin = elementSecNavigation.PropertyItemMargin.Value.ToString();
            settings.SecNavItemPadding = elementSecNavigation.PropertyItemSecNavItemPadding.Value.ToString();
            // int.Parse throws FormatException or OverflowException when the item's string is not
            // a valid int. When called from Save, that exception is caught and shown as the
            // generic save error.
            settings.SecNavLevel = int.Parse(elementSecNavigation.PropertyItemSecNavLevel.Value);
            settings.SecNavHideMobile = elementSecNavigation.PropertyItemHideMobileDefaultTrue.Value;
            settings.SecNavPanorama = elementSecNavigation.PropertyItemPanorama.Value;
            settings.SecNavFont = elementSecNavigation.PropertyItemSecNavFont.Value.ToString();
            settings.SecNavCenter = elementSecNavigation.PropertyItemSecNavCenter.Value;
            settings.SecNavHover = elementSecNavigation.PropertyItemSecNavHover.Value;
            settings.SecNavMarkActive = elementSecNavigation.PropertyItemSecNavMarkActive.Value;
            settings.VerticalNavVisible = elementVerticalNavigation.PropertyItemVisible.Value;
            settings.VerticalNavBackground = elementVerticalNavigation.PropertyItemBackground.Value.ToString();
            settings.VerticalNavPosition = elementVerticalNavigation.PropertyItemVerticalNavPosition.Value;
            settings.VerticalNavWidth = elementVerticalNavigation.PropertyItemVerticalNavWidth.Value;
            settings.VerticalNavPadding = elementVerticalNavigation.PropertyItemPadding.Value.ToString();
            // The NGVerticalNavigation value is read back member by member into the flat settings,
            // the inverse of the object built in LoadFromSettings.
            settings.VerticalNavBackgroundPri = elementVerticalNavigation.PropertyItemVerticalNav.Value.BackgroundPri;
            settings.VerticalNavBackgroundSec = elementVerticalNavigation.PropertyItemVerticalNav.Value.BackgroundSec;
            settings.VerticalNavBackgroundTer = elementVerticalNavigation.PropertyItemVerticalNav.Value.BackgroundTer;
            settings.VerticalNavBackgroundQua = elementVerticalNavigation.PropertyItemVerticalNav.Value.BackgroundQua;
            settings.VerticalNavFontPri = elementVerticalNavigation.PropertyItemVerticalNav.Value.FontPri;
            settings.VerticalNavFontSec = elementVerticalNavigation.PropertyItemVerticalNav.Value.FontSec;
            settings.VerticalNavFontTer = elementVerticalNavigation.PropertyItemVerticalNav.Value.FontTer;
            settings.VerticalNavFontQua = elementVerticalNavigation.PropertyItemVerticalNav.Value.FontQua;
            settings.VerticalNavIncludeHome = elementVerticalNavigation.PropertyItemVerticalNav.Value.IncludeHome;
            settings.VerticalNavPaddingPri = elementVerticalNavigation.PropertyItemVerticalNav.Value.PaddingPri;
            settings.VerticalNavPaddingSec = elementVerticalNavigation.PropertyItemVerticalNav.Value.PaddingSec;
            settings.VerticalNavPaddingTer = elementVerticalNavigation.PropertyItemVerticalNav.Value.PaddingTer;
            settings.VerticalNavPaddingQua = elementVerticalNavigation.PropertyItemVerticalNav.Value.PaddingQua;
            settings.VerticalNavStyleExpander = elementVerticalNavigation.PropertyItemVerticalNav.Value.StyleExpander;
            settings.VerticalNavStyleCart = elementVerticalNavigation.PropertyItemVerticalNav.Value.StyleCart;
            settings.VerticalNavDivider = elementVerticalNavigation.PropertyItemVerticalNav.Value.Divider;
            settings.VerticalNavLevel = elementVerticalNavigation.PropertyItemVerticalNav.Value.Level;
            // The hide-on-mobile flag for the vertical navigation uses the DefaultFalse property
            // item, while the other regions use DefaultTrue; the two must stay paired with
            // LoadFromSettings.
            settings.VerticalNavHideMobile = elementVerticalNavigation.PropertyItemHideMobileDefaultFalse.Value;
            settings.VerticalNavHover = elementVerticalNavigation.PropertyItemVerticalNav.Value.Hover;
            settings.VerticalNavBackgroundSearch = elementVerticalNavigation.PropertyItemVerticalNav.Value.BackgroundSearch;
            settings.VerticalNavStyleSearch = elementVerticalNavigation.PropertyItemVerticalNav.Value.StyleSearch;
            settings.VerticalNavFontSearch = elementVerticalNavigation.PropertyItemVerticalNav.Value.FontSearch;
            settings.VerticalNavShowSearch = elementVerticalNavigation.PropertyItemVerticalNav.Value.ShowSearch;
            settings.VerticalNavSearchSuggestKeywords = elementVerticalNavigation.PropertyItemVerticalNav.Value.SearchSuggestKeywords;
            settings.VerticalNavStyleMenu = elementVerticalNavigation.PropertyItemVerticalNav.Value.StyleMenu;
            settings.VerticalNavMarkActive = elementVerticalNavigation.PropertyItemVerticalNav.Value.MarkActive;
            settings.VerticalNavLogo = elementVerticalNavigation.PropertyItemVerticalNav.Value.Logo;
            settings.VerticalNavColorBubble = elementVerticalNavigation.PropertyItemVerticalNav.Value.ColorBubble;
            settings.VerticalNavBackgroundBubble = elementVerticalNavigation.PropertyItemVerticalNav.Value.BackgroundBubble;

            settings.VerticalNavSticky = elementVerticalNavigation.PropertyItemSticky.Value;
            settings.FooterBackground = elementFooter.PropertyItemBackground.Value.ToString();
            settings.FooterPadding = elementFooter.PropertyItemPadding.Value.ToString();
            settings.FooterMargin = elementFooter.PropertyItemMargin.Value.ToString();
            settings.FooterVisible = elementFooter.PropertyItemVisible.Value;
            settings.FooterPanorama = elementFooter.PropertyItemPanorama.Value;
            settings.FooterFill = elementFooter.PropertyItemFill.Value.ToString();

            settings.HeaderBackground = elementHeader.PropertyItemBackground.Value.ToString();
            settings.HeaderPadding = elementHeader.PropertyItemPadding.Value.ToString();
            settings.HeaderMargin = elementHeader.PropertyItemMargin.Value.ToString();
            settings.HeaderVisible = elementHeader.PropertyItemVisible.Value;
            settings.HeaderPanorama = elementHeader.PropertyItemPanorama.Value;
            settings.HeaderFill = elementHeader.PropertyItemFill.Value.ToString();

            settings.NavBackground = elementNavigation.PropertyItemBackground.Value.ToString();
            settings.NavPadding = elementNavigation.PropertyItemPadding.Value.ToString();
            settings.NavMargin = elementNavigation.PropertyItemMargin.Value.ToString();
            settings.NavVisible = elementNavigation.PropertyItemVisible.Value;
            settings.NavPanorama = elementNavigation.PropertyItemPanorama.Value;
            settings.NavFill = elementNavigation.PropertyItemFill.Value.ToString();
            settings.NavMargin = elementNavigation.PropertyItemMargin.Value.ToString();
            // From here the NGDropDownMenu members are copied back one by one into the flat Nav
            // settings.
            settings.NavDivider = elementNavigation.PropertyItemDropDownMenu.Value.Divider;
            settings.NavHover = elementNavigation.PropertyItemDropDownMenu.Value.Hover;
            settings.NavAnimate = elementNavigation.PropertyItemDropDownMenu.Value.Animate;
            settings.NavLogo = elementNavigation.PropertyItemDropDownMenu.Value.Logo;
            settings.NavStyleMore = elementNavigation.PropertyItemDropDownMenu.Value.StyleMore;
            settings.NavStyleHome = elementNavigation.PropertyItemDropDownMenu.Value.StyleHome;
            settings.NavStyleMenu = elementNavigation.PropertyItemDropDownMenu.Value.StyleMenu;
            settings.NavStyleCart = elementNavigation.PropertyItemDropDownMenu.Value.StyleCart;
            settings.NavStyleAccount = elementNavigation.PropertyItemDropDownMenu.Value.StyleAccount;
            settings.NavPaddingSearch = elementNavigation.PropertyItemDropDownMenu.Value.PaddingSearch;
            settings.NavBackgroundSearch = elementNavigation.PropertyItemDropDownMenu.Value.BackgroundSearch;
            settings.NavStyleSearch = elementNavigation.PropertyItemDropDownMenu.Value.StyleSearch;
            settings.NavFontSearch = elementNavigation.PropertyItemDropDownMenu.Value.FontSearch;
            settings.NavShowSearch= elementNavigation.PropertyItemDropDownMenu.Value.ShowSearch;
            settings.NavSearchSuggestKeywords = elementNavigation.PropertyItemDropDownMenu.Value.SearchSuggestKeywords;
            settings.NavIncludeHome = elementNavigation.PropertyItemDropDownMenu.Value.IncludeHome;
            settings.NavMarkActive= elementNavigation.PropertyItemDropDownMenu.Value.MarkActive;
            settings.NavShadow = elementNavigation.PropertyItemDropDownMenu.Value.Shadow;
            settings.NavFixed = elementNavigation.PropertyItemDropDownMenu.Value.Fixed;
            settings.NavAutohide= elementNavigation.PropertyItemDropDownMenu.Value.AutoHide;
            settings.NavToTopColor= elementNavigation.PropertyItemDropDownMenu.Value.ToTopColor;
            settings.NavToTopStyle= elementNavigation.PropertyItemDropDownMenu.Value.ToTopStyle;
            settings.NavCenter= elementNavigation.PropertyItemDropDownMenu.Value.Center;
            settings.NavSimple = elementNavigation.PropertyItemDropDownMenu.Value.Simple;
            settings.NavOnePage = elementNavigation.PropertyItemDropDownMenu.Value.OnePage;
            settings.NavHamburgerDesktop= elementNavigation.PropertyItemDropDownMenu.Value.HamburgerDesktop;
            settings.NavHamburgerPosition = elementNavigation.PropertyItemDropDownMenu.Value.HamburgerPosition;
            settings.NavHamburgerWidth = elementNavigation.PropertyItemDropDownMenu.Value.HamburgerWidth;
            settings.NavHideSimple = elementNavigation.PropertyItemDropDownMenu.Value.HideSimple;
            settings.NavPaddingPri = elementNavigation.PropertyItemDropDownMenu.Value.PaddingPri;
            settings.NavBackgroundPri = elementNavigation.PropertyItemDropDownMenu.Value.BackgroundPri;
            settings.NavFontPri = elementNavigation.PropertyItemDropDownMenu.Value.FontPri;
            settings.NavBackgroundPriOpen = elementNavigation.PropertyItemDropDownMenu.Value.BackgroundPriOpen;
            settings.NavColorPriOpen = elementNavigation.PropertyItemDropDownMenu.Value.ColorPriOpen;
            settings.NavPaddingSec = elementNavigation.PropertyItemDropDownMenu.Value.PaddingSec;
            settings.NavBackgroundSec = elementNavigation.PropertyItemDropDownMenu.Value.BackgroundSec;
            settings.NavFillSec = elementNavigation.PropertyItemDropDownMenu.Value.FillSec;
            settings.NavFontSec = elementNavigation.PropertyItemDropDownMenu.Value.FontSec;

            settings.NavColorBubble= elementNavigation.PropertyItemDropDownMenu.Value.ColorBubble;
            settings.NavBackgroundBubble= elementNavigation.PropertyItemDropDownMenu.Value.BackgroundBubble;

            settings.NavSuper = elementNavigation.PropertyItemDropDownMenu.Value.Super;
            settings.NavHoverColor = elementNavigation.PropertyItemDropDownMenu.Value.HoverColor;
            settings.NavColumns = elementNavigation.PropertyItemDropDownMenu.Value.Columns;
            
            settings.NavPaddingTer = elementNavigation.PropertyItemDropDownMenu.Value.PaddingTer;
            settings.NavFontTer = elementNavigation.PropertyItemDropDownMenu.Value.FontTer;
            
            settings.NavPicturesPri= elementNavigation.PropertyItemDropDownMenu.Value.PicturesPri;
            settings.NavPicturesSec = elementNavigation.PropertyItemDropDownMenu.Value.PicturesSec;
            settings.NavPicturesTer = elementNavigation.PropertyItemDropDownMenu.Value.PicturesTer;
            settings.NavSummaryPri = elementNavigation.PropertyItemDropDownMenu.Value.SummaryPri;
            settings.NavSummarySec = elementNavigation.PropertyItemDropDownMenu.Value.SummarySec;
            settings.NavSummaryTer = elementNavigation.PropertyItemDropDownMenu.Value.SummaryTer;
            settings.SearchBackground = elementSearch.PropertyItemBackground.Value.ToString();
            settings.SearchPadding = elementSearch.PropertyItemPadding.Value.ToString();
            settings.SearchVisible = elementSearch.PropertyItemVisible.Value;
            settings.SearchPanorama = elementSearch.PropertyItemPanorama.Value;
            settings.SearchFill = elementSearch.PropertyItemFill.Value.ToString();
            settings.SearchMargin = elementSearch.PropertyItemMargin.Value.ToString();

            // These are the inner search box values, kept separate from the search element's own
            // background, padding and margin written just above.
            settings.SearchBoxBackground = elementSearch.PropertyItemSearchBackground.Value.ToString();
            settings.SearchBoxPadding = elementSearch.PropertyItemSearchPadding.Value.ToString();
            settings.SearchBoxStyle = elementSearch.PropertyItemSearchStyle.Value.ToString();
            settings.SearchBoxSuggest = elementSearch.PropertyItemSearchSuggestKeywords.Value;
            settings.SearchBoxFont = elementSearch.PropertyItemSearchFont.Value.ToString();
            settings.SearchButtonBackground = NGColor.ConvertRGBToWebColor(elementSearch.PropertyItemSearchButtonBackground.Value);
            settings.SearchButtonForeground = NGColor.ConvertRGBToWebColor(elementSearch.PropertyItemSearchButtonForeground.Value);

            settings.CommonBackground = elementCommon.PropertyItemBackground.Value.ToString();
            settings.CommonPadding = elementCommon.PropertyItemPadding.Value.ToString();
            settings.CommonMargin = elementCommon.PropertyItemMargin.Value.ToString();
            settings.CommonVisible = elementCommon.PropertyItemVisible.Value;
            settings.CommonPanorama = elementCommon.PropertyItemPanorama.Value;
            settings.CommonFill = elementCommon.PropertyItemFill.Value.ToString();

            settings.CommonShowFolders= elementCommon.PropertyItemCommonShowFoldersAndPages.Value;
            settings.CommonShowContact = elementCommon.PropertyItemCommonShowContact.Value;
            settings.CommonShowPages = elementCommon.PropertyItemCommonShowPages.Value;
            settings.CommonFolders = elementCommon.PropertyItemCommonFolders.Value.ToString();
            settings.CommonPages = elementCommon.PropertyItemCommonPages.Value.ToString();
            settings.CommonPagesHover = elementCommon.PropertyItemCommonPagesHover.Value.ToString();
            settings.CommonText = elementCommon.PropertyItemCommonText.Value.ToString();
            settings.CommonLink = elementCommon.PropertyItemCommonLink.Value.ToString();
            settings.CommonHover = elementCommon.PropertyItemCommonLinkHover.Value.ToString();
            settings.CommonHtml = elementCommon.PropertyItemCommonHtml.Value;
            settings.CommonCustomFooter = elementCommon.PropertyItemCommonCustomFooter.Value;
            settings.CommonPagesAlignment= elementCommon.PropertyItemCommonPagesAlignment.Value;
            settings.CommonContactAlignment = elementCommon.PropertyItemCommonContactAlignment.Value;
        }

        /// <summary>
        /// Lets the user pick a layout file and loads it into the control. Dialog texts, extension
        /// and filter come from resources, and the starting folder comes from NGUserPaths under
        /// "nglayoutflexr". Loading fills a fresh settings object through SettingsController at
        /// format version "1.0", and LoadFromSettings then applies it. ShowDialog returns bool?,
        /// and only true proceeds, so cancelling does nothing.
        /// </summary>
        public void Open()
        {
            var dlg = new Microsoft.Win32.OpenFileDialog();
            dlg.DefaultExt = ((string)FindResource("extensionLayout"));
            dlg.Filter = ((string)FindResource("filterLayout"));
            dlg.InitialDirectory = NGUserPaths.Instance["nglayoutflexr"];
            dlg.Title = ((string)FindResource("openLayout"));
            dlg.CheckFileExists = true;
            var result = dlg.ShowDialog(NGUI.GetParentWindow(this));

            if (result == true)
            {
                // The folder is remembered before loading is tried, so the next dialog opens there
                // even if this file turns out to be unreadable.
                NGUserPaths.Instance["nglayoutflexr"] = Path.GetDirectoryName(dlg.FileName);
                var settings = new NGPluginLayoutFlexRSettings();
                try
                {
                    // LoadFromSettings sits inside the same try. An exception thrown partway
                    // through leaves the items set up to that point changed, and borderOuter keeps
                    // its previous visibility.
                    SettingsController.LoadFromFile(dlg.FileName, settings, "1.0");
                    LoadFromSettings(settings);
                }
                catch (NGIllegalFileFormatException)
                {
                    MessageBox.Show(String.Format((string)FindResource("errorOpenLayoutIllegalFormat"), Path.GetFileName(dlg.FileName)), ((string)FindResource("openLayout")), MessageBoxButton.OK, MessageBoxImage.Warning);
                }
                catch (Exception)
                {
                    MessageBox.Show(String.Format((string)FindResource("errorOpenLayout"), Path.GetFileName(dlg.FileName)), ((string)FindResource("openLayout")), MessageBoxButton.OK, MessageBoxImage.Warning);
                }
            }
        }

        /// <summary>
        /// Lets the user choose a target file and writes the current layout to it. The default file
        /// name comes from a resource, and the starting folder is the same NGUserPaths entry used
        /// by Open. Values are gathered by SaveToSettings into a new settings object and written by
        /// SettingsController at format version "1.0".
        /// </summary>
        public void Save()
        {
            var dlg = new Microsoft.Win32.SaveFileDialog();
            dlg.DefaultExt = ((string)FindResource("extensionLayout"));
            dlg.Filter = ((string)FindResource("filterLayout"));
            dlg.InitialDirectory = NGUserPaths.Instance["nglayoutflexr"];
            dlg.Title = ((string)FindResource("saveLayout"));
            dlg.FileName = ((string)FindResource("filenameLayout"));
            dlg.ValidateNames = true;
            var result = dlg.ShowDialog(NGUI.GetParentWindow(this));

            if (result == true)
            {
                // As in Open, the folder is stored before saving is tried, so it is remembered
                // even when the save fails.
                NGUserPaths.Instance["nglayoutflexr"] = Path.GetDirectoryName(dlg.FileName);
                var settings = new NGPluginLayoutFlexRSettings();
                try
                {
                    SaveToSettings(settings);
                    SettingsController.SaveToFile(dlg.FileName, settings, "1.0");
                }
                catch
                {
                    MessageBox.Show(((string)FindResource("errorSaveLayout")), ((string)FindResource("saveLayout")), MessageBoxButton.OK, MessageBoxImage.Warning);
                }
            }
        }



    }
}
