/*
 * Implements a WPF editor control for a phone page layout. It keeps an ordered list of layout
 * parts: a common-properties container built at load time, followed by the named elements. Each
 * part appears in a context menu, and choosing one raises a bubbling SelectedItemChanged event.
 * LoadFromSettings and SaveToSettings copy every part's property items from and to a flat settings
 * object, and Open and Save move that object through file dialogs and the SettingsController.
 * Calls must come in order: the Loaded handler must run before LoadFromSettings, SaveToSettings or
 * Update, because all three dereference CommonProperties. The outer border stays hidden until the
 * first LoadFromSettings finishes.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using Microsoft.Win32;
using System.Collections.ObjectModel;
using System.Windows.Data;
using System;
using ZalvaRo.UI;
using ZalvaRo;
using System.IO;

namespace NGPluginLayoutPhoneNS
{
    public partial class Layout : UserControl
    {
        /// <summary>
        /// Holds the page-wide values (background, padding, resolution). It stays null until
        /// UserControl_Loaded creates it, so Update, LoadFromSettings and SaveToSettings throw a
        /// NullReferenceException if called before the control has loaded. It is also the first
        /// entry in Items and the only source of ValueChanged notifications subscribed here.
        /// </summary>
        public CommonProperties CommonProperties;

        /// <summary>
        /// Bubble routing lets any ancestor element, not just direct subscribers, handle the part
        /// chosen from the context menu; menuItem_Click raises it with the chosen part in the event
        /// args.
        /// </summary>
        public static readonly RoutedEvent SelectedItemChangedEvent = EventManager.RegisterRoutedEvent("SelectedItemChanged", RoutingStrategy.Bubble, typeof(SelectedItemChangedEventHandler), typeof(Layout));

        /// <summary>
        /// Handler signature for SelectedItemChanged; the args carry the IPropertyItemContainer
        /// taken from the clicked menu item's Tag.
        /// </summary>
        public delegate void SelectedItemChangedEventHandler(object sender, SelectedItemChangedEventArgs e);

        /// <summary>
        /// CLR wrapper over the routed event, so subscribing with += registers through AddHandler
        /// on this element rather than storing a plain delegate field.
        /// </summary>
        public event SelectedItemChangedEventHandler SelectedItemChanged
        {
            add { AddHandler(SelectedItemChangedEvent, value); }
            remove { RemoveHandler(SelectedItemChangedEvent, value); }
        }

        /// <summary>
        /// Registered with a null default, so nothing has a session until the host sets one.
        /// BindToBackgroundBrush and UserControl_Loaded bind other objects' Session properties to
        /// this one, so later changes reach them too.
        /// </summary>
        public static readonly DependencyProperty SessionProperty = DependencyProperty.Register("Session", typeof(NGSession), typeof(Layout), new UIPropertyMetadata(null));

        [System.ComponentModel.Category("Common Properties")]
        public NGSession Session
        {
            get { return (NGSession)GetValue(SessionProperty); }
            set { SetValue(SessionProperty, value); }
        }

        /// <summary>
        /// Used only by Open and Save to read and write settings files. If it is still null there,
        /// the resulting exception is caught by their general catch blocks and shown as the generic
        /// open or save error.
        /// </summary>
        public static readonly DependencyProperty SettingsControllerProperty = DependencyProperty.Register("SettingsController", typeof(NGSettingsController<NGPluginLayoutPhoneSettings>), typeof(Layout), new UIPropertyMetadata(null));

        [System.ComponentModel.Category("Common Properties")]
        public NGSettingsController<NGPluginLayoutPhoneSettings> SettingsController
        {
            get { return (NGSettingsController<NGPluginLayoutPhoneSettings>)GetValue(SettingsControllerProperty); }
            set { SetValue(SettingsControllerProperty, value); }
        }

        /// <summary>
        /// The registered default is null, so the constructor gives each instance its own
        /// collection. The order of entries is the order of the context-menu items, and
        /// handleValueChanged walks it in that order.
        /// </summary>
        public static readonly DependencyProperty ItemsProperty = DependencyProperty.Register("Items", typeof(ObservableCollection<IPropertyItemContainer>), typeof(Layout), new UIPropertyMetadata(null));

        public ObservableCollection<IPropertyItemContainer> Items
        {
            get { return (ObservableCollection<IPropertyItemContainer>)GetValue(ItemsProperty); }
            set { SetValue(ItemsProperty, value); }
        }

        /// <summary>
        /// Defaults to true when no value is set on the instance.
        /// </summary>
        public static readonly DependencyProperty ShowLabelsProperty = DependencyProperty.Register("ShowLabels", typeof(bool), typeof(Layout), new UIPropertyMetadata(true));

        [System.ComponentModel.Category("Common Properties")]
        public bool ShowLabels
        {
            get { return (bool)GetValue(ShowLabelsProperty); }
            set { SetValue(ShowLabelsProperty, value); }
        }

        /// <summary>
        /// Carries the page background. UserControl_Loaded binds borderMain's Background to this
        /// object's Brush, and Update writes the common background value into it. Updating this one
        /// object is therefore enough to repaint the main border.
        /// </summary>
        public BackgroundBrush BackgroundBrush = new BackgroundBrush();
        public BackgroundBrush BackgroundBrushPanoramaNavigation = new BackgroundBrush();
        public BackgroundBrush BackgroundBrushPanoramaEyecatcher = new BackgroundBrush();
        public BackgroundBrush BackgroundBrushPanoramaHeader = new BackgroundBrush();
        public BackgroundBrush BackgroundBrushPanoramaContainerMain = new BackgroundBrush();
        public BackgroundBrush BackgroundBrushPanoramaFooter = new BackgroundBrush();

        /// <summary>
        /// Allocates Items before anything can add to it. The outer border starts hidden, and only
        /// LoadFromSettings makes it visible, so no half-configured layout is shown before settings
        /// have been applied.
        /// </summary>
        public Layout() : base()
        {
            InitializeComponent();
            Items = new ObservableCollection<IPropertyItemContainer>();
            borderOuter.Visibility = Visibility.Hidden;
        }

        /// <summary>
        /// Runs when a common property item reports a change. It copies the new value into every
        /// selected part's property item that has the same Id, then recomputes the main border. For
        /// example, if two parts are marked Selected and both hold an item whose Id matches the
        /// changed item, both receive a CloneFrom copy. A part whose state is SelectedPrimary does
        /// not match this equality test and is left unchanged. Parts without an item of that Id are
        /// untouched.
        /// </summary>
        private void handleValueChanged(PropertyItem changedItem)
        {
            foreach (IPropertyItemContainer layoutPart in Items)
            {
                // Only the exact Selected state passes here; other selection states, including
                // SelectedPrimary, are skipped.
                if (layoutPart.IsSelected == Selectable.Types.Selected)
                {
                    foreach (PropertyItem propertyItem in layoutPart.PropertyItems)
                    {
                        // Matching is by Id alone, so an item is updated wherever it appears in a
                        // selected part, once per matching item.
                        if (propertyItem.Id == changedItem.Id)
                        {
                            propertyItem.CloneFrom(changedItem);
                        }
                    }
                }
            }
            // Runs even when no part matched, so borderMain always reflects the current common
            // values after any change.
            Update();
        }

        /// <summary>
        /// Derives the main border's appearance from the common properties. The background goes
        /// into the bound BackgroundBrush, the padding becomes the border's Thickness, and the
        /// width is the resolution minus the padding's TotalWidth. For example, a resolution of 480
        /// with a padding whose TotalWidth is 20 gives a border width of 460. Padding sits inside
        /// that width, so the content area ends up narrower still.
        /// </summary>
        private void Update()
        {
            BackgroundBrush.Background = CommonProperties.PropertyItemBackground.Value;
            borderMain.Padding = CommonProperties.PropertyItemPadding.Value.ToThickness();
            borderMain.Width = CommonProperties.PropertyItemResolution.Value - CommonProperties.PropertyItemPadding.Value.TotalWidth;
        }

        /// <summary>
        /// Builds a two-link binding chain. This control's Session flows into the brush object's
        /// Session, and the brush object's Brush flows into the target's Border.Background. A new
        /// session or a new Brush value on the object then repaints the target without further
        /// calls.
        /// </summary>
        private void BindToBackgroundBrush(DependencyObject control, BackgroundBrush backgroundBrush)
        {
            Binding b = new Binding("Session");
            b.Source = this;
            BindingOperations.SetBinding(backgroundBrush, BackgroundBrush.SessionProperty, b);
            Binding b1 = new Binding("Brush");
            b1.Source = backgroundBrush;
            BindingOperations.SetBinding(control, Border.BackgroundProperty, b1);
        }

        /// <summary>
        /// Finishes setup once the control is in the tree and Session may already be set.
        /// CommonProperties is created first and added first, so it leads both Items and the menu.
        /// Its ValueChanged is wired to handleValueChanged, and its Session is bound to this
        /// control's Session. The named elements follow in a fixed order, and then one menu item is
        /// built per entry.
        /// </summary>
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            // The constructor receives the Session value as it stands now; the binding set below
            // keeps it current afterwards.
            CommonProperties = new CommonProperties(Session);
            Items.Add(CommonProperties);
            // From here on, edits to any common property item push their values into the selected
            // parts and trigger Update.
            CommonProperties.ValueChanged += new PropertyItem.ValueChangedDelegate(handleValueChanged);
            Binding b = new Binding("Session");
            b.Source = this;
            BindingOperations.SetBinding(CommonProperties, CommonProperties.SessionProperty, b);
            BindToBackgroundBrush(borderMain, BackgroundBrush);
            // This sequence fixes the order of the context-menu entries and of the
            // handleValueChanged walk.
            Items.Add(elementChoose);
            Items.Add(elementEyecatcher);
            Items.Add(elementNavigation);
            Items.Add(elementSearch);
            Items.Add(elementHeader);
            Items.Add(elementSidebarLeft);
            Items.Add(elementContent);
            Items.Add(elementSidebarRight);
            Items.Add(elementFooter);
            Items.Add(elementCommon);
            // Each menu item stores its part in Tag, which menuItem_Click and
            // Grid_ContextMenuOpening read back. The header text is the part's Caption read once
            // here; later Caption changes are not reflected.
            foreach (IPropertyItemContainer layoutPart in Items)
            {
                MenuItem m = new MenuItem();
                TextBlock t = new TextBlock();
                t.Text = layoutPart.Caption;
                m.Header = t;
                m.Tag = layoutPart;
                m.Click += new RoutedEventHandler(menuItem_Click);
                contextMenu.Items.Add(m);
            }
        }

        /// <summary>
        /// Recovers the part from the clicked item's Tag and raises SelectedItemChanged with it.
        /// This method does not change any selection state itself; that is left to whoever handles
        /// the event.
        /// </summary>
        private void menuItem_Click(object sender, RoutedEventArgs e)
        {
            RaiseEvent(new SelectedItemChangedEventArgs(SelectedItemChangedEvent, (IPropertyItemContainer)((MenuItem)sender).Tag));
        }

        /// <summary>
        /// Refreshes every menu item just before the menu opens, since selection and visibility can
        /// change between openings. An item is checked only when its part is SelectedPrimary,
        /// unlike handleValueChanged, which looks for Selected. Hidden parts are drawn gray. Items
        /// whose Tag is not a part fail the as-cast and keep their current look.
        /// </summary>
        private void Grid_ContextMenuOpening(object sender, ContextMenuEventArgs e)
        {
            foreach (MenuItem m in contextMenu.Items)
            {
                IPropertyItemContainer layoutPart = m.Tag as IPropertyItemContainer;
                if (layoutPart != null)
                {
                    m.IsChecked = (layoutPart.IsSelected == Selectable.Types.SelectedPrimary);
                    m.Foreground = (layoutPart.Visible) ? Brushes.Black : Brushes.Gray;
                }
            }
        }

        /// <summary>
        /// Applies a settings object to every part, turning stored strings into typed values.
        /// Backgrounds, margins, corners, shadows, fonts and lines go through their constructors,
        /// colors go through ConvertWebColorToRGB, and booleans, picture, width and styles are
        /// assigned directly. CommonProperties must already exist, so this requires the Loaded
        /// handler to have run. If a conversion throws, the parts assigned before it keep their new
        /// values and the outer border stays as it was.
        /// </summary>
        public void LoadFromSettings(NGPluginLayoutPhoneSettings settings)
        {
            // Resolution comes from settings.Width and is later reduced by the padding in Update
            // to size borderMain.
            CommonProperties.PropertyItemBackground.Value = new NGBackground(settings.Background);
            CommonProperties.PropertyItemPadding.Value = new NGMargin(settings.Padding);
            CommonProperties.PropertyItemResolution.Value = settings.Width;
            elementChoose.PropertyItemBackground.Value = new NGBackground(settings.ChooseBackground);
            // Every color conversion passes a second, per-field color. Most borders use LightGray,
            // the choose-link border uses Black, the breadcrumb border uses Transparent, and the
            // search colors use RGB 68,68,68 and 238,238,238.
            elementChoose.PropertyItemBorderColor.Value = NGColor.ConvertWebColorToRGB(settings.ChooseBorderColor, Colors.LightGray);
            elementChoose.PropertyItemBorderWidth.Value = new NGMargin(settings.ChooseBorderWidth);
            elementChoose.PropertyItemMargin.Value = new NGMargin(settings.ChooseMargin);
            elementChoose.PropertyItemPadding.Value = new NGMargin(settings.ChoosePadding);
            elementChoose.PropertyItemRoundedCorners.Value = new NGRoundedCorners(settings.ChooseRoundedCorners);
            elementChoose.PropertyItemShadow.Value = new NGShadow(settings.ChooseShadow);
            elementChoose.PropertyItemVisible.Value = settings.ChooseVisible;
            elementChoose.PropertyItemChooseFontText.Value = new NGFont(settings.ChooseFontText);
            elementChoose.PropertyItemChooseFontLink.Value = new NGFont(settings.ChooseFontLink);
            elementChoose.PropertyItemChooseMargin.Value = new NGMargin(settings.ChooseMarginLink);
            elementChoose.PropertyItemChoosePadding.Value = new NGMargin(settings.ChoosePaddingLink);
            elementChoose.PropertyItemChooseBackground.Value = new NGBackground(settings.ChooseBackgroundLink);
            elementChoose.PropertyItemChooseBorderColor.Value = NGColor.ConvertWebColorToRGB(settings.ChooseBorderColorLink, Colors.Black);
            elementChoose.PropertyItemChooseBorderWidth.Value = new NGMargin(settings.ChooseBorderWidthLink);
            elementChoose.PropertyItemChooseRoundedCorners.Value = new NGRoundedCorners(settings.ChooseRoundedCornersLink);
            elementContent.PropertyItemBackground.Value = new NGBackground(settings.ContentBackground);
            elementContent.PropertyItemBorderBreadcrumbs.Value = NGColor.ConvertWebColorToRGB(settings.ContentBorderBreadcrumbs, Colors.Transparent);
            elementContent.PropertyItemBorderColor.Value = NGColor.ConvertWebColorToRGB(settings.ContentBorderColor, Colors.LightGray);
            elementContent.PropertyItemBorderWidth.Value = new NGMargin(settings.ContentBorderWidth);
            elementContent.PropertyItemMargin.Value = new NGMargin(settings.ContentMargin);
            elementContent.PropertyItemPadding.Value = new NGMargin(settings.ContentPadding);
            elementContent.PropertyItemRoundedCorners.Value = new NGRoundedCorners(settings.ContentRoundedCorners);
            elementContent.PropertyItemShadow.Value = new NGShadow(settings.ContentShadow);
            elementContent.PropertyItemShowBreadcrumbs.Value = settings.ContentShowBreadcrumbs;
            elementContent.PropertyItemSubNavigation.Value = settings.ContentSubNav;
            elementSidebarLeft.PropertyItemBackground.Value = new NGBackground(settings.LeftBackground);
            elementSidebarLeft.PropertyItemBorderColor.Value = NGColor.ConvertWebColorToRGB(settings.LeftBorderColor, Colors.LightGray);
            elementSidebarLeft.PropertyItemBorderWidth.Value = new NGMargin(settings.LeftBorderWidth);
            elementSidebarLeft.PropertyItemMargin.Value = new NGMargin(settings.LeftMargin);
            elementSidebarLeft.PropertyItemPadding.Value = new NGMargin(settings.LeftPadding);
            elementSidebarLeft.PropertyItemRoundedCorners.Value = new NGRoundedCorners(settings.LeftRoundedCorners);
            elementSidebarLeft.PropertyItemShadow.Value = new NGShadow(settings.LeftShadow);
            elementSidebarLeft.PropertyItemVisible.Value = settings.LeftVisible;
            elementSidebarRight.PropertyItemBackground.Value = new NGBackground(settings.RightBackground);
            elementSidebarRight.PropertyItemBorderColor.Value = NGColor.ConvertWebColorToRGB(settings.RightBorderColor, Colors.LightGray);
            elementSidebarRight.PropertyItemBorderWidth.Value = new NGMargin(settings.RightBorderWidth);
            elementSidebarRight.PropertyItemMargin.Value = new NGMargin(settings.RightMargin);
            elementSidebarRight.PropertyItemPadding.Value = new NGMargin(settings.RightPadding);
            elementSidebarRight.PropertyItemRoundedCorners.Value = new NGRoundedCorners(settings.RightRoundedCorners);
            elementSidebarRight.PropertyItemShadow.Value = new NGShadow(settings.RightShadow);
            elementSidebarRight.PropertyItemVisible.Value = settings.RightVisible;
            elementEyecatcher.PropertyItemBackground.Value = new NGBackground(settings.EyecatcherBackground);
            elementEyecatcher.PropertyItemBorderColor.Value = NGColor.ConvertWebColorToRGB(settings.EyecatcherBorderColor, Colors.LightGray);
            elementEyecatcher.PropertyItemBorderWidth.Value = new NGMargin(settings.EyecatcherBorderWidth);
            elementEyecatcher.PropertyItemMargin.Value = new NGMargin(settings.EyecatcherMargin);
            elementEyecatcher.PropertyItemPadding.Value = new NGMargin(settings.EyecatcherPadding);
            elementEyecatcher.PropertyItemPicture.Value = settings.EyecatcherPicture;
            elementEyecatcher.PropertyItemRoundedCorners.Value = new NGRoundedCorners(settings.EyecatcherRoundedCorners);
            elementEyecatcher.PropertyItemShadow.Value = new NGShadow(settings.EyecatcherShadow);
            elementEyecatcher.PropertyItemVisible.Value = settings.EyecatcherVisible;
            elementFooter.PropertyItemBackground.Value = new NGBackground(settings.FooterBackground);
            elementFooter.PropertyItemBorderColor.Value = NGColor.ConvertWebColorToRGB(settings.FooterBorderColor, Colors.LightGray);
            elementFooter.PropertyItemBorderWidth.Value = new NGMargin(settings.FooterBorderWidth);
            elementFooter.PropertyItemMargin.Value = new NGMargin(settings.FooterMargin);
            elementFooter.PropertyItemPadding.Value = new NGMargin(settings.FooterPadding);
            elementFooter.PropertyItemRoundedCorners.Value = new NGRoundedCorners(settings.FooterRoundedCorners);
            elementFooter.PropertyItemShadow.Value = new NGShadow(settings.FooterShadow);
            elementFooter.PropertyItemVisible.Value = settings.FooterVisible;
            elementHeader.PropertyItemBackground.Value = new NGBackground(settings.HeaderBackground);
            elementHeader.PropertyItemBorderColor.Value = NGColor.ConvertWebColorToRGB(settings.HeaderBorderColor, Colors.LightGray);
            elementHeader.PropertyItemBorderWidth.Value = new NGMargin(settings.HeaderBorderWidth);
            elementHeader.PropertyItemMargin.Value = new NGMargin(settings.HeaderMargin);
            elementHeader.PropertyItemPadding.Value = new NGMargin(settings.HeaderPadding);
            elementHeader.PropertyItemRoundedCorners.Value = new NGRoundedCorners(settings.HeaderRoundedCorners);
            elementHeader.PropertyItemShadow.Value = new NGShadow(settings.HeaderShadow);
            elementHeader.PropertyItemVisible.Value = settings.HeaderVisible;
            elementNavigation.PropertyItemBackground.Value = new NGBackground(settings.NavBackground);
            elementNavigation.PropertyItemBorderColor.Value = NGColor.ConvertWebColorToRGB(settings.NavBorderColor, Colors.LightGray);
            elementNavigation.PropertyItemBorderWidth.Value = new NGMargin(settings.NavBorderWidth);
            elementNavigation.PropertyItemMargin.Value = new NGMargin(settings.NavMargin);
            elementNavigation.PropertyItemPadding.Value = new NGMargin(settings.NavPadding);
            elementNavigation.PropertyItemRoundedCorners.Value = new NGRoundedCorners(settings.NavRoundedCorners);
            elementNavigation.PropertyItemShadow.Value = new NGShadow(settings.NavShadow);
            elementNavigation.PropertyItemVisible.Value = settings.NavVisible;
            elementNavigation.PropertyItemNavigationFont.Value = new NGFont(settings.NavFont);
            elementNavigation.PropertyItemNavigationStyle.Value = settings.NavStyle;
            elementNavigation.PropertyItemNavigationPadding.Value = new NGMargin(settings.NavNavPadding);
            elementNavigation.PropertyItemNavigationSeparator.Value = new NGLine(settings.NavSeparator);
            elementNavigation.PropertyItemShowNavigation.Value = settings.NavShowNav;
            elementNavigation.PropertyItemShowNavigationStyle.Value = settings.NavShowNavStyle;
            elementSearch.PropertyItemBackground.Value = new NGBackground(settings.SearchBackground);
            elementSearch.PropertyItemBorderColor.Value = NGColor.ConvertWebColorToRGB(settings.SearchBorderColor, Colors.LightGray);
            elementSearch.PropertyItemBorderWidth.Value = new NGMargin(settings.SearchBorderWidth);
            elementSearch.PropertyItemMargin.Value = new NGMargin(settings.SearchMargin);
            elementSearch.PropertyItemPadding.Value = new NGMargin(settings.SearchPadding);
            elementSearch.PropertyItemRoundedCorners.Value = new NGRoundedCorners(settings.SearchRoundedCorners);
            elementSearch.PropertyItemShadow.Value = new NGShadow(settings.SearchShadow);
            elementSearch.PropertyItemVisible.Value = settings.SearchVisible;
            // The search box color and search border color take explicit RGB values instead of
            // named colors; these must match whatever the search part expects as its neutral look.
            elementSearch.PropertyItemSearchColor.Value = NGColor.ConvertWebColorToRGB(settings.SearchSearchColor, Color.FromRgb(68, 68, 68));
            elementSearch.PropertyItemSearchBorderColor.Value = NGColor.ConvertWebColorToRGB(settings.SearchSearchBorderColor, Color.FromRgb(238, 238, 238));
            elementSearch.PropertyItemSearchBackground.Value = new NGBackground(settings.SearchSearchBackground);
            elementSearch.PropertyItemSearchBorderWidth.Value = new NGMargin(settings.SearchSearchBorderWidth);
            elementSearch.PropertyItemSearchRoundedCorners.Value = new NGRoundedCorners(settings.SearchSearchRoundedCorners);
            elementSearch.PropertyItemSearchStyle.Value = settings.SearchSearchStyle;
            elementCommon.PropertyItemBackground.Value = new NGBackground(settings.CommonBackground);
            elementCommon.PropertyItemBorderColor.Value = NGColor.ConvertWebColorToRGB(settings.CommonBorderColor, Colors.LightGray);
            elementCommon.PropertyItemBorderWidth.Value = new NGMargin(settings.CommonBorderWidth);
            elementCommon.PropertyItemMargin.Value = new NGMargin(settings.CommonMargin);
            elementCommon.PropertyItemPadding.Value = new NGMargin(settings.CommonPadding);
            elementCommon.PropertyItemRoundedCorners.Value = new NGRoundedCorners(settings.CommonRoundedCorners);
            elementCommon.PropertyItemShadow.Value = new NGShadow(settings.CommonShadow);
            elementCommon.PropertyItemVisible.Value = settings.CommonVisible;
            elementCommon.PropertyItemCommonFontPages.Value = new NGFont(settings.CommonFontPages);
            elementCommon.PropertyItemCommonFontFolders.Value = new NGFont(settings.CommonFontFolders);
            elementCommon.PropertyItemNavigationPadding.Value = new NGMargin(settings.CommonNavPadding);
            elementCommon.PropertyItemCommonStyle.Value = settings.CommonStyle;
            // Update runs after all values are assigned, so the main border reflects the loaded
            // background, padding and width. Only then is the outer border shown, which also
            // reveals the control the first time.
            Update();
            borderOuter.Visibility = Visibility.Visible;
        }

        /// <summary>
        /// The inverse of LoadFromSettings, and the two must list the same fields. Typed values are
        /// serialized with ToString, colors with ConvertRGBToWebColor, and booleans, picture, width
        /// and styles are copied as they are. A field added to one method but not the other would
        /// either never be saved or never be restored.
        /// </summary>
        internal void SaveToSettings(NGPluginLayoutPhoneSettings settings)
        {
            // Width is written as the raw resolution value, not the border width that Update
            // computes from it.
            settings.Background = CommonProperties.PropertyItemBackground.Value.ToString();
            settings.Width = CommonProperties.PropertyItemResolution.Value;
            settings.Padding = CommonProperties.PropertyItemPadding.Value.ToString();
            settings.ChooseBackground = elementChoose.PropertyItemBackground.Value.ToString();
            settings.ChooseBorderColor = NGColor.ConvertRGBToWebColor(elementChoose.PropertyItemBorderColor.Value);
            settings.ChooseBorderWidth = elementChoose.PropertyItemBorderWidth.Value.ToString();
            settings.ChooseMargin = elementChoose.PropertyItemMargin.Value.ToString();
            settings.ChoosePadding = elementChoose.PropertyItemPadding.Value.ToString();
            settings.ChooseRoundedCorners = elementChoose.PropertyItemRoundedCorners.Value.ToString();
            settings.ChooseShadow = elementChoose.PropertyItemShadow.Value.ToString();
            settings.ChooseVisible = elementChoose.PropertyItemVisible.Value;
            settings.ChooseFontText = elementChoose.PropertyItemChooseFontText.Value.ToString();
            settings.ChooseFontLink = elementChoose.PropertyItemChooseFontLink.Value.ToString();
            settings.ChooseMarginLink = elementChoose.PropertyItemChooseMargin.Value.ToString();
            settings.ChoosePaddingLink = elementChoose.PropertyItemChoosePadding.Value.ToString();
            settings.ChooseBackgroundLink = elementChoose.PropertyItemChooseBackground.Value.ToString();
            settings.ChooseBorderColorLink = NGColor.ConvertRGBToWebColor(elementChoose.PropertyItemChooseBorderColor.Value);
            settings.ChooseBorderWidthLink = elementChoose.PropertyItemChooseBorderWidth.Value.ToString();
            settings.ChooseRoundedCornersLink = elementChoose.PropertyItemChooseRoundedCorners.Value.ToString();
            settings.ContentBackground = elementContent.PropertyItemBackground.Value.ToString();
            settings.ContentBorderBreadcrumbs = NGColor.ConvertRGBToWebColor(elementContent.PropertyItemBorderBreadcrumbs.Value);
            settings.ContentBorderColor = NGColor.ConvertRGBToWebColor(elementContent.PropertyItemBorderColor.Value);
            settings.ContentBorderWidth = elementContent.PropertyItemBorderWidth.Value.ToString();
            settings.ContentMargin = elementContent.PropertyItemMargin.Value.ToString();
            settings.ContentPadding = elementContent.PropertyItemPadding.Value.ToString();
            settings.ContentRoundedCorners = elementContent.PropertyItemRoundedCorners.Value.ToString();
            settings.ContentShadow = elementContent.PropertyItemShadow.Value.ToString();
            settings.ContentShowBreadcrumbs = elementContent.PropertyItemShowBreadcrumbs.Value;
            settings.ContentSubNav = elementContent.PropertyItemSubNavigation.Value;
            settings.RightBackground = elementSidebarRight.PropertyItemBackground.Value.ToString();
            settings.RightBorderColor = NGColor.ConvertRGBToWebColor(elementSidebarRight.PropertyItemBorderColor.Value);
            settings.RightBorderWidth = elementSidebarRight.PropertyItemBorderWidth.Value.ToString();
            settings.RightMargin = elementSidebarRight.PropertyItemMargin.Value.ToString();
            settings.RightPadding = elementSidebarRight.PropertyItemPadding.Value.ToString();
            settings.RightRoundedCorners = elementSidebarRight.PropertyItemRoundedCorners.Value.ToString();
            settings.RightShadow = elementSidebarRight.PropertyItemShadow.Value.ToString();
            settings.RightVisible = elementSidebarRight.PropertyItemVisible.Value;
            settings.LeftBackground = elementSidebarLeft.PropertyItemBackground.Value.ToString();
            settings.LeftBorderColor = NGColor.ConvertRGBToWebColor(elementSidebarLeft.PropertyItemBorderColor.Value);
            settings.LeftBorderWidth = elementSidebarLeft.PropertyItemBorderWidth.Value.ToString();
            settings.LeftMargin = elementSidebarLeft.PropertyItemMargin.Value.ToString();
            settings.LeftPadding = elementSidebarLeft.PropertyItemPadding.Value.ToString();
            settings.LeftRoundedCorners = elementSidebarLeft.PropertyItemRoundedCorners.Value.ToString();
            settings.LeftShadow = elementSidebarLeft.PropertyItemShadow.Value.ToString();
            settings.LeftVisible = elementSidebarLeft.PropertyItemVisible.Value;
            settings.EyecatcherBackground = elementEyecatcher.PropertyItemBackground.Value.ToString();
            settings.EyecatcherBorderColor = NGColor.ConvertRGBToWebColor(elementEyecatcher.PropertyItemBorderColor.Value);
            settings.EyecatcherBorderWidth = elementEyecatcher.PropertyItemBorderWidth.Value.ToString();
            settings.EyecatcherMargin = elementEyecatcher.PropertyItemMargin.Value.ToString();
            settings.EyecatcherPadding = elementEyecatcher.PropertyItemPadding.Value.ToString();
            settings.EyecatcherPicture = elementEyecatcher.PropertyItemPicture.Value;
            settings.EyecatcherRoundedCorners = elementEyecatcher.PropertyItemRoundedCorners.Value.ToString();
            settings.EyecatcherShadow = elementEyecatcher.PropertyItemShadow.Value.ToString();
            settings.EyecatcherVisible = elementEyecatcher.PropertyItemVisible.Value;
            settings.FooterBackground = elementFooter.PropertyItemBackground.Value.ToString();
            settings.FooterBorderColor = NGColor.ConvertRGBToWebColor(elementFooter.PropertyItemBorderColor.Value);
            settings.FooterBorderWidth = elementFooter.PropertyItemBorderWidth.Value.ToString();
            settings.FooterMargin = elementFooter.PropertyItemMargin.Value.ToString();
            settings.FooterPadding = elementFooter.PropertyItemPadding.Value.ToString();
            settings.FooterRoundedCorners = elementFooter.PropertyItemRoundedCorners.Value.ToString();
            settings.FooterShadow = elementFooter.PropertyItemShadow.Value.ToString();
            settings.FooterVisible = elementFooter.PropertyItemVisible.Value;
            settings.HeaderBackground = elementHeader.PropertyItemBackground.Value.ToString();
            settings.HeaderBorderColor = NGColor.ConvertRGBToWebColor(elementHeader.PropertyItemBorderColor.Value);
            settings.HeaderBorderWidth = elementHeader.PropertyItemBorderWidth.Value.ToString();
            settings.HeaderMargin = elementHeader.PropertyItemMargin.Value.ToString();
            settings.HeaderPadding = elementHeader.PropertyItemPadding.Value.ToString();
            settings.HeaderRoundedCorners = elementHeader.PropertyItemRoundedCorners.Value.ToString();
            settings.HeaderShadow = elementHeader.PropertyItemShadow.Value.ToString();
            settings.HeaderVisible = elementHeader.PropertyItemVisible.Value;
            settings.NavBackground = elementNavigation.PropertyItemBackground.Value.ToString();
            settings.NavBorderColor = NGColor.ConvertRGBToWebColor(elementNavigation.PropertyItemBorderColor.Value);
            settings.NavBorderWidth = elementNavigation.PropertyItemBorderWidth.Value.ToString();
            settings.NavMargin = elementNavigation.PropertyItemMargin.Value.ToString();
            settings.NavPadding = elementNavigation.PropertyItemPadding.Value.ToString();
            settings.NavRoundedCorners = elementNavigation.PropertyItemRoundedCorners.Value.ToString();
            settings.NavShadow = elementNavigation.PropertyItemShadow.Value.ToString();
            settings.NavVisible = elementNavigation.PropertyItemVisible.Value;
            settings.NavFont = elementNavigation.PropertyItemNavigationFont.Value.ToString();
            settings.NavStyle = elementNavigation.PropertyItemNavigationStyle.Value;
            settings.NavSeparator = elementNavigation.PropertyItemNavigationSeparator.Value.ToString();
            settings.NavNavPadding = elementNavigation.PropertyItemNavigationPadding.Value.ToString();
            settings.NavShowNav = elementNavigation.PropertyItemShowNavigation.Value;
            settings.NavShowNavStyle = elementNavigation.PropertyItemShowNavigationStyle.Value;
            settings.SearchBackground = elementSearch.PropertyItemBackground.Value.ToString();
            settings.SearchBorderColor = NGColor.ConvertRGBToWebColor(elementSearch.PropertyItemBorderColor.Value);
            settings.SearchBorderWidth = elementSearch.PropertyItemBorderWidth.Value.ToString();
            settings.SearchMargin = elementSearch.PropertyItemMargin.Value.ToString();
            settings.SearchPadding = elementSearch.PropertyItemPadding.Value.ToString();
            settings.SearchRoundedCorners = elementSearch.PropertyItemRoundedCorners.Value.ToString();
            settings.SearchShadow = elementSearch.PropertyItemShadow.Value.ToString();
            settings.SearchVisible = elementSearch.PropertyItemVisible.Value;
            settings.SearchSearchColor = NGColor.ConvertRGBToWebColor(elementSearch.PropertyItemSearchColor.Value);
            settings.SearchSearchBorderColor = NGColor.ConvertRGBToWebColor(elementSearch.PropertyItemSearchBorderColor.Value);
            settings.SearchSearchBackground = elementSearch.PropertyItemSearchBackground.Value.ToString();
            settings.SearchSearchBorderWidth = elementSearch.PropertyItemSearchBorderWidth.Value.ToString();
            settings.SearchSearchRoundedCorners = elementSearch.PropertyItemSearchRoundedCorners.Value.ToString();
            settings.SearchSearchStyle = elementSearch.PropertyItemSearchStyle.Value;
            settings.CommonBackground = elementCommon.PropertyItemBackground.Value.ToString();
            settings.CommonBorderColor = NGColor.ConvertRGBToWebColor(elementCommon.PropertyItemBorderColor.Value);
            settings.CommonBorderWidth = elementCommon.PropertyItemBorderWidth.Value.ToString();
            settings.CommonMargin = elementCommon.PropertyItemMargin.Value.ToString();
            settings.CommonPadding = elementCommon.PropertyItemPadding.Value.ToString();
            settings.CommonRoundedCorners = elementCommon.PropertyItemRoundedCorners.Value.ToString();
            settings.CommonShadow = elementCommon.PropertyItemShadow.Value.ToString();
            settings.CommonVisible = elementCommon.PropertyItemVisible.Value;
            settings.CommonFontPages = elementCommon.PropertyItemCommonFontPages.Value.ToString();
            settings.CommonFontFolders = elementCommon.PropertyItemCommonFontFolders.Value.ToString();
            settings.CommonNavPadding = elementCommon.PropertyItemNavigationPadding.Value.ToString();
            settings.CommonStyle = elementCommon.PropertyItemCommonStyle.Value;
        }

        /// <summary>
        /// Asks for a layout file, starting in the folder remembered under the "nglayoutphone" key.
        /// It loads the file into a fresh settings object with the version string "1.0" and then
        /// applies it. The remembered folder is updated before loading, so even a failed open
        /// changes it. A file format error and any other exception each show their own message with
        /// only the file name. Cancelling the dialog does nothing.
        /// </summary>
        public void Open()
        {
            OpenFileDialog dialog = new OpenFileDialog();
            // Extension, filter, title and message texts all come from resources found through
            // this element, so those keys must be reachable from here.
            dialog.DefaultExt = (string)FindResource("extensionLayout");
            dialog.Filter = (string)FindResource("filterLayout");
            dialog.InitialDirectory = NGUserPaths.Instance["nglayoutphone"];
            dialog.Title = (string)FindResource("openLayout");
            dialog.CheckFileExists = true;
            // ShowDialog returns a nullable bool; comparing with true treats both false and null
            // as cancel.
            if (dialog.ShowDialog(NGUI.GetParentWindow(this)) == true)
            {
                NGUserPaths.Instance["nglayoutphone"] = Path.GetDirectoryName(dialog.FileName);
                NGPluginLayoutPhoneSettings loadedSettings = new NGPluginLayoutPhoneSettings();
                try
                {
                    // Reading into a separate settings object means a failure while reading leaves
                    // the parts unchanged; only a failure inside LoadFromSettings can leave them
                    // partly updated.
                    SettingsController.LoadFromFile(dialog.FileName, loadedSettings, "1.0");
                    LoadFromSettings(loadedSettings);
                }
                catch (NGIllegalFileFormatException)
                {
                    MessageBox.Show(string.Format((string)FindResource("errorOpenLayoutIllegalFormat"), Path.GetFileName(dialog.FileName)), (string)FindResource("openLayout"), MessageBoxButton.OK, MessageBoxImage.Exclamation);
                }
                catch (Exception)
                {
                    MessageBox.Show(string.Format((string)FindResource("errorOpenLayout"), Path.GetFileName(dialog.FileName)), (string)FindResource("openLayout"), MessageBoxButton.OK, MessageBoxImage.Exclamation);
                }
            }
        }

        /// <summary>
        /// Asks for a target file, proposing a default name from resources, and remembers the
        /// chosen folder. It fills a fresh settings object from the parts, then writes it with the
        /// version string "1.0". Any exception from either step shows one generic message without
        /// the file name. Cancelling the dialog does nothing.
        /// </summary>
        public void Save()
        {
            SaveFileDialog dialog = new SaveFileDialog();
            dialog.DefaultExt = (string)FindResource("extensionLayout");
            dialog.Filter = (string)FindResource("filterLayout");
            dialog.InitialDirectory = NGUserPaths.Instance["nglayoutphone"];
            dialog.Title = (string)FindResource("saveLayout");
            dialog.FileName = (string)FindResource("filenameLayout");
            dialog.ValidateNames = true;
            if (dialog.ShowDialog(NGUI.GetParentWindow(this)) == true)
            {
                NGUserPaths.Instance["nglayoutphone"] = Path.GetDirectoryName(dialog.FileName);
                NGPluginLayoutPhoneSettings settings = new NGPluginLayoutPhoneSettings();
                try
                {
                    // Settings are filled before the write call, so an exception while reading the
                    // parts means SaveToFile is never reached for this attempt.
                    SaveToSettings(settings);
                    SettingsController.SaveToFile(dialog.FileName, settings, "1.0");
                }
                catch
                {
                    MessageBox.Show((string)FindResource("errorSaveLayout"), (string)FindResource("saveLayout"), MessageBoxButton.OK, MessageBoxImage.Exclamation);
                }
            }
        }
    }
}
