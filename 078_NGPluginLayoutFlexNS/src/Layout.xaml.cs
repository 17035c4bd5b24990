/*
 * Edits a page layout in a WPF control whose regions are held as property containers in Items and
 * drawn on a stage. Once the control has loaded, it builds Items and a context menu from them.
 * From then on, each value that CommonProperties reports changed is copied into the selected
 * containers, and Update then recomputes widths, brushes, band lines and row order.
 * LoadFromSettings and SaveToSettings map every container value to and from a settings object, and
 * Open and Save wrap them in file dialogs and SettingsController. grid_SizeChanged sizes the side
 * backgrounds from measured sizes after layout. The first Loaded has to run before Update,
 * LoadFromSettings or SaveToSettings, because all three use the CommonProperties instance that
 * Loaded creates.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Media;
using System.Windows.Shapes;

using Microsoft.Win32;

using System.IO;

using ZalvaRo;
using ZalvaRo.UI;

namespace NGPluginLayoutFlexNS
{
    /// <summary>
    /// Interaction logic for Layout.xaml
    /// </summary>
    public partial class Layout : UserControl
    {
        /// <summary>
        /// Handler shape for SelectedItemChanged; the event args carry the property container
        /// picked in the context menu, as menuItem_Click builds them.
        /// </summary>
        public delegate void SelectedItemChangedEventHandler(object sender, SelectedItemChangedEventArgs e);

        /// <summary>
        /// Registered with bubble routing, so once the event is raised on this control it travels
        /// up the element tree. Any ancestor that adds a handler for SelectedItemChangedEvent
        /// receives it, not only code that subscribes to the event on this control directly.
        /// </summary>
        public static readonly RoutedEvent SelectedItemChangedEvent = EventManager.RegisterRoutedEvent("SelectedItemChanged", RoutingStrategy.Bubble, typeof(SelectedItemChangedEventHandler), typeof(Layout));        
        /// <summary>
        /// CLR wrapper over the routed event: subscribing goes through AddHandler into the
        /// element's routed handler store rather than into a delegate field, so handlers run when
        /// menuItem_Click calls RaiseEvent.
        /// </summary>
        public event SelectedItemChangedEventHandler SelectedItemChanged
        {
            add { AddHandler(SelectedItemChangedEvent, value); }
            remove { RemoveHandler(SelectedItemChangedEvent, value); }
        }
        
        
        /// <summary>
        /// Defaults to null. Loaded binds this property into CommonProperties and into every
        /// BackgroundBrush, so a Session set or replaced later still reaches them through those
        /// bindings.
        /// </summary>
        public static readonly DependencyProperty SessionProperty = DependencyProperty.Register("Session", typeof(NGSession), typeof(Layout), new UIPropertyMetadata(null));        
        /// <summary>
        /// The Category attribute only groups the property under Common Properties in a designer's
        /// property grid; it has no effect at run time.
        /// </summary>
        [Category("Common Properties")]
        public NGSession Session
        {
            get { return (NGSession)GetValue(SessionProperty); }
            set { SetValue(SessionProperty, value); }
        }
        

        /// <summary>
        /// Used by Open and Save for the actual file reading and writing; defaults to null. Both
        /// calls sit inside try blocks, so an unset controller ends in the error message box rather
        /// than escaping the method.
        /// </summary>
        public static readonly DependencyProperty SettingsControllerProperty = DependencyProperty.Register("SettingsController", typeof(NGSettingsController<NGPluginLayoutFlexSettings>), typeof(Layout), new UIPropertyMetadata(null));        
        [Category("Common Properties")]
        public NGSettingsController<NGPluginLayoutFlexSettings> SettingsController
        {
            get { return (NGSettingsController<NGPluginLayoutFlexSettings>)GetValue(SettingsControllerProperty); }
            set { SetValue(SettingsControllerProperty, value); }
        }


        /// <summary>
        /// Smallest page width that fits both sidebars, the content margins and 100 more pixels.
        /// Example: sidebars with TotalWidth 200 and 150 and content margins of 20 give 200 + 150 +
        /// 20 + 100 = 470. Update compares this against the configured page width both to choose
        /// the actual page width and to decide whether the warning image shows.
        /// </summary>
        public int MinimalWidth
        {
            get { return elementSidebarLeft.TotalWidth + elementSidebarRight.TotalWidth + elementContent.TotalMargins + 100; }
        }


        /// <summary>
        /// The metadata default is null and the constructor assigns a new collection, so each
        /// Layout instance gets its own list; a collection given as the metadata default would be
        /// one object shared by every instance.
        /// </summary>
        public static readonly DependencyProperty ItemsProperty = DependencyProperty.Register("Items", typeof(ObservableCollection<IPropertyItemContainer>), typeof(Layout), new UIPropertyMetadata(null));        
        /// <summary>
        /// Ordered list of all property containers: Loaded fills it, the context menu is built from
        /// it in the same order, and handleValueChanged walks it to spread edits.
        /// </summary>
        public ObservableCollection<IPropertyItemContainer> Items
        {
            get{ return (ObservableCollection<IPropertyItemContainer>)GetValue(ItemsProperty); }
            set { SetValue(ItemsProperty, value); }
        }
        

        /// <summary>
        /// Registered with a default of true, so the property reads true until something assigns or
        /// binds it.
        /// </summary>
        public static readonly DependencyProperty ShowLabelsProperty = DependencyProperty.Register("ShowLabels", typeof(bool), typeof(Layout), new UIPropertyMetadata(true));        
        [Category("Common Properties")]
        public bool ShowLabels
        {
            get { return (bool)GetValue(ShowLabelsProperty); }
            set { SetValue(ShowLabelsProperty, value); }
        }
        

        /// <summary>
        /// Null until the first Loaded creates it; the null check at the top of Loaded relies on
        /// this to run its setup only once. Update, LoadFromSettings and SaveToSettings all
        /// dereference it, so none of them may run before that first Loaded.
        /// </summary>
        public CommonProperties CommonProperties;
        
        /// <summary>
        /// Brush source for borderStage: Update writes the common background into it, and
        /// BindToBackgroundBrush binds the border's Background to its Brush property, so the border
        /// follows every change.
        /// </summary>
        public BackgroundBrush BackgroundBrush = new BackgroundBrush();              
        
        /// <summary>
        /// One brush source per full-width band. Loaded binds each one to its borderPanorama
        /// border, and Update feeds it the Fill value of the matching element.
        /// </summary>
        public BackgroundBrush BackgroundBrushPanoramaNavigation = new BackgroundBrush();
        public BackgroundBrush BackgroundBrushPanoramaEyecatcher = new BackgroundBrush();     
        public BackgroundBrush BackgroundBrushPanoramaHeader = new BackgroundBrush();     
        public BackgroundBrush BackgroundBrushPanoramaContainerMain = new BackgroundBrush();     
        public BackgroundBrush BackgroundBrushPanoramaFooter = new BackgroundBrush();     
        public BackgroundBrush BackgroundBrushPanoramaCommon = new BackgroundBrush();     

        public Layout()
        {
            // Has to come first, because it creates the named elements that the rest of the
            // constructor and the class use.
            InitializeComponent();
            // Replaces the null default before Loaded adds to it; Loaded calls Items.Add without
            // checking for null.
            Items = new ObservableCollection<IPropertyItemContainer>();            
            
            // Hidden keeps the stage's layout space but draws nothing, and the stage stays that
            // way until LoadFromSettings sets it Visible at its end.
            borderStage.Visibility = Visibility.Hidden;            
        }     
        
        /// <summary>
        /// Called through CommonProperties.ValueChanged, the only ValueChanged subscription made in
        /// this class. Copies the changed item into the matching items of the selected containers
        /// and then redraws.
        /// </summary>
        private void handleValueChanged(PropertyItem changedItem)
        {   
            foreach (IPropertyItemContainer itemContainer in Items)
            {           
                // The test is equality with Selected, so containers in any other state,
                // SelectedPrimary among them, are not written to here.
                if (itemContainer.IsSelected==Selectable.Types.Selected)
                {
                    foreach (PropertyItem item in itemContainer.PropertyItems)
                    {
                        // Items are matched by Id, not by reference. Every item with that Id in
                        // every selected container is overwritten through CloneFrom, so several
                        // selected containers sharing a property all take the new value in one
                        // edit.
                        if (item.Id == changedItem.Id) item.CloneFrom(changedItem);                     
                    }   
                }
            }
            
            // Runs once after all copies, and also when no container matched, so the layout is
            // recomputed on every reported change.
            Update();
        }
                
        /// <summary>
        /// Recomputes, from the current property values, the side column visibility, the page and
        /// content widths, every band brush and line, and the row order of navigation and
        /// eyecatcher. The order of steps matters: column visibility comes first because the width
        /// sums below read it.
        /// </summary>
        private void Update()
        {
            // A side column counts as visible when any of its four child elements is visible; the
            // container's own Visible is overwritten with that result on each call.
            elementContainerLeft.Visible = elementSearchLeft.Visible || elementSidebarLeft.Visible || elementNavigationLeft.Visible || elementLogoLeft.Visible;
            elementContainerRight.Visible = elementSearchRight.Visible || elementSidebarRight.Visible || elementNavigationRight.Visible || elementLogoRight.Visible;

            // Example: with MinimalWidth 470 and a configured width of 960, the page is 960 and
            // the warning stays hidden. With a configured width of 400, the page is widened to 470
            // and the warning appears, because 470 > 400.
            int pageWidth = Math.Max(MinimalWidth, CommonProperties.PropertyItemWidth.Value);                 
            // NGUI.BoolToVisibilty turns the comparison into the image's Visibility; the warning
            // shows whenever the configured width is below the minimum, even though pageWidth has
            // already been raised to that minimum.
            imageWidthWarning.Visibility = NGUI.BoolToVisibilty(MinimalWidth > CommonProperties.PropertyItemWidth.Value);
            
            // The eyecatcher gets the full page width, while the content further down gets only
            // what is left after the side columns.
            elementEyecatcher.UpdateTotalWidth(pageWidth);                  
            
            int containerLeftWidth = 0;
            int containerRightWidth = 0;

            // A side column is as wide as its widest child plus its own margins. Example: logo
            // 180, sidebar 200, navigation 0, search 150 and margins 10 give 200 + 10 = 210. A
            // column that is not visible keeps the 0 set above.
            if (elementContainerLeft.Visible) containerLeftWidth = Math.Max(elementLogoLeft.TotalWidth, Math.Max(elementSidebarLeft.TotalWidth, Math.Max(elementNavigationLeft.TotalWidth, elementSearchLeft.TotalWidth))) + elementContainerLeft.TotalMargins;            
            if (elementContainerRight.Visible) containerRightWidth = Math.Max(elementLogoRight.TotalWidth, Math.Max(elementSidebarRight.TotalWidth, Math.Max(elementNavigationRight.TotalWidth, elementSearchRight.TotalWidth))) + elementContainerRight.TotalMargins;
            
            // Width double.NaN is WPF's Auto, so the grid sizes itself to its content; a width of
            // 0 removes the column's space entirely.
            gridLeft.Width = elementContainerLeft.Visible ? double.NaN : 0;
            gridRight.Width = elementContainerRight.Visible ? double.NaN : 0;
		    
            // The content width is what remains of the page. Example: page 960, left column 210,
            // right column 0 and main container margins 20 give 960 − 210 − 0 − 20 = 730.
            elementContent.UpdateTotalWidth(pageWidth - containerLeftWidth - containerRightWidth - elementContainerMain.TotalMargins);

            // Background Stage
			BackgroundBrush.Background = CommonProperties.PropertyItemBackground.Value;
									
            // Background Container Main           
            fillLeft.Fill = new SolidColorBrush(elementContainerLeft.PropertyItemFillColor.Value);
            // fillLeft and fillRight get new solid brushes from each side container's fill color,
            // and edgeLeft and edgeRight from its edge color, on every call. Whether these shapes
            // are shown at all is decided in grid_SizeChanged, not here.
            fillRight.Fill = new SolidColorBrush(elementContainerRight.PropertyItemFillColor.Value);
            edgeLeft.Fill = new SolidColorBrush(elementContainerLeft.PropertyItemEdgeColor.Value);
            edgeRight.Fill = new SolidColorBrush(elementContainerRight.PropertyItemEdgeColor.Value);

			// Panorama Stage Navigation
			BackgroundBrushPanoramaNavigation.Background = elementNavigation.PropertyItemFill.Value;	
            // Each band repeats the same three steps: its fill goes into its BackgroundBrush, and
            // its top and bottom line values are copied onto separate line elements. The blocks
            // below do the same for eyecatcher, header, main container, footer and common.
            lineTopNavigation.Value = elementNavigation.PropertyItemLineTop.Value;
            lineBottomNavigation.Value = elementNavigation.PropertyItemLineBottom.Value;
	            
            BackgroundBrushPanoramaEyecatcher.Background = elementEyecatcher.PropertyItemFill.Value;	
            lineTopEyecatcher.Value = elementEyecatcher.PropertyItemLineTop.Value;
            lineBottomEyecatcher.Value = elementEyecatcher.PropertyItemLineBottom.Value;
					
			BackgroundBrushPanoramaHeader.Background = elementHeader.PropertyItemFill.Value;	
            lineTopHeader.Value = elementHeader.PropertyItemLineTop.Value;
            lineBottomHeader.Value = elementHeader.PropertyItemLineBottom.Value;
					
			BackgroundBrushPanoramaContainerMain.Background = elementContainerMain.PropertyItemFill.Value;	
            lineTopContainerMain.Value = elementContainerMain.PropertyItemLineTop.Value;
            lineBottomContainerMain.Value = elementContainerMain.PropertyItemLineBottom.Value;
						
			BackgroundBrushPanoramaFooter.Background = elementFooter.PropertyItemFill.Value;	
            lineTopFooter.Value = elementFooter.PropertyItemLineTop.Value;
            lineBottomFooter.Value = elementFooter.PropertyItemLineBottom.Value;
		
			BackgroundBrushPanoramaCommon.Background = elementCommon.PropertyItemFill.Value;	
            lineTopCommon.Value = elementCommon.PropertyItemLineTop.Value;
            lineBottomCommon.Value = elementCommon.PropertyItemLineBottom.Value;           
	
	        // Navigation
	        if(elementNavigation.PropertyItemPosition.Value == "above" || elementNavigation.PropertyItemPosition.Value == "fixed")
	        {
	            // Rows 0 to 5 hold two stacked bands, each made of top line, fill border plus
	            // element, and bottom line. For "above" or "fixed", navigation takes rows 0–2 and
	            // the eyecatcher rows 3–5. Border and element share the middle row, so the fill
	            // lies behind the element.
	            Grid.SetRow( lineTopNavigation, 0);
	            Grid.SetRow( borderPanoramaNavigation, 1);
	            Grid.SetRow( elementNavigation, 1);
	            Grid.SetRow( lineBottomNavigation, 2);
	            Grid.SetRow( lineTopEyecatcher, 3);
	            Grid.SetRow( borderPanoramaEyecatcher, 4);
	            Grid.SetRow( elementEyecatcher, 4);
	            Grid.SetRow( lineBottomEyecatcher, 5);
	        }
	        else
	        {
	            // The string comparison above is exact and case-sensitive, so any other value,
	            // null included, lands here and swaps the bands: eyecatcher on rows 0–2,
	            // navigation on rows 3–5.
	            Grid.SetRow( lineTopNavigation, 3);
	            Grid.SetRow( borderPanoramaNavigation, 4);
	            Grid.SetRow( elementNavigation, 4);
	            Grid.SetRow( lineBottomNavigation, 5); 
	            Grid.SetRow( lineTopEyecatcher, 0);
	            Grid.SetRow( borderPanoramaEyecatcher, 1);
	            Grid.SetRow( elementEyecatcher, 1);
	            Grid.SetRow( lineBottomEyecatcher, 2);  
	        } 
        }    
                
        // Binds border background to backgroundBrush
        private void BindToBackgroundBrush(DependencyObject control, BackgroundBrush backgroundBrush)
        {           
            // The first binding keeps the brush object's Session equal to this control's Session,
            // including later changes.
            Binding myBinding1 = new Binding("Session");
			myBinding1.Source = this;
			BindingOperations.SetBinding(backgroundBrush, BackgroundBrush.SessionProperty, myBinding1);
				            
            // The source is the brush object itself with path Brush, so the target's
            // Border.Background follows that property. Loaded passes each BackgroundBrush field
            // exactly once, so each one drives a single border.
            Binding myBinding2 = new Binding("Brush");
			myBinding2.Source = backgroundBrush;
			BindingOperations.SetBinding(control, Border.BackgroundProperty, myBinding2);
        }  
                
        /// <summary>
        /// Builds the property containers once the control is loaded, because Session and the named
        /// elements are needed first. The order items are added to Items sets both the order of the
        /// context menu and the order handleValueChanged walks. A later Loaded (the control
        /// unloaded and shown again) keeps what the first one built.
        /// </summary>
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            if (CommonProperties != null) return;
            // Session is passed to the constructor at this moment and is also bound below, so the
            // instance gets both the current value and later changes.
            CommonProperties = new CommonProperties(Session);
            // Added first, so it becomes the first context-menu entry and the first container
            // handleValueChanged visits.
            Items.Add(CommonProperties);
            
			// The edit path into the layout: a change reported here reaches handleValueChanged,
			// which copies it into the selected containers and calls Update.
			CommonProperties.ValueChanged += handleValueChanged;
			
            Binding myBinding = new Binding("Session");
			myBinding.Source = this;
			BindingOperations.SetBinding(CommonProperties, CommonProperties.SessionProperty, myBinding);
			
			// Seven border and brush pairs: the stage itself and the six bands whose fills Update
			// writes.
			BindToBackgroundBrush(borderStage, BackgroundBrush);
			BindToBackgroundBrush(borderPanoramaNavigation, BackgroundBrushPanoramaNavigation);
            BindToBackgroundBrush(borderPanoramaEyecatcher, BackgroundBrushPanoramaEyecatcher);
			BindToBackgroundBrush(borderPanoramaHeader, BackgroundBrushPanoramaHeader);
			BindToBackgroundBrush(borderPanoramaContainerMain, BackgroundBrushPanoramaContainerMain);
			BindToBackgroundBrush(borderPanoramaFooter, BackgroundBrushPanoramaFooter);
			BindToBackgroundBrush(borderPanoramaCommon, BackgroundBrushPanoramaCommon);
			
			// Containers are added in page order: top bands, main container, left group, content,
			// right group, then footer and common. Each container is added once; adding one twice
			// would give two menu entries and two visits in handleValueChanged.
			Items.Add(elementNavigation);
            Items.Add(elementEyecatcher);
            Items.Add(elementHeader);
            Items.Add(elementContainerMain);
                        
            // Within each side group the container comes before its children, so its menu entry
            // precedes theirs; each entry's text margin is taken from the container's Indent
            // below.
            Items.Add(elementContainerLeft);
            Items.Add(elementLogoLeft);
            Items.Add(elementSearchLeft);
            Items.Add(elementNavigationLeft);
            Items.Add(elementSidebarLeft);
            
            Items.Add(elementContent);
            
            Items.Add(elementContainerRight);
            Items.Add(elementLogoRight);
            Items.Add(elementSearchRight); 
            Items.Add(elementNavigationRight);
            Items.Add(elementSidebarRight);
            
            Items.Add(elementFooter);            
            Items.Add(elementCommon);

            // Runs after every Add, so the menu holds exactly one entry per container, in Items
            // order. Tag keeps the container so that menuItem_Click and Grid_ContextMenuOpening
            // can read it back.
            foreach(IPropertyItemContainer itemContainer in Items)
            {
                MenuItem item = new MenuItem();

                TextBlock textBlock = new TextBlock();
                // Caption and Indent are read only once, here; a later change to either does not
                // update the menu text.
                textBlock.Text = itemContainer.Caption;
                textBlock.Margin = itemContainer.Indent;

                item.Header = textBlock;
                item.Tag = itemContainer;

                // All entries share one click handler, which tells them apart by their Tag.
                item.Click += menuItem_Click;

                contextMenu.Items.Add(item);
            }                                               
        }

        private void menuItem_Click(object sender, RoutedEventArgs e)
        {
            // Raises SelectedItemChanged from this control with the container stored in the
            // clicked entry's Tag. Both casts depend on the sender being one of the MenuItems
            // built in Loaded, whose Tag is set to a container there.
            RaiseEvent( new SelectedItemChangedEventArgs(SelectedItemChangedEvent, (IPropertyItemContainer)((MenuItem)sender).Tag));
        }

        /// <summary>
        /// Refreshes the check mark and color of every entry each time the menu is about to open,
        /// because selection and visibility can change between openings. Entries whose Tag is not a
        /// container keep their state.
        /// </summary>
        private void Grid_ContextMenuOpening(object sender, ContextMenuEventArgs e)
        {
            foreach (MenuItem item in contextMenu.Items)
            {
                IPropertyItemContainer itemContainer = item.Tag as IPropertyItemContainer;

                if (itemContainer != null)
                {
                    // Only SelectedPrimary shows a check mark; Selected alone does not. Containers
                    // that are not visible stay clickable but are drawn in gray.
                    item.IsChecked = itemContainer.IsSelected == Selectable.Types.SelectedPrimary;
                    item.Foreground = itemContainer.Visible ? Brushes.Black : Brushes.Gray;
                }
            }
        }
        
        /// <summary>
        /// Copies a settings object onto every element's property items and then shows the stage.
        /// Strings are turned into values by the NGBackground, NGMargin, NGRoundedCorners, NGShadow
        /// and NGLine constructors, and colors go through NGColor.ConvertWebColorToRGB with a
        /// per-field second argument. Booleans, numbers and plain strings are copied unchanged.
        /// Each field read here has a matching write in SaveToSettings, so a new setting needs a
        /// line in both methods.
        /// </summary>
        public void LoadFromSettings(NGPluginLayoutFlexSettings settings)
        {
           	// Page-wide values come first (background, centering, width, margin and caption
           	// position), and they live on CommonProperties rather than on a named element. This
           	// first line already needs Loaded to have run.
           	CommonProperties.PropertyItemBackground.Value = new NGBackground(settings.Background);
   			CommonProperties.PropertyItemCenterLayout.Value = settings.Center;
   			CommonProperties.PropertyItemWidth.Value = settings.Width;
   			CommonProperties.PropertyItemMargin.Value = new NGMargin(settings.Margin);
   			CommonProperties.PropertyItemCaptionPosition.Value = settings.CaptionPosition;
   			// Content block: the breadcrumbs border color takes Transparent as its second
   			// argument, while the ordinary border color takes LightGray like the other elements.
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
   			// Eyecatcher block; its Fill and its top and bottom lines feed the eyecatcher band
   			// that Update paints.
   			elementEyecatcher.PropertyItemBackground.Value = new NGBackground(settings.EyecatcherBackground);
   			elementEyecatcher.PropertyItemBorderColor.Value = NGColor.ConvertWebColorToRGB(settings.EyecatcherBorderColor, Colors.LightGray);
   			elementEyecatcher.PropertyItemBorderWidth.Value = new NGMargin(settings.EyecatcherBorderWidth);
   			elementEyecatcher.PropertyItemMargin.Value = new NGMargin(settings.EyecatcherMargin);
   			elementEyecatcher.PropertyItemPadding.Value = new NGMargin(settings.EyecatcherPadding);
   			elementEyecatcher.PropertyItemEyecatcher.Value = settings.EyecatcherEyecatcher;
   			elementEyecatcher.PropertyItemRoundedCorners.Value = new NGRoundedCorners(settings.EyecatcherRoundedCorners);
   			elementEyecatcher.PropertyItemShadow.Value = new NGShadow(settings.EyecatcherShadow);
   			elementEyecatcher.PropertyItemVisible.Value = settings.EyecatcherVisible;
   			elementEyecatcher.PropertyItemFill.Value = new NGBackground(settings.EyecatcherFill);
   			elementEyecatcher.PropertyItemLineTop.Value = new NGLine(settings.EyecatcherLineTop);
   			elementEyecatcher.PropertyItemLineBottom.Value = new NGLine(settings.EyecatcherLineBottom);
   			// Footer block, with the same shape as the eyecatcher: box settings plus Visible, Fill
   			// and the two band lines.
   			elementFooter.PropertyItemBackground.Value = new NGBackground(settings.FooterBackground);
   			elementFooter.PropertyItemBorderColor.Value = NGColor.ConvertWebColorToRGB(settings.FooterBorderColor, Colors.LightGray);
   			elementFooter.PropertyItemBorderWidth.Value = new NGMargin(settings.FooterBorderWidth);
   			elementFooter.PropertyItemMargin.Value = new NGMargin(settings.FooterMargin);
   			elementFooter.PropertyItemPadding.Value = new NGMargin(settings.FooterPadding);
   			elementFooter.PropertyItemRoundedCorners.Value = new NGRoundedCorners(settings.FooterRoundedCorners);
   			elementFooter.PropertyItemShadow.Value = new NGShadow(settings.FooterShadow);
   			elementFooter.PropertyItemVisible.Value = settings.FooterVisible;
   			elementFooter.PropertyItemFill.Value = new NGBackground(settings.FooterFill);
   			elementFooter.PropertyItemLineTop.Value = new NGLine(settings.FooterLineTop);
   			elementFooter.PropertyItemLineBottom.Value = new NGLine(settings.FooterLineBottom);
   			// Header block, again with box settings, Visible, Fill and band lines.
   			elementHeader.PropertyItemBackground.Value = new NGBackground(settings.HeaderBackground);
   			elementHeader.PropertyItemBorderColor.Value = NGColor.ConvertWebColorToRGB(settings.HeaderBorderColor, Colors.LightGray);
   			elementHeader.PropertyItemBorderWidth.Value = new NGMargin(settings.HeaderBorderWidth);
   			elementHeader.PropertyItemMargin.Value = new NGMargin(settings.HeaderMargin);
   			elementHeader.PropertyItemPadding.Value = new NGMargin(settings.HeaderPadding);
   			elementHeader.PropertyItemRoundedCorners.Value = new NGRoundedCorners(settings.HeaderRoundedCorners);
   			elementHeader.PropertyItemShadow.Value = new NGShadow(settings.HeaderShadow);
   			elementHeader.PropertyItemVisible.Value = settings.HeaderVisible;
   			elementHeader.PropertyItemFill.Value = new NGBackground(settings.HeaderFill);
   			elementHeader.PropertyItemLineTop.Value = new NGLine(settings.HeaderLineTop);
   			elementHeader.PropertyItemLineBottom.Value = new NGLine(settings.HeaderLineBottom);
   			// Navigation block; NavPosition is copied as a raw string, and Update compares it
   			// exactly against "above" and "fixed" to choose the row order.
   			elementNavigation.PropertyItemPosition.Value = settings.NavPosition;
   			elementNavigation.PropertyItemBackground.Value = new NGBackground(settings.NavBackground);
   			elementNavigation.PropertyItemBorderColor.Value = NGColor.ConvertWebColorToRGB(settings.NavBorderColor, Colors.LightGray);
   			elementNavigation.PropertyItemBorderWidth.Value = new NGMargin(settings.NavBorderWidth);
   			elementNavigation.PropertyItemMargin.Value = new NGMargin(settings.NavMargin);
   			elementNavigation.PropertyItemPadding.Value = new NGMargin(settings.NavPadding);
   			elementNavigation.PropertyItemRoundedCorners.Value = new NGRoundedCorners(settings.NavRoundedCorners);
   			elementNavigation.PropertyItemShadow.Value = new NGShadow(settings.NavShadow);
   			elementNavigation.PropertyItemVisible.Value = settings.NavVisible;
   			elementNavigation.PropertyItemNavigationHorizontal.Value = settings.NavNavigationHorizontal;
   			elementNavigation.PropertyItemFill.Value = new NGBackground(settings.NavFill);
   			elementNavigation.PropertyItemLineTop.Value = new NGLine(settings.NavLineTop);
   			elementNavigation.PropertyItemLineBottom.Value = new NGLine(settings.NavLineBottom);
   			// Left logo block: Logo and Width on top of the usual box settings. Its Visible is one
   			// of the four that Update combines into the left column's visibility.
   			elementLogoLeft.PropertyItemLogo.Value = settings.LogoLeftLogo;
   			elementLogoLeft.PropertyItemBackground.Value = new NGBackground(settings.LogoLeftBackground);
   			elementLogoLeft.PropertyItemBorderColor.Value = NGColor.ConvertWebColorToRGB(settings.LogoLeftBorderColor, Colors.LightGray);
   			elementLogoLeft.PropertyItemBorderWidth.Value = new NGMargin(settings.LogoLeftBorderWidth);
   			elementLogoLeft.PropertyItemMargin.Value = new NGMargin(settings.LogoLeftMargin);
   			elementLogoLeft.PropertyItemPadding.Value = new NGMargin(settings.LogoLeftPadding);
   			elementLogoLeft.PropertyItemRoundedCorners.Value = new NGRoundedCorners(settings.LogoLeftRoundedCorners);
   			elementLogoLeft.PropertyItemShadow.Value = new NGShadow(settings.LogoLeftShadow);
   			elementLogoLeft.PropertyItemVisible.Value = settings.LogoLeftVisible;
   			elementLogoLeft.PropertyItemWidth.Value = settings.LogoLeftWidth;
   			// Right logo block, mirroring the left one field for field under the LogoRight names.
   			elementLogoRight.PropertyItemLogo.Value = settings.LogoRightLogo;
   			elementLogoRight.PropertyItemBackground.Value = new NGBackground(settings.LogoRightBackground);
   			elementLogoRight.PropertyItemBorderColor.Value = NGColor.ConvertWebColorToRGB(settings.LogoRightBorderColor, Colors.LightGray);
   			elementLogoRight.PropertyItemBorderWidth.Value = new NGMargin(settings.LogoRightBorderWidth);
   			elementLogoRight.PropertyItemMargin.Value = new NGMargin(settings.LogoRightMargin);
   			elementLogoRight.PropertyItemPadding.Value = new NGMargin(settings.LogoRightPadding);
   			elementLogoRight.PropertyItemRoundedCorners.Value = new NGRoundedCorners(settings.LogoRightRoundedCorners);
   			elementLogoRight.PropertyItemShadow.Value = new NGShadow(settings.LogoRightShadow);
   			elementLogoRight.PropertyItemVisible.Value = settings.LogoRightVisible;
   			elementLogoRight.PropertyItemWidth.Value = settings.LogoRightWidth;
   			// The sidebars read the plain Left* and Right* setting names, with no Sidebar prefix.
   			// These two elements are the ones MinimalWidth adds up.
   			elementSidebarLeft.PropertyItemBackground.Value = new NGBackground(settings.LeftBackground);
   			elementSidebarLeft.PropertyItemBorderColor.Value = NGColor.ConvertWebColorToRGB(settings.LeftBorderColor, Colors.LightGray);
   			elementSidebarLeft.PropertyItemBorderWidth.Value = new NGMargin(settings.LeftBorderWidth);
   			elementSidebarLeft.PropertyItemMargin.Value = new NGMargin(settings.LeftMargin);
   			elementSidebarLeft.PropertyItemPadding.Value = new NGMargin(settings.LeftPadding);
   			elementSidebarLeft.PropertyItemRoundedCorners.Value = new NGRoundedCorners(settings.LeftRoundedCorners);
   			elementSidebarLeft.PropertyItemShadow.Value = new NGShadow(settings.LeftShadow);
   			elementSidebarLeft.PropertyItemVisible.Value = settings.LeftVisible;
   			elementSidebarLeft.PropertyItemWidth.Value = settings.LeftWidth;
   			elementSidebarRight.PropertyItemBackground.Value = new NGBackground(settings.RightBackground);
   			elementSidebarRight.PropertyItemBorderColor.Value = NGColor.ConvertWebColorToRGB(settings.RightBorderColor, Colors.LightGray);
   			elementSidebarRight.PropertyItemBorderWidth.Value = new NGMargin(settings.RightBorderWidth);
   			elementSidebarRight.PropertyItemMargin.Value = new NGMargin(settings.RightMargin);
   			elementSidebarRight.PropertyItemPadding.Value = new NGMargin(settings.RightPadding);
   			elementSidebarRight.PropertyItemRoundedCorners.Value = new NGRoundedCorners(settings.RightRoundedCorners);
   			elementSidebarRight.PropertyItemShadow.Value = new NGShadow(settings.RightShadow);
   			elementSidebarRight.PropertyItemVisible.Value = settings.RightVisible;
   			elementSidebarRight.PropertyItemWidth.Value = settings.RightWidth;
   			// The side navigation elements carry NavigationVertical, while the top navigation
   			// element above carries NavigationHorizontal instead.
   			elementNavigationLeft.PropertyItemBackground.Value = new NGBackground(settings.NavLeftBackground);
   			elementNavigationLeft.PropertyItemBorderColor.Value = NGColor.ConvertWebColorToRGB(settings.NavLeftBorderColor, Colors.LightGray);
   			elementNavigationLeft.PropertyItemBorderWidth.Value = new NGMargin(settings.NavLeftBorderWidth);
   			elementNavigationLeft.PropertyItemMargin.Value = new NGMargin(settings.NavLeftMargin);
   			elementNavigationLeft.PropertyItemPadding.Value = new NGMargin(settings.NavLeftPadding);
   			elementNavigationLeft.PropertyItemRoundedCorners.Value = new NGRoundedCorners(settings.NavLeftRoundedCorners);
   			elementNavigationLeft.PropertyItemShadow.Value = new NGShadow(settings.NavLeftShadow);
   			elementNavigationLeft.PropertyItemVisible.Value = settings.NavLeftVisible;
   			elementNavigationLeft.PropertyItemWidth.Value = settings.NavLeftWidth;
   			elementNavigationLeft.PropertyItemNavigationVertical.Value = settings.NavLeftNavigationVertical;
   			// Search elements have a second set of properties for the search field itself. The
   			// field's text and border colors use fixed RGB values as the second argument instead
   			// of LightGray.
   			elementSearchLeft.PropertyItemBackground.Value = new NGBackground(settings.SearchLeftBackground);
   			elementSearchLeft.PropertyItemBorderColor.Value = NGColor.ConvertWebColorToRGB(settings.SearchLeftBorderColor, Colors.LightGray);
   			elementSearchLeft.PropertyItemBorderWidth.Value = new NGMargin(settings.SearchLeftBorderWidth);
   			elementSearchLeft.PropertyItemMargin.Value = new NGMargin(settings.SearchLeftMargin);
   			elementSearchLeft.PropertyItemPadding.Value = new NGMargin(settings.SearchLeftPadding);
   			elementSearchLeft.PropertyItemRoundedCorners.Value = new NGRoundedCorners(settings.SearchLeftRoundedCorners);
   			elementSearchLeft.PropertyItemShadow.Value = new NGShadow(settings.SearchLeftShadow);
   			elementSearchLeft.PropertyItemVisible.Value = settings.SearchLeftVisible;
   			elementSearchLeft.PropertyItemWidth.Value = settings.SearchLeftWidth;
   			elementSearchLeft.PropertyItemSearchColor.Value = NGColor.ConvertWebColorToRGB(settings.SearchLeftSearchColor, Color.FromRgb(0x44, 0x44, 0x44));
   			elementSearchLeft.PropertyItemSearchBorderColor.Value = NGColor.ConvertWebColorToRGB(settings.SearchLeftSearchBorderColor, Color.FromRgb(0xee, 0xee, 0xee));
   			elementSearchLeft.PropertyItemSearchBackground.Value = new NGBackground(settings.SearchLeftSearchBackground);
   			elementSearchLeft.PropertyItemSearchBorderWidth.Value = new NGMargin(settings.SearchLeftSearchBorderWidth);
   			elementSearchLeft.PropertyItemSearchRoundedCorners.Value = new NGRoundedCorners(settings.SearchLeftSearchRoundedCorners);
   			elementSearchLeft.PropertyItemSearchStyle.Value = settings.SearchLeftSearchStyle;
   			elementNavigationRight.PropertyItemBackground.Value = new NGBackground(settings.NavRightBackground);
   			elementNavigationRight.PropertyItemBorderColor.Value = NGColor.ConvertWebColorToRGB(settings.NavRightBorderColor, Colors.LightGray);
   			elementNavigationRight.PropertyItemBorderWidth.Value = new NGMargin(settings.NavRightBorderWidth);
   			elementNavigationRight.PropertyItemMargin.Value = new NGMargin(settings.NavRightMargin);
   			elementNavigationRight.PropertyItemPadding.Value = new NGMargin(settings.NavRightPadding);
   			elementNavigationRight.PropertyItemRoundedCorners.Value = new NGRoundedCorners(settings.NavRightRoundedCorners);
   			elementNavigationRight.PropertyItemShadow.Value = new NGShadow(settings.NavRightShadow);
   			elementNavigationRight.PropertyItemVisible.Value = settings.NavRightVisible;
   			elementNavigationRight.PropertyItemWidth.Value = settings.NavRightWidth;
   			elementNavigationRight.PropertyItemNavigationVertical.Value = settings.NavRightNavigationVertical;
   			elementSearchRight.PropertyItemBackground.Value = new NGBackground(settings.SearchRightBackground);
   			elementSearchRight.PropertyItemBorderColor.Value = NGColor.ConvertWebColorToRGB(settings.SearchRightBorderColor, Colors.LightGray);
   			elementSearchRight.PropertyItemBorderWidth.Value = new NGMargin(settings.SearchRightBorderWidth);
   			elementSearchRight.PropertyItemMargin.Value = new NGMargin(settings.SearchRightMargin);
   			elementSearchRight.PropertyItemPadding.Value = new NGMargin(settings.SearchRightPadding);
   			elementSearchRight.PropertyItemRoundedCorners.Value = new NGRoundedCorners(settings.SearchRightRoundedCorners);
   			elementSearchRight.PropertyItemShadow.Value = new NGShadow(settings.SearchRightShadow);
   			elementSearchRight.PropertyItemVisible.Value = settings.SearchRightVisible;
   			elementSearchRight.PropertyItemWidth.Value = settings.SearchRightWidth;
   			elementSearchRight.PropertyItemSearchColor.Value = NGColor.ConvertWebColorToRGB(settings.SearchRightSearchColor, Color.FromRgb(0x44, 0x44, 0x44));
   			elementSearchRight.PropertyItemSearchBorderColor.Value = NGColor.ConvertWebColorToRGB(settings.SearchRightSearchBorderColor, Color.FromRgb(0xee, 0xee, 0xee));
   			elementSearchRight.PropertyItemSearchBackground.Value = new NGBackground(settings.SearchRightSearchBackground);
   			elementSearchRight.PropertyItemSearchBorderWidth.Value = new NGMargin(settings.SearchRightSearchBorderWidth);
   			elementSearchRight.PropertyItemSearchRoundedCorners.Value = new NGRoundedCorners(settings.SearchRightSearchRoundedCorners);
   			elementSearchRight.PropertyItemSearchStyle.Value = settings.SearchRightSearchStyle;
   			// Main container: its fill and lines drive its band, and Update subtracts its margins
   			// from the content width.
   			elementContainerMain.PropertyItemBackground.Value = new NGBackground(settings.ContainerMainBackground);
   			elementContainerMain.PropertyItemBorderColor.Value = NGColor.ConvertWebColorToRGB(settings.ContainerMainBorderColor, Colors.LightGray);
   			elementContainerMain.PropertyItemBorderWidth.Value = new NGMargin(settings.ContainerMainBorderWidth);
   			elementContainerMain.PropertyItemMargin.Value = new NGMargin(settings.ContainerMainMargin);
   			elementContainerMain.PropertyItemPadding.Value = new NGMargin(settings.ContainerMainPadding);
   			elementContainerMain.PropertyItemRoundedCorners.Value = new NGRoundedCorners(settings.ContainerMainRoundedCorners);
   			elementContainerMain.PropertyItemShadow.Value = new NGShadow(settings.ContainerMainShadow);
   			elementContainerMain.PropertyItemFill.Value = new NGBackground(settings.ContainerMainFill); 			
   			elementContainerMain.PropertyItemLineTop.Value = new NGLine(settings.ContainerMainLineTop);
   			elementContainerMain.PropertyItemLineBottom.Value = new NGLine(settings.ContainerMainLineBottom);
   			// The side containers have FillColor and EdgeColor instead of a band fill, and Update
   			// turns them into the fillLeft/fillRight and edgeLeft/edgeRight brushes. Both use
   			// Transparent as the second argument.
   			elementContainerLeft.PropertyItemBackground.Value = new NGBackground(settings.ContainerLeftBackground);
   			elementContainerLeft.PropertyItemBorderColor.Value = NGColor.ConvertWebColorToRGB(settings.ContainerLeftBorderColor, Colors.LightGray);
   			elementContainerLeft.PropertyItemBorderWidth.Value = new NGMargin(settings.ContainerLeftBorderWidth);
   			elementContainerLeft.PropertyItemMargin.Value = new NGMargin(settings.ContainerLeftMargin);
   			elementContainerLeft.PropertyItemPadding.Value = new NGMargin(settings.ContainerLeftPadding);
   			elementContainerLeft.PropertyItemRoundedCorners.Value = new NGRoundedCorners(settings.ContainerLeftRoundedCorners);
   			elementContainerLeft.PropertyItemShadow.Value = new NGShadow(settings.ContainerLeftShadow);
   			elementContainerLeft.PropertyItemFillColor.Value = NGColor.ConvertWebColorToRGB(settings.ContainerLeftFill, Colors.Transparent);
   			elementContainerLeft.PropertyItemEdgeColor.Value = NGColor.ConvertWebColorToRGB(settings.ContainerLeftEdge, Colors.Transparent);
   			elementContainerRight.PropertyItemBackground.Value = new NGBackground(settings.ContainerRightBackground);
   			elementContainerRight.PropertyItemBorderColor.Value = NGColor.ConvertWebColorToRGB(settings.ContainerRightBorderColor, Colors.LightGray);
   			elementContainerRight.PropertyItemBorderWidth.Value = new NGMargin(settings.ContainerRightBorderWidth);
   			elementContainerRight.PropertyItemMargin.Value = new NGMargin(settings.ContainerRightMargin);
   			elementContainerRight.PropertyItemPadding.Value = new NGMargin(settings.ContainerRightPadding);
   			elementContainerRight.PropertyItemRoundedCorners.Value = new NGRoundedCorners(settings.ContainerRightRoundedCorners);
   			elementContainerRight.PropertyItemShadow.Value = new NGShadow(settings.ContainerRightShadow);
   			elementContainerRight.PropertyItemFillColor.Value = NGColor.ConvertWebColorToRGB(settings.ContainerRightFill, Colors.Transparent);
   			elementContainerRight.PropertyItemEdgeColor.Value = NGColor.ConvertWebColorToRGB(settings.ContainerRightEdge, Colors.Transparent);
   			// Common block, with box settings, Visible, NavigationCommon and the common band's
   			// fill and lines.
   			elementCommon.PropertyItemBackground.Value = new NGBackground(settings.CommonBackground);
   			elementCommon.PropertyItemBorderColor.Value = NGColor.ConvertWebColorToRGB(settings.CommonBorderColor, Colors.LightGray);
   			elementCommon.PropertyItemBorderWidth.Value = new NGMargin(settings.CommonBorderWidth);
   			elementCommon.PropertyItemMargin.Value = new NGMargin(settings.CommonMargin);
   			elementCommon.PropertyItemPadding.Value = new NGMargin(settings.CommonPadding);
   			elementCommon.PropertyItemRoundedCorners.Value = new NGRoundedCorners(settings.CommonRoundedCorners);
   			elementCommon.PropertyItemShadow.Value = new NGShadow(settings.CommonShadow);
   			elementCommon.PropertyItemVisible.Value = settings.CommonVisible;
   			elementCommon.PropertyItemNavigationCommon.Value = settings.CommonNavigationCommon;
   			elementCommon.PropertyItemFill.Value = new NGBackground(settings.CommonFill);
   			elementCommon.PropertyItemLineTop.Value = new NGLine(settings.CommonLineTop);
   			elementCommon.PropertyItemLineBottom.Value = new NGLine(settings.CommonLineBottom);
   			
   			// show stage
            borderStage.Visibility = Visibility.Visible;				
        }
        /// <summary>
        /// The inverse of LoadFromSettings: writes each property item's current value into the
        /// settings object for SettingsController to store. Composite values become strings through
        /// ToString, colors through NGColor.ConvertRGBToWebColor, and other values go in unchanged.
        /// For a saved file to load again, each ToString result must be accepted by the constructor
        /// LoadFromSettings uses for that field.
        /// </summary>
        internal void SaveToSettings(NGPluginLayoutFlexSettings settings)
        {
           	// Fields are written in a different order than LoadFromSettings reads them; this has
           	// no effect, since every assignment is independent of the others.
           	settings.Background = CommonProperties.PropertyItemBackground.Value.ToString();
   			settings.Center = CommonProperties.PropertyItemCenterLayout.Value;
   			settings.Width = CommonProperties.PropertyItemWidth.Value;
   			settings.Margin = CommonProperties.PropertyItemMargin.Value.ToString();
   			settings.CaptionPosition = CommonProperties.PropertyItemCaptionPosition.Value;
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
   			settings.EyecatcherBackground = elementEyecatcher.PropertyItemBackground.Value.ToString();
   			settings.EyecatcherBorderColor = NGColor.ConvertRGBToWebColor(elementEyecatcher.PropertyItemBorderColor.Value);
   			settings.EyecatcherBorderWidth = elementEyecatcher.PropertyItemBorderWidth.Value.ToString();
   			settings.EyecatcherMargin = elementEyecatcher.PropertyItemMargin.Value.ToString();
   			settings.EyecatcherPadding = elementEyecatcher.PropertyItemPadding.Value.ToString();
   			settings.EyecatcherEyecatcher = elementEyecatcher.PropertyItemEyecatcher.Value;
   			settings.EyecatcherRoundedCorners = elementEyecatcher.PropertyItemRoundedCorners.Value.ToString();
   			settings.EyecatcherShadow = elementEyecatcher.PropertyItemShadow.Value.ToString();
   			settings.EyecatcherVisible = elementEyecatcher.PropertyItemVisible.Value;
   			settings.EyecatcherFill = elementEyecatcher.PropertyItemFill.Value.ToString();
   			settings.EyecatcherLineTop = elementEyecatcher.PropertyItemLineTop.Value.ToString();
   			settings.EyecatcherLineBottom = elementEyecatcher.PropertyItemLineBottom.Value.ToString();
   			settings.FooterBackground = elementFooter.PropertyItemBackground.Value.ToString();
   			settings.FooterBorderColor = NGColor.ConvertRGBToWebColor(elementFooter.PropertyItemBorderColor.Value);
   			settings.FooterBorderWidth = elementFooter.PropertyItemBorderWidth.Value.ToString();
   			settings.FooterMargin = elementFooter.PropertyItemMargin.Value.ToString();
   			settings.FooterPadding = elementFooter.PropertyItemPadding.Value.ToString();
   			settings.FooterRoundedCorners = elementFooter.PropertyItemRoundedCorners.Value.ToString();
   			settings.FooterShadow = elementFooter.PropertyItemShadow.Value.ToString();
   			settings.FooterVisible = elementFooter.PropertyItemVisible.Value;
   			settings.FooterFill = elementFooter.PropertyItemFill.Value.ToString();
   			settings.FooterLineTop = elementFooter.PropertyItemLineTop.Value.ToString();
   			settings.FooterLineBottom = elementFooter.PropertyItemLineBottom.Value.ToString();
   			settings.HeaderBackground = elementHeader.PropertyItemBackground.Value.ToString();
   			settings.HeaderBorderColor = NGColor.ConvertRGBToWebColor(elementHeader.PropertyItemBorderColor.Value);
   			settings.HeaderBorderWidth = elementHeader.PropertyItemBorderWidth.Value.ToString();
   			settings.HeaderMargin = elementHeader.PropertyItemMargin.Value.ToString();
   			settings.HeaderPadding = elementHeader.PropertyItemPadding.Value.ToString();
   			settings.HeaderRoundedCorners = elementHeader.PropertyItemRoundedCorners.Value.ToString();
   			settings.HeaderShadow = elementHeader.PropertyItemShadow.Value.ToString();
   			settings.HeaderVisible = elementHeader.PropertyItemVisible.Value;
   			settings.HeaderFill = elementHeader.PropertyItemFill.Value.ToString();
   			settings.HeaderLineTop = elementHeader.PropertyItemLineTop.Value.ToString();
   			settings.HeaderLineBottom = elementHeader.PropertyItemLineBottom.Value.ToString();
   			// Sidebar values go back to the Left* and Right* names, the same fields
   			// LoadFromSettings reads them from.
   			settings.LeftBackground = elementSidebarLeft.PropertyItemBackground.Value.ToString();
   			settings.LeftBorderColor = NGColor.ConvertRGBToWebColor(elementSidebarLeft.PropertyItemBorderColor.Value);
   			settings.LeftBorderWidth = elementSidebarLeft.PropertyItemBorderWidth.Value.ToString();
   			settings.LeftMargin = elementSidebarLeft.PropertyItemMargin.Value.ToString();
   			settings.LeftPadding = elementSidebarLeft.PropertyItemPadding.Value.ToString();
   			settings.LeftRoundedCorners = elementSidebarLeft.PropertyItemRoundedCorners.Value.ToString();
   			settings.LeftShadow = elementSidebarLeft.PropertyItemShadow.Value.ToString();
   			settings.LeftVisible = elementSidebarLeft.PropertyItemVisible.Value;
   			settings.LeftWidth = elementSidebarLeft.PropertyItemWidth.Value;
   			settings.LogoLeftLogo = elementLogoLeft.PropertyItemLogo.Value;
   			settings.LogoLeftBackground = elementLogoLeft.PropertyItemBackground.Value.ToString();
   			settings.LogoLeftBorderColor = NGColor.ConvertRGBToWebColor(elementLogoLeft.PropertyItemBorderColor.Value);
   			settings.LogoLeftBorderWidth = elementLogoLeft.PropertyItemBorderWidth.Value.ToString();
   			settings.LogoLeftMargin = elementLogoLeft.PropertyItemMargin.Value.ToString();
   			settings.LogoLeftPadding = elementLogoLeft.PropertyItemPadding.Value.ToString();
   			settings.LogoLeftRoundedCorners = elementLogoLeft.PropertyItemRoundedCorners.Value.ToString();
   			settings.LogoLeftShadow = elementLogoLeft.PropertyItemShadow.Value.ToString();
   			settings.LogoLeftVisible = elementLogoLeft.PropertyItemVisible.Value;
   			settings.LogoLeftWidth = elementLogoLeft.PropertyItemWidth.Value;
   			settings.NavLeftBackground = elementNavigationLeft.PropertyItemBackground.Value.ToString();
   			settings.NavLeftBorderColor = NGColor.ConvertRGBToWebColor(elementNavigationLeft.PropertyItemBorderColor.Value);
   			settings.NavLeftBorderWidth = elementNavigationLeft.PropertyItemBorderWidth.Value.ToString();
   			settings.NavLeftMargin = elementNavigationLeft.PropertyItemMargin.Value.ToString();
   			settings.NavLeftPadding = elementNavigationLeft.PropertyItemPadding.Value.ToString();
   			settings.NavLeftRoundedCorners = elementNavigationLeft.PropertyItemRoundedCorners.Value.ToString();
   			settings.NavLeftShadow = elementNavigationLeft.PropertyItemShadow.Value.ToString();
   			settings.NavLeftVisible = elementNavigationLeft.PropertyItemVisible.Value;
   			settings.NavLeftWidth = elementNavigationLeft.PropertyItemWidth.Value;
   			settings.NavLeftNavigationVertical = elementNavigationLeft.PropertyItemNavigationVertical.Value;
   			// NavPosition is stored as the raw string, so the exact text Update compares against
   			// survives a save and load.
   			settings.NavPosition = elementNavigation.PropertyItemPosition.Value;
   			settings.NavBackground = elementNavigation.PropertyItemBackground.Value.ToString();
   			settings.NavBorderColor = NGColor.ConvertRGBToWebColor(elementNavigation.PropertyItemBorderColor.Value);
   			settings.NavBorderWidth = elementNavigation.PropertyItemBorderWidth.Value.ToString();
   			settings.NavMargin = elementNavigation.PropertyItemMargin.Value.ToString();
   			settings.NavPadding = elementNavigation.PropertyItemPadding.Value.ToString();
   			settings.NavRoundedCorners = elementNavigation.PropertyItemRoundedCorners.Value.ToString();
   			settings.NavShadow = elementNavigation.PropertyItemShadow.Value.ToString();
   			settings.NavVisible = elementNavigation.PropertyItemVisible.Value;
   			settings.NavNavigationHorizontal = elementNavigation.PropertyItemNavigationHorizontal.Value;
   			settings.NavFill = elementNavigation.PropertyItemFill.Value.ToString();
   			settings.NavLineTop = elementNavigation.PropertyItemLineTop.Value.ToString();
   			settings.NavLineBottom = elementNavigation.PropertyItemLineBottom.Value.ToString();
   			settings.LogoRightLogo = elementLogoRight.PropertyItemLogo.Value;
   			settings.LogoRightBackground = elementLogoRight.PropertyItemBackground.Value.ToString();
   			settings.LogoRightBorderColor = NGColor.ConvertRGBToWebColor(elementLogoRight.PropertyItemBorderColor.Value);
   			settings.LogoRightBorderWidth = elementLogoRight.PropertyItemBorderWidth.Value.ToString();
   			settings.LogoRightMargin = elementLogoRight.PropertyItemMargin.Value.ToString();
   			settings.LogoRightPadding = elementLogoRight.PropertyItemPadding.Value.ToString();
   			settings.LogoRightRoundedCorners = elementLogoRight.PropertyItemRoundedCorners.Value.ToString();
   			settings.LogoRightShadow = elementLogoRight.PropertyItemShadow.Value.ToString();
   			settings.LogoRightVisible = elementLogoRight.PropertyItemVisible.Value;
   			settings.LogoRightWidth = elementLogoRight.PropertyItemWidth.Value;
   			settings.RightBackground = elementSidebarRight.PropertyItemBackground.Value.ToString();
   			settings.RightBorderColor = NGColor.ConvertRGBToWebColor(elementSidebarRight.PropertyItemBorderColor.Value);
   			settings.RightBorderWidth = elementSidebarRight.PropertyItemBorderWidth.Value.ToString();
   			settings.RightMargin = elementSidebarRight.PropertyItemMargin.Value.ToString();
   			settings.RightPadding = elementSidebarRight.PropertyItemPadding.Value.ToString();
   			settings.RightRoundedCorners = elementSidebarRight.PropertyItemRoundedCorners.Value.ToString();
   			settings.RightShadow = elementSidebarRight.PropertyItemShadow.Value.ToString();
   			settings.RightVisible = elementSidebarRight.PropertyItemVisible.Value;
   			settings.RightWidth = elementSidebarRight.PropertyItemWidth.Value;
   			settings.NavRightBackground = elementNavigationRight.PropertyItemBackground.Value.ToString();
   			settings.NavRightBorderColor = NGColor.ConvertRGBToWebColor(elementNavigationRight.PropertyItemBorderColor.Value);
   			settings.NavRightBorderWidth = elementNavigationRight.PropertyItemBorderWidth.Value.ToString();
   			settings.NavRightMargin = elementNavigationRight.PropertyItemMargin.Value.ToString();
   			settings.NavRightPadding = elementNavigationRight.PropertyItemPadding.Value.ToString();
   			settings.NavRightRoundedCorners = elementNavigationRight.PropertyItemRoundedCorners.Value.ToString();
   			settings.NavRightShadow = elementNavigationRight.PropertyItemShadow.Value.ToString();
   			settings.NavRightVisible = elementNavigationRight.PropertyItemVisible.Value;
   			settings.NavRightWidth = elementNavigationRight.PropertyItemWidth.Value;
   			settings.NavRightNavigationVertical = elementNavigationRight.PropertyItemNavigationVertical.Value;
   			settings.SearchRightBackground = elementSearchRight.PropertyItemBackground.Value.ToString();
   			settings.SearchRightBorderColor = NGColor.ConvertRGBToWebColor(elementSearchRight.PropertyItemBorderColor.Value);
   			settings.SearchRightBorderWidth = elementSearchRight.PropertyItemBorderWidth.Value.ToString();
   			settings.SearchRightMargin = elementSearchRight.PropertyItemMargin.Value.ToString();
   			settings.SearchRightPadding = elementSearchRight.PropertyItemPadding.Value.ToString();
   			settings.SearchRightRoundedCorners = elementSearchRight.PropertyItemRoundedCorners.Value.ToString();
   			settings.SearchRightShadow = elementSearchRight.PropertyItemShadow.Value.ToString();
   			settings.SearchRightVisible = elementSearchRight.PropertyItemVisible.Value;
   			settings.SearchRightWidth = elementSearchRight.PropertyItemWidth.Value;
   			settings.SearchRightSearchColor = NGColor.ConvertRGBToWebColor(elementSearchRight.PropertyItemSearchColor.Value);
   			settings.SearchRightSearchBorderColor = NGColor.ConvertRGBToWebColor(elementSearchRight.PropertyItemSearchBorderColor.Value);
   			settings.SearchRightSearchBackground = elementSearchRight.PropertyItemSearchBackground.Value.ToString();
   			settings.SearchRightSearchBorderWidth = elementSearchRight.PropertyItemSearchBorderWidth.Value.ToString();
   			settings.SearchRightSearchRoundedCorners = elementSearchRight.PropertyItemSearchRoundedCorners.Value.ToString();
   			settings.SearchRightSearchStyle = elementSearchRight.PropertyItemSearchStyle.Value;
   			settings.SearchLeftBackground = elementSearchLeft.PropertyItemBackground.Value.ToString();
   			settings.SearchLeftBorderColor = NGColor.ConvertRGBToWebColor(elementSearchLeft.PropertyItemBorderColor.Value);
   			settings.SearchLeftBorderWidth = elementSearchLeft.PropertyItemBorderWidth.Value.ToString();
   			settings.SearchLeftMargin = elementSearchLeft.PropertyItemMargin.Value.ToString();
   			settings.SearchLeftPadding = elementSearchLeft.PropertyItemPadding.Value.ToString();
   			settings.SearchLeftRoundedCorners = elementSearchLeft.PropertyItemRoundedCorners.Value.ToString();
   			settings.SearchLeftShadow = elementSearchLeft.PropertyItemShadow.Value.ToString();
   			settings.SearchLeftVisible = elementSearchLeft.PropertyItemVisible.Value;
   			settings.SearchLeftWidth = elementSearchLeft.PropertyItemWidth.Value;
   			settings.SearchLeftSearchColor = NGColor.ConvertRGBToWebColor(elementSearchLeft.PropertyItemSearchColor.Value);
   			settings.SearchLeftSearchBorderColor = NGColor.ConvertRGBToWebColor(elementSearchLeft.PropertyItemSearchBorderColor.Value);
   			settings.SearchLeftSearchBackground = elementSearchLeft.PropertyItemSearchBackground.Value.ToString();
   			settings.SearchLeftSearchBorderWidth = elementSearchLeft.PropertyItemSearchBorderWidth.Value.ToString();
   			settings.SearchLeftSearchRoundedCorners = elementSearchLeft.PropertyItemSearchRoundedCorners.Value.ToString();
   			settings.SearchLeftSearchStyle = elementSearchLeft.PropertyItemSearchStyle.Value;
   			settings.ContainerMainBackground = elementContainerMain.PropertyItemBackground.Value.ToString();
   			settings.ContainerMainBorderColor = NGColor.ConvertRGBToWebColor(elementContainerMain.PropertyItemBorderColor.Value);
   			settings.ContainerMainBorderWidth = elementContainerMain.PropertyItemBorderWidth.Value.ToString();
   			settings.ContainerMainMargin = elementContainerMain.PropertyItemMargin.Value.ToString();
   			settings.ContainerMainPadding = elementContainerMain.PropertyItemPadding.Value.ToString();
   			settings.ContainerMainRoundedCorners = elementContainerMain.PropertyItemRoundedCorners.Value.ToString();
   			settings.ContainerMainShadow = elementContainerMain.PropertyItemShadow.Value.ToString();
   			settings.ContainerMainFill = elementContainerMain.PropertyItemFill.Value.ToString();
   			settings.ContainerMainLineTop = elementContainerMain.PropertyItemLineTop.Value.ToString();
   			settings.ContainerMainLineBottom = elementContainerMain.PropertyItemLineBottom.Value.ToString();
   			settings.ContainerLeftBackground = elementContainerLeft.PropertyItemBackground.Value.ToString();
   			settings.ContainerLeftBorderColor = NGColor.ConvertRGBToWebColor(elementContainerLeft.PropertyItemBorderColor.Value);
   			settings.ContainerLeftBorderWidth = elementContainerLeft.PropertyItemBorderWidth.Value.ToString();
   			settings.ContainerLeftMargin = elementContainerLeft.PropertyItemMargin.Value.ToString();
   			settings.ContainerLeftPadding = elementContainerLeft.PropertyItemPadding.Value.ToString();
   			settings.ContainerLeftRoundedCorners = elementContainerLeft.PropertyItemRoundedCorners.Value.ToString();
   			settings.ContainerLeftShadow = elementContainerLeft.PropertyItemShadow.Value.ToString();
   			// Side container fill and edge are plain colors, so they are written as web color
   			// strings rather than through ToString.
   			settings.ContainerLeftFill = NGColor.ConvertRGBToWebColor(elementContainerLeft.PropertyItemFillColor.Value);
   			settings.ContainerLeftEdge = NGColor.ConvertRGBToWebColor(elementContainerLeft.PropertyItemEdgeColor.Value);
   			settings.ContainerRightBackground = elementContainerRight.PropertyItemBackground.Value.ToString();
   			settings.ContainerRightBorderColor = NGColor.ConvertRGBToWebColor(elementContainerRight.PropertyItemBorderColor.Value);
   			settings.ContainerRightBorderWidth = elementContainerRight.PropertyItemBorderWidth.Value.ToString();
   			settings.ContainerRightMargin = elementContainerRight.PropertyItemMargin.Value.ToString();
   			settings.ContainerRightPadding = elementContainerRight.PropertyItemPadding.Value.ToString();
   			settings.ContainerRightRoundedCorners = elementContainerRight.PropertyItemRoundedCorners.Value.ToString();
   			settings.ContainerRightShadow = elementContainerRight.PropertyItemShadow.Value.ToString();
   			settings.ContainerRightFill = NGColor.ConvertRGBToWebColor(elementContainerRight.PropertyItemFillColor.Value);
   			settings.ContainerRightEdge = NGColor.ConvertRGBToWebColor(elementContainerRight.PropertyItemEdgeColor.Value);
   			settings.CommonBackground = elementCommon.PropertyItemBackground.Value.ToString();
   			settings.CommonBorderColor = NGColor.ConvertRGBToWebColor(elementCommon.PropertyItemBorderColor.Value);
   			settings.CommonBorderWidth = elementCommon.PropertyItemBorderWidth.Value.ToString();
   			settings.CommonMargin = elementCommon.PropertyItemMargin.Value.ToString();
   			settings.CommonPadding = elementCommon.PropertyItemPadding.Value.ToString();
   			settings.CommonRoundedCorners = elementCommon.PropertyItemRoundedCorners.Value.ToString();
   			settings.CommonShadow = elementCommon.PropertyItemShadow.Value.ToString();
   			settings.CommonVisible = elementCommon.PropertyItemVisible.Value;
   			settings.CommonNavigationCommon = elementCommon.PropertyItemNavigationCommon.Value;
   			settings.CommonFill = elementCommon.PropertyItemFill.Value.ToString();
   			settings.CommonLineTop = elementCommon.PropertyItemLineTop.Value.ToString();
   			settings.CommonLineBottom = elementCommon.PropertyItemLineBottom.Value.ToString();		
        }     
        
        /// <summary>
        /// Lets the user pick a layout file and applies it. Extension, filter, title and error
        /// texts come from resources looked up with FindResource, which throws when a key is
        /// missing.
        /// </summary>
        public void Open()
        {
            OpenFileDialog dlg = new OpenFileDialog();

            dlg.DefaultExt = (string)this.FindResource("extensionLayout");
            dlg.Filter = (string)this.FindResource("filterLayout");
            // Both Open and Save use the "nglayout" entry of NGUserPaths.Instance, so each dialog
            // starts in the folder where the last one ended.
            dlg.InitialDirectory = NGUserPaths.Instance["nglayout"];
            dlg.Title = (string)this.FindResource("openLayout");
            dlg.CheckFileExists= true;

            // ShowDialog returns a nullable bool, and only an explicit true means a file was
            // chosen; false and null both skip the load.
            bool? result = dlg.ShowDialog(NGUI.GetParentWindow(this));

            if (result == true)
            {
                // The folder is remembered before the file is read, so it is kept even when
                // loading then fails.
                NGUserPaths.Instance["nglayout"] = System.IO.Path.GetDirectoryName(dlg.FileName);

                // A fresh settings object is filled by LoadFromFile and only then applied; the
                // "1.0" argument is passed the same way in Save.
                NGPluginLayoutFlexSettings settings = new NGPluginLayoutFlexSettings();

                try
                {
                    // Reading and applying share one try block. A failure inside LoadFromSettings
                    // is therefore reported like a read failure, and values assigned before that
                    // failure stay on the elements.
                    SettingsController.LoadFromFile(dlg.FileName, settings, "1.0");
                    LoadFromSettings(settings);
                }
                catch (NGIllegalFileFormatException)
                {
                    // The specific file-format exception must be caught before the general one,
                    // since C# rejects a catch placed after a broader catch for a base type. The
                    // message shows only the file name, not its folder.
                    MessageBox.Show(String.Format((string)this.FindResource("errorOpenLayoutIllegalFormat"), System.IO.Path.GetFileName(dlg.FileName)), (string)this.FindResource("openLayout"), MessageBoxButton.OK, MessageBoxImage.Warning);
                }
                catch (Exception)
                {
                    // Any other exception, including one caused by a null SettingsController, ends
                    // in the generic open error.
                    MessageBox.Show(String.Format((string)this.FindResource("errorOpenLayout"), System.IO.Path.GetFileName(dlg.FileName)), (string)this.FindResource("openLayout"), MessageBoxButton.OK, MessageBoxImage.Warning);
                }
            }
        }

        /// <summary>
        /// The writing counterpart of Open. The dialog is prefilled with a file name taken from
        /// resources, and ValidateNames makes it refuse names that are not valid file names.
        /// </summary>
        public void Save()
        {
            SaveFileDialog dlg = new SaveFileDialog();

            dlg.DefaultExt = (string)this.FindResource("extensionLayout");
            dlg.Filter = (string)this.FindResource("filterLayout");
            dlg.InitialDirectory = NGUserPaths.Instance["nglayout"];
            dlg.Title = (string)this.FindResource("saveLayout");
            dlg.FileName = (string)this.FindResource("filenameLayout");

            dlg.ValidateNames = true;

            bool? result = dlg.ShowDialog(NGUI.GetParentWindow(this));

            if (result == true)
            {
                // As in Open, the folder is stored before writing, whether or not the write then
                // succeeds.
                NGUserPaths.Instance["nglayout"] = System.IO.Path.GetDirectoryName(dlg.FileName);

                NGPluginLayoutFlexSettings settings = new NGPluginLayoutFlexSettings();

                try
                {
                    // Gathering the values and writing the file share one bare catch, so an
                    // exception of any type from either step ends in the same save error message.
                    SaveToSettings(settings);
                    SettingsController.SaveToFile(dlg.FileName, settings, "1.0");
                }
                catch
                {
                    MessageBox.Show((string)this.FindResource("errorSaveLayout"), (string)this.FindResource("saveLayout"), MessageBoxButton.OK, MessageBoxImage.Warning);
                }
            }
        }

        /// <summary>
        /// Sizes the background behind the main container from ActualWidth and ActualHeight. These
        /// hold the arranged sizes after a layout pass, which is why this work runs on SizeChanged
        /// rather than in Update.
        /// </summary>
        private void grid_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            if (elementContainerLeft.Visible)
            {
                // The background column covers the left container column, plus the main
                // container's left padding, plus one pixel. Example: a column 210 wide and a
                // padding of 10 give 210 + 10 + 1 = 221 pixels.
                columnBackgroundMainLeft.Width = new GridLength(columnContainerMainLeft.ActualWidth + elementContainerMain.Padding.Left + 1, GridUnitType.Pixel);
                fillLeft.Visibility = Visibility.Visible;
                edgeLeft.Visibility = Visibility.Visible;               
            }
            else
            {
                // With no left column, the background column is 0 and fill and edge are Collapsed,
                // so they take no space either.
                columnBackgroundMainLeft.Width = new GridLength(0, GridUnitType.Pixel);
                fillLeft.Visibility = Visibility.Collapsed;
                edgeLeft.Visibility = Visibility.Collapsed;
            }            
            
            if (elementContainerRight.Visible)
            {
                // Same rule on the right: column width plus right padding plus one pixel, for
                // instance 150 + 10 + 1 = 161.
                columnBackgroundMainRight.Width = new GridLength(columnContainerMainRight.ActualWidth + elementContainerMain.Padding.Right + 1, GridUnitType.Pixel);
                fillRight.Visibility = Visibility.Visible;
                edgeRight.Visibility = Visibility.Visible;
            }
            else
            {
                columnBackgroundMainRight.Width = new GridLength(0, GridUnitType.Pixel);
                fillRight.Visibility = Visibility.Collapsed;
                edgeRight.Visibility = Visibility.Collapsed;
            }            
            
            // The background grid is given exactly the main container's arranged size, so the
            // fills line up with it after every resize.
            gridBackgroundMain.Height = elementContainerMain.ActualHeight;
            gridBackgroundMain.Width = elementContainerMain.ActualWidth;                       
        }       
    }    
}
