/*
 * EditorBouquet is a WPF user control that edits an NGBouquet through tabs, one for each item
 * source: child pages, child folders, child pictures and a manual list. Assigning Bouquet, or a
 * changed Session, runs WriteToControls, which pushes the bouquet's values into the controls and
 * selects the tab that matches its ItemSource. Reading Bouquet runs ReadFromControls, which writes
 * the state of the selected, loaded tab back into the same stored object and returns it.
 * WriteToControls does nothing until both a bouquet and a Session are present, so whichever of the
 * two is assigned second triggers it. The dependency properties choose which tabs UpdateTabs puts
 * into tabControlMain and whether UpdateSkipAndMax shows the skip and max filter controls.
 */
namespace ZalvaRo.UI
{
    using System.Windows;
	using System.Windows.Controls;

	using System.ComponentModel;

	/// <summary>
	/// Edit a bouquet
	/// </summary>
	public partial class EditorBouquet : UserControl
	{
		#region Public properties

		#region Session

		/// <summary>
		/// Identifies the Session dependency property.
		/// </summary>
		public static readonly DependencyProperty SessionProperty = DependencyProperty.Register ("Session",
			typeof(NGSession),typeof(EditorBouquet),
				new UIPropertyMetadata (null,delegate(DependencyObject s, DependencyPropertyChangedEventArgs e)
				{
					((EditorBouquet)s).WriteToControls();
				}));

		/// <summary>
		/// access to the sess property
		/// </summary>
		[Category ("Common Properties")]
		public NGSession Session
		{
			get { return(NGSession)GetValue (SessionProperty); }
			// A new Session value runs WriteToControls through the change callback. Assigning a
			// value equal to the current one raises no callback, so it does not refresh the
			// controls.
			set { SetValue (SessionProperty,value); }
		}

        #endregion

        #region AllowAddTopics

        /// <summary>
        /// Identifies the AllowAddTopics dependency property.
        /// </summary>
        public static readonly DependencyProperty AllowAddTopicsProperty = DependencyProperty.Register("AllowAddTopics",
            typeof(bool), typeof(EditorBouquet)
            , new UIPropertyMetadata(true));

		/// <summary>
		/// access to the property
		/// </summary>
		[Category("Common Properties")]
		public bool AllowAddTopics {
			get { return (bool) GetValue(AllowAddTopicsProperty); }
			set { SetValue(AllowAddTopicsProperty, value); }
        }

        #endregion

        #region ShowDragSource

        /// <summary>
        /// Identifies the ShowDragSource dependency property.
        /// </summary>
        public static readonly DependencyProperty ShowDragSourceProperty = DependencyProperty.Register ("ShowDragSource",
			typeof(bool),typeof(EditorBouquet)
			,new UIPropertyMetadata(true));

		/// <summary>
		/// access to the property
		/// </summary>
        [Category("Common Properties")]
        public bool ShowDragSource {
			get { return (bool)GetValue (ShowDragSourceProperty); }
			set { SetValue (ShowDragSourceProperty,value); }
		}

        #endregion

        #region ShowSkipAndMax

        /// <summary>
        /// Identifies the ShowSkipAndMax dependency property.
        /// </summary>
        public static readonly DependencyProperty ShowSkipAndMaxProperty = DependencyProperty.Register ("ShowSkipAndMax",
			typeof(bool),typeof(EditorBouquet)
			,new UIPropertyMetadata(false,delegate(DependencyObject s, DependencyPropertyChangedEventArgs e)
			{
				((EditorBouquet)s).UpdateSkipAndMax();
			}));
		/// <summary>
		/// access to the property
		/// </summary>
		[Category ("Common Properties")]
		public bool ShowSkipAndMax
		{
			get { return(bool)GetValue (ShowSkipAndMaxProperty); }
			// A change runs UpdateSkipAndMax through the callback. The default is false, and the
			// constructor calls UpdateSkipAndMax itself, so the filter controls start hidden.
			set { SetValue (ShowSkipAndMaxProperty,value); }
		}

        #endregion

        #region ColCount

        /// <summary>
        /// Identifies the ColCount dependency property.
        /// </summary>
        public static readonly DependencyProperty ColCountProperty = DependencyProperty.Register ("ColCount",
			typeof(int),typeof(EditorBouquet), new
			UIPropertyMetadata(3));

		/// <summary>
		/// access to the property
		/// </summary>
        [Category("Common Properties")]
        public int ColCount {
			get { return (int)GetValue (ColCountProperty); }
			set { SetValue (ColCountProperty,value); }
		}

        #endregion

        #region CropRatio

        /// <summary>
        /// Identifies the CropRatio dependency property.
        /// </summary>
        public static readonly DependencyProperty CropRatioProperty = DependencyProperty.Register ("CropRatio",
			typeof(NGPicture.CropSetting.CropRatios),typeof(EditorBouquet),
			new UIPropertyMetadata(NGPicture.CropSetting.CropRatios.Ratio1by1));

		/// <summary>
		/// access to the property
		/// </summary>
        [Category("Common Properties")]
        public NGPicture.CropSetting.CropRatios CropRatio {
			get { return(NGPicture.CropSetting.CropRatios)GetValue (CropRatioProperty); }
			set { SetValue (CropRatioProperty,value); }
		}

        #endregion

        #region CropShowAllRatios

        /// <summary>
        /// Identifies the CropShowAllRatios dependency property.
        /// </summary>
        public static readonly DependencyProperty CropShowAllRatiosProperty = DependencyProperty.Register ("CropShowAllRatios",
			typeof(bool),typeof(EditorBouquet),
			new UIPropertyMetadata(true));

		/// <summary>
		/// access to the property
		/// </summary>
        [Category("Common Properties")]
        public bool CropShowAllRatios {
			get { return(bool)GetValue (CropShowAllRatiosProperty); }
			set { SetValue (CropShowAllRatiosProperty,value); }
        }

        #endregion

        #region AllowAddPages

        /// <summary>
        /// Identifies the AllowAddPages dependency property.
        /// </summary>
        public static readonly DependencyProperty AllowAddPagesProperty = DependencyProperty.Register("AllowAddPages",
            typeof(bool), typeof(EditorBouquet)
            , new UIPropertyMetadata(true));

		/// <summary>
		/// access to the property
		/// </summary>
		[Category("Common Properties")]
		public bool AllowAddPages {
			get { return (bool) GetValue(AllowAddPagesProperty); }
			set { SetValue(AllowAddPagesProperty, value); }
        }

        #endregion

        #region AllowAddPictures

        /// <summary>
        /// Identifies the AllowAddPictures dependency property.
        /// </summary>
        public static readonly DependencyProperty AllowAddPicturesProperty = DependencyProperty.Register("AllowAddPictures",
            typeof(bool), typeof(EditorBouquet)
            , new UIPropertyMetadata(false));

		/// <summary>
		/// access to the property
		/// </summary>
        [Category("Common Properties")]
        public bool AllowAddPictures {
			get { return (bool) GetValue(AllowAddPicturesProperty); }
			set { SetValue(AllowAddPicturesProperty, value); }
		}

        #endregion

        #region Show TopicsTab

        /// <summary>
        /// Identifies the ShowTopicsTab dependency property.
        /// </summary>
        public static readonly DependencyProperty ShowTopicsTabProperty = DependencyProperty.Register ("ShowTopicsTab",
			typeof(bool),typeof(EditorBouquet),
			new UIPropertyMetadata(true,delegate(DependencyObject s, DependencyPropertyChangedEventArgs e)
			{
				((EditorBouquet)s).UpdateTabs();
			}));

		/// <summary>
		/// access to the property
		/// </summary>
        [Category("Common Properties")]
        public bool ShowTopicsTab {
			// ShowTopicsTab, ShowPagesTab, ShowPicturesTab and ShowManualTab each rebuild the
			// whole tab list through UpdateTabs when they change.
			get { return(bool)GetValue (ShowTopicsTabProperty); }
			set { SetValue (ShowTopicsTabProperty,value); }
		}

        #endregion

        #region Show PagesTab

        /// <summary>
        /// Identifies the ShowPagesTab dependency property.
        /// </summary>
        public static readonly DependencyProperty ShowPagesTabProperty = DependencyProperty.Register ("ShowPagesTab",
			typeof(bool),typeof(EditorBouquet),
			new UIPropertyMetadata(true,delegate(DependencyObject s, DependencyPropertyChangedEventArgs e)
			{
				((EditorBouquet)s).UpdateTabs();
			}));

		/// <summary>
		/// access to the property
		/// </summary>
		[Category ("Common Properties")]
		public bool ShowPagesTab {
			get { return(bool) GetValue(ShowPagesTabProperty); }
			set { SetValue(ShowPagesTabProperty,value); }
		}

        #endregion

        #region Show PicturesTab

        /// <summary>
        /// Identifies the ShowPicturesTab dependency property.
        /// </summary>
        public static readonly DependencyProperty ShowPicturesTabProperty = DependencyProperty.Register ("ShowPicturesTab",
			typeof(bool),typeof(EditorBouquet),
			new UIPropertyMetadata(false,delegate(DependencyObject s, DependencyPropertyChangedEventArgs e)
			{
				((EditorBouquet)s).UpdateTabs();
			}));

		/// <summary>
		/// access to the property
		/// </summary>
        [Category("Common Properties")]
        public bool ShowPicturesTab {
			get { return(bool) GetValue(ShowPicturesTabProperty); }
			set { SetValue(ShowPicturesTabProperty,value); }
		}

        #endregion

        #region Show ManualTab

        /// <summary>
        /// Identifies the ShowManualTab dependency property.
        /// </summary>
        public static readonly DependencyProperty ShowManualTabProperty = DependencyProperty.Register ("ShowManualTab",
			typeof(bool),typeof(EditorBouquet),
			new UIPropertyMetadata(true,delegate(DependencyObject s, DependencyPropertyChangedEventArgs e)
			{
				((EditorBouquet)s).UpdateTabs();
			}));

		/// <summary>
		/// access to the property
		/// </summary>
		[Category ("Common Properties")]
		public bool ShowManualTab{
			get { return(bool)GetValue (ShowManualTabProperty); }
			set { SetValue (ShowManualTabProperty,value); }
		}

        #endregion

        #region ManualDragSource

        /// <summary>
        /// Identifies the ManualDragSource dependency property.
        /// </summary>
        public static readonly DependencyProperty ManualDragSourceProperty = DependencyProperty.Register ("ManualDragSource",
			typeof(EditorManualBouquet.DragSources),typeof(EditorBouquet),new UIPropertyMetadata(EditorManualBouquet.DragSources.TopicsAndPages));

		/// <summary>
		/// access to the property
		/// </summary>
        [Category("Common Properties")]
        public EditorManualBouquet.DragSources ManualDragSource {
			get { return(EditorManualBouquet.DragSources)GetValue (ManualDragSourceProperty); }
			set { SetValue (ManualDragSourceProperty,value); }
		}

        #endregion

        #region ViewMode

        /// <summary>
        /// Identifies the ViewMode dependency property.
        /// </summary>
        public static readonly DependencyProperty ViewModeProperty = DependencyProperty.Register ("ViewMode",
			typeof(ListBoxBouquet.ViewModes),typeof(EditorBouquet), new UIPropertyMetadata(ListBoxBouquet.ViewModes.Details));

		/// <summary>
		/// access to the property
		/// </summary>
		[Category ("Common Properties")]
		public ListBoxBouquet.ViewModes ViewMode
		{
			get { return (ListBoxBouquet.ViewModes) GetValue (ViewModeProperty); }
			set { SetValue (ViewModeProperty,value); }
		}
        #endregion

        /// <summary>
        /// This single bouquet object is shared between setter and getter. ReadFromControls changes
        /// its fields in place rather than building a new one, so any reference the caller kept
        /// also sees the edits. Bouquet must be assigned before it is read while a tab is loaded
        /// and selected, because ReadFromControls dereferences this field.
        /// </summary>
        private NGBouquet bouquet;

		/// <summary>
		/// get or set the bouquet
		/// </summary>
		public NGBouquet Bouquet
		{
			get
			{
				// The getter copies the current UI state into the stored object first, so each
				// read reflects edits made since the last assignment.
				ReadFromControls();
				return bouquet;
			}
			set
			{
				bouquet=value;
				// If Session is still null, this write is skipped. The controls are filled later
				// by the Session change callback.
				WriteToControls();
			}
		}

		#endregion
		#region Private helpers

		/// <summary>
		/// UpdateTabs rebuilds the tab list in the fixed order Pages, Folders, Pictures, Manual,
		/// whatever order the flags change in. For example, with the defaults (pages true, topics
		/// true, pictures false, manual true) the control shows three tabs: Pages, Folders, Manual.
		/// </summary>
		private void UpdateTabs()
		{
			// Clearing first lets the method be called repeatedly from every flag callback without
			// adding the same TabItem twice.
			tabControlMain.Items.Clear();

			if (ShowPagesTab) tabControlMain.Items.Add(TabItemPages);
			if (ShowTopicsTab) tabControlMain.Items.Add(TabItemFolders);
			if (ShowPicturesTab) tabControlMain.Items.Add(TabItemPictures);
			if (ShowManualTab) tabControlMain.Items.Add(TabItemManual);
		}

		/// <summary>
		/// Only the folders and pages tabs have filter controls. The pictures and manual tabs are
		/// unaffected by ShowSkipAndMax.
		/// </summary>
		private void UpdateSkipAndMax()
		{
			labelFilterFolders.Visibility=NGUI.BoolToVisibilty(ShowSkipAndMax);
			buttonFilterFolders.Visibility=NGUI.BoolToVisibilty(ShowSkipAndMax);

			labelFilterPages.Visibility=NGUI.BoolToVisibilty(ShowSkipAndMax);
			buttonFilterPages.Visibility=NGUI.BoolToVisibilty(ShowSkipAndMax);
		}

		/// <summary>
		/// Only the first branch whose tab is both loaded and selected runs. If none matches, for
		/// instance before the control has loaded or when the pictures tab has no folder chosen,
		/// the bouquet keeps all its previous values. Every non-manual branch resets ItemsXML to an
		/// empty string, so a manual list does not survive switching to another source.
		/// </summary>
		private void ReadFromControls()
		{
			if (TabItemPages.IsLoaded && TabItemPages.IsSelected)
			{
				bouquet.ItemSource=NGBouquet.ItemSources.ChildPages;
				bouquet.ItemsXML="";
				// An empty ParentUID encodes the "current" radio option; otherwise the UID from
				// the user folder selector is stored. WriteToControls decodes the same convention,
				// so the two methods must change together.
				if (RadioButtonPagesCurrent.IsChecked==true) bouquet.ParentUID=""; else bouquet.ParentUID=FolderSelectorPagesUser.ObjectUID;
				bouquet.SortMode=ComboBoxSortModePages.SortMode;
				bouquet.MaxItems=buttonFilterPages.MaxItems;
				// Skip and max come from the pages filter button even when those controls are
				// hidden by ShowSkipAndMax.
				bouquet.SkipItems=buttonFilterPages.SkipItems;
			}
			else if (TabItemFolders.IsLoaded && TabItemFolders.IsSelected)
			{
				bouquet.ItemSource=NGBouquet.ItemSources.ChildFolders;
				bouquet.ItemsXML="";
				if (RadioButtonFoldersCurrent.IsChecked==true) bouquet.ParentUID=""; else bouquet.ParentUID=FolderSelectorFoldersUser.ObjectUID;
				bouquet.SortMode=ComboBoxSortModeFolders.SortMode;
				bouquet.MaxItems=buttonFilterFolders.MaxItems;
				bouquet.SkipItems=buttonFilterFolders.SkipItems;
			}
			else if (TabItemPictures.IsLoaded && TabItemPictures.IsSelected && folderSelectorPictureRoot.SelectedFolder!=null)
			{
				// The pictures branch writes no MaxItems or SkipItems, so whatever values the
				// bouquet already held are kept.
				bouquet.ItemSource=NGBouquet.ItemSources.ChildPictures;
				bouquet.ItemsXML="";
				bouquet.ParentUID=folderSelectorPictureRoot.SelectedFolder.ObjectUID;
				bouquet.SortMode=ComboBoxSortModePictures.SortMode;
			}
			else if (TabItemManual.IsLoaded && TabItemManual.IsSelected)
			{
				// A manual bouquet takes its items only from the manual editor's XML. The parent
				// UID is cleared and the sort is forced to Natural, which keeps the order of the
				// manual list.
				bouquet.ItemSource=NGBouquet.ItemSources.Manual;
				bouquet.ItemsXML=EditorManualBouquet.ItemsXML;
				bouquet.ParentUID="";
				bouquet.SortMode=NGBouquet.SortModes.Natural;
			}
    	}

		/// <summary>
		/// WriteToControls requires both a bouquet and a Session and silently does nothing without
		/// either. Selecting the tab here decides which branch ReadFromControls takes on the next
		/// read, so loading and saving stay symmetric.
		/// </summary>
		private void WriteToControls()
		{
			if (bouquet!=null && Session!=null)
			{
				// ItemsXML goes to the manual editor whatever the item source is. For a non-manual
				// source it carries whatever the bouquet holds, and ReadFromControls blanks it
				// again on save.
				EditorManualBouquet.ItemsXML=bouquet.ItemsXML;

				// Only these four ItemSource values are handled. Any other value leaves the tab
				// selection and the other controls as they were.
				switch (bouquet.ItemSource)
				{
					case NGBouquet.ItemSources.ChildPages:
						TabItemPages.IsSelected=true;
						// An empty ParentUID selects the "current" radio button. Any other value
						// selects the user option and hands the UID to the folder selector.
						if (bouquet.ParentUID=="")
							RadioButtonPagesCurrent.IsChecked=true;
						else
						{
							RadioButtonPagesUser.IsChecked=true;
							FolderSelectorPagesUser.ObjectUID=bouquet.ParentUID;
						}
						ComboBoxSortModePages.SortMode=bouquet.SortMode;
						// Skip and max are restored only into the pages filter button. The folders
						// filter button keeps its own earlier values.
						buttonFilterPages.SkipItems=bouquet.SkipItems;
						buttonFilterPages.MaxItems=bouquet.MaxItems;
						break;

					case NGBouquet.ItemSources.ChildFolders:
						TabItemFolders.IsSelected=true;
						if (bouquet.ParentUID=="")
							RadioButtonFoldersCurrent.IsChecked=true;
						else
						{
							RadioButtonFoldersUser.IsChecked=true;
							FolderSelectorFoldersUser.ObjectUID=bouquet.ParentUID;
						}
						ComboBoxSortModeFolders.SortMode=bouquet.SortMode;
						buttonFilterFolders.SkipItems=bouquet.SkipItems;
						buttonFilterFolders.MaxItems=bouquet.MaxItems;
						break;

					case NGBouquet.ItemSources.ChildPictures:
						TabItemPictures.IsSelected=true;
						// For pictures, ParentUID goes straight to the root selector without the
						// empty-string check used by the pages and folders cases.
						folderSelectorPictureRoot.ObjectUID=bouquet.ParentUID;
						ComboBoxSortModePictures.SortMode=bouquet.SortMode;
						break;

					case NGBouquet.ItemSources.Manual:
						// A manual bouquet only needs its tab selected. Its items were already
						// copied before the switch, and sort and filters are not edited for this
						// source.
						TabItemManual.IsSelected=true;
						break;
				}
			}
		}

		#endregion

		#region Construction and destruction

		/// <summary>
		/// default constructor
		/// </summary>
		public EditorBouquet()
		{
			// InitializeComponent creates the named elements, so it must run before any line that
			// touches RadioButton, tab or filter fields.
			this.InitializeComponent();
			// Both radio groups default to the "current" option, which ReadFromControls stores as
			// an empty ParentUID.
			RadioButtonPagesCurrent.IsChecked=true;
			RadioButtonFoldersCurrent.IsChecked=true;
			// Dependency property callbacks run only when a value changes, never for registered
			// defaults. These calls therefore apply the default tab set and the hidden filter
			// controls once at construction.
			UpdateTabs();
			UpdateSkipAndMax();
		}

		#endregion

		#region Event handlers

		/// <summary>
		/// The folder selector is shown only when the user option is checked. Hidden, unlike
		/// Collapsed, keeps its layout space, so the tab does not resize when the option toggles.
		/// </summary>
		private void RadioButtonPages_Click(object sender,RoutedEventArgs e)
		{
			if (RadioButtonPagesUser.IsChecked==true)FolderSelectorPagesUser.Visibility=Visibility.Visible;
			else FolderSelectorPagesUser.Visibility=Visibility.Hidden;
		}

		private void RadioButtonFolders_Click(object sender,RoutedEventArgs e)
		{
			if (RadioButtonFoldersUser.IsChecked==true) FolderSelectorFoldersUser.Visibility=Visibility.Visible;
			else FolderSelectorFoldersUser.Visibility=Visibility.Hidden;
		}

        #endregion

        /// <summary>
        /// These Checked handlers duplicate the Click handlers' visibility logic. Unlike Click,
        /// Checked is also raised when IsChecked is set in code, as WriteToControls and the
        /// constructor do, so the selector visibility follows programmatic loads too.
        /// </summary>
        private void RadioButtonPagesCurrent_Checked(object sender, RoutedEventArgs e)
        {
            FolderSelectorPagesUser.Visibility = Visibility.Hidden;
        }

        /// <summary>
        /// This shows the pages folder selector whenever the user radio button becomes checked,
        /// including when WriteToControls selects it for a non-empty ParentUID.
        /// </summary>
        private void RadioButtonPagesUser_Checked(object sender, RoutedEventArgs e)
        {
            FolderSelectorPagesUser.Visibility = Visibility.Visible;
        }

        private void RadioButtonFoldersCurrent_Checked(object sender, RoutedEventArgs e)
        {
            FolderSelectorFoldersUser.Visibility = Visibility.Hidden;
        }

        /// <summary>
        /// This shows the folders folder selector whenever its user option becomes checked,
        /// mirroring the pages handler above.
        /// </summary>
        private void RadioButtonFoldersUser_Checked(object sender, RoutedEventArgs e)
        {
            FolderSelectorFoldersUser.Visibility = Visibility.Visible;
        }
    }
}
