using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Threading;

namespace ZalvaRo.UI
{
    /// <summary>
    /// Show a list of default raltavik styles
	///
	/// To make this work there must exist a default style controller with a valid uid and the Serverpath
	/// must be set to the folder on the server that the preview images are in.
	///
	/// There are several commands that control the view
	///
	///  - group categories	groups the styles into collecions
	///  - ungroup categories	shows all the styles
    /// </summary>
    public partial class ListBoxStyle : UserControl
    {
		/// <summary>
		/// Layout modes; only Big changes the group panel when grouping is switched.
		/// </summary>
		public enum ListStyles
		{
			Default,
			Big,
			Icons
		};

        #region Public Methods

        public static readonly RoutedEvent SelectionChangedEvent = EventManager.RegisterRoutedEvent("SelectionChanged", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(ListBoxStyle));

        public event RoutedEventHandler SelectionChanged
        {
            add { AddHandler(SelectionChangedEvent, value); }
            remove { RemoveHandler(SelectionChangedEvent, value); }
        }

        public static readonly DependencyProperty ItemsProperty = DependencyProperty.Register("Items",
            typeof(ObservableCollection<StyleContainer>), typeof(ListBoxStyle), new UIPropertyMetadata(null));

        /// <summary>
        /// Setting either Session or StyleController starts a load, so setting both queues two
        /// server loads.
        /// </summary>
        public static readonly DependencyProperty SessionProperty = DependencyProperty.Register("Session",
            typeof(NGSession), typeof(ListBoxStyle), new UIPropertyMetadata(null, (s, e) => { (s as ListBoxStyle).Load(); }));

        public static readonly DependencyProperty ItemWidthProperty = DependencyProperty.Register("ItemWidth",
            typeof(double), typeof(ListBoxStyle), new UIPropertyMetadata(128.0));

        public static readonly DependencyProperty ItemHeightProperty = DependencyProperty.Register("ItemHeight",
            typeof(double), typeof(ListBoxStyle), new UIPropertyMetadata(192.0));

        public static readonly DependencyProperty ListStyleProperty = DependencyProperty.Register("ListStyle",
            typeof(ListStyles), typeof(ListBoxStyle), new UIPropertyMetadata(ListStyles.Default));

        public static readonly DependencyProperty StyleControllerProperty = DependencyProperty.Register("StyleController",
            typeof(NGStyleController), typeof(ListBoxStyle), new UIPropertyMetadata(null, (s, e) => { (s as ListBoxStyle).Load(); }));

        public static readonly DependencyProperty ShowSearchProperty = DependencyProperty.Register("ShowSearch",
            typeof(bool), typeof(ListBoxStyle), new PropertyMetadata(false));

        public static readonly DependencyProperty GroupCategoriesProperty = DependencyProperty.Register("GroupCategories",
            typeof(bool), typeof(ListBoxStyle), new UIPropertyMetadata(true, (s, e) => { (s as ListBoxStyle).UpdateGroupCategories(); }));

        public ObservableCollection<StyleContainer> Items
        {
            get { return (ObservableCollection<StyleContainer>)GetValue(ItemsProperty); }
            set { SetValue(ItemsProperty, value); }
        }

        /// <summary>
        /// get and set the session to use with this controller
        /// </summary>
        [Category("Common Properties")]
        public NGSession Session
        {
            get { return (NGSession)GetValue(SessionProperty); }
            set { SetValue(SessionProperty, value); }
        }

        /// <summary>
        /// Item width of the items represented by this control
        /// </summary>
        [Category("Common Properties")]
        public double ItemWidth
        {
            get { return (double)GetValue(ItemWidthProperty); }
            set { SetValue(ItemWidthProperty, value); }
        }

        /// <summary>
        /// Item height of the items represented by this control
        /// </summary>
        [Category("Common Properties")]
        public double ItemHeight
        {
            get { return (double)GetValue(ItemHeightProperty); }
            set { SetValue(ItemHeightProperty, value); }
        }

		/// <summary>
		/// gets and sets the current style to use
		/// 
		/// the list is drawn using a Big, Default or Icon style, depending on what this value is set to
		/// </summary>
		public ListStyles ListStyle
		{
			get { return (ListStyles)GetValue(ListStyleProperty); }
            set { SetValue(ListStyleProperty, value); }
		}

        /// <summary>
        /// get and set the style controller to use with this control, this provides the preview images 
        /// </summary>
        [Category("Common Properties")]
        public NGStyleController StyleController
        {
            get { return (NGStyleController)GetValue(StyleControllerProperty); }
            set { SetValue(StyleControllerProperty, value); }
        }

        /// <summary>
        /// show or hide the search control
        /// </summary>
        public bool ShowSearch
        {
            get { return (bool)GetValue(ShowSearchProperty); }
            set { SetValue(ShowSearchProperty, value); }
        }

        /// <summary>
        /// set the grouping using the category for grouping
        /// </summary>
        [Category("Common Properties")]
        public bool GroupCategories
        {
            get { return (bool)GetValue(GroupCategoriesProperty); }
            set { SetValue(GroupCategoriesProperty, value); }
        }

		/// <summary>
		/// get the selected style
		/// </summary>
		public NGStyle SelectedStyle
		{
			// Null when nothing is selected or the list has not loaded.
			get { StyleContainer container = innerListBox.SelectedItem as StyleContainer;  if (container != null) return container.Item; return null; }
		}

        private string selectedUID;

		/// <summary>
		/// get the unique ID of the selected style
		/// 
		/// get or set the selected style to a given unique id of the style to select - or nothing. If you get the selectedstyle 
		/// before the control has loaded it will return an empty string.
		/// </summary>
		public string SelectedUID
		{
			get { if (SelectedStyle == null) return ""; return SelectedStyle.UID; }
			// The wanted UID is kept so the selection can be applied after the styles arrive;
			// setting it before load simply waits.
			set { selectedUID = value; UpdateSelectedUID(); }
		}

        #endregion

        #region Private Methods

		/// <summary>
		/// create the data items and populate with styles from the server
		/// </summary>
        public ListBoxStyle()
        {
            InitializeComponent();

            // The default view must be taken from this same collection instance; Items is only
            // cleared and refilled, never replaced, so the view, grouping and filter stay
            // attached.
            Items = new ObservableCollection<StyleContainer>();

            defaultView = CollectionViewSource.GetDefaultView(Items);

            // Runs with the default GroupCategories of true, because the changed callback does not
            // fire for a default value.
            UpdateGroupCategories();

            Loaded += new RoutedEventHandler(ListBoxStyle_Loaded);
        }

        /// <summary>
        /// Named controls may not be ready when SelectedUID is first set, so the selection is
        /// applied again once the control is loaded.
        /// </summary>
        void ListBoxStyle_Loaded(object sender, RoutedEventArgs e)
        {
            UpdateSelectedUID();
        }

		/// <summary>
		/// query the server for the styles if we haven't done so, route final result to the items list
		/// </summary>
        private void Load()
        {
            if (Session != null && StyleController != null)
            {
                LoadState = NGObject.LoadStates.Loading;

                StyleController.QueueLoadStyleCollectionFromServer(r =>
                {
                    // Cleared first so that a second load replaces the list instead of adding
                    // duplicates.
                    Items.Clear();

                    foreach (NGStyleCollection collection in r.Values)
                    {
                        foreach (NGStyle style in collection.Items.Values)
                        {
                            Items.Add(new StyleContainer(StyleController, collection, style));
                        }
                    }

                    // update the selection once we are loaded
                    UpdateSelectedUID();

                    LoadState = NGObject.LoadStates.Normal;
                },
                    x =>
                    {
                        LoadState = NGObject.LoadStates.Error;

                        loadStateChrome.LoadExpection = x;
                    });
            }
        }
        

		/// <summary>
		/// change the seletion to match the selecteduid
		/// </summary>
        private void UpdateSelectedUID()
        {
            // Every container with a matching UID is selected in turn, so with duplicates the last
            // one wins.
            if (Session != null && StyleController != null && selectedUID != null)
            {
                foreach (StyleContainer container in Items)
                {
                    if (container.Item.UID == selectedUID)
                    {
                        innerListBox.SelectedItem = container;

                        // do the scroll in a second, otherwise it doesn't work correctly
                        this.Dispatcher.BeginInvoke(DispatcherPriority.ContextIdle, new Action(() =>
                        {
	                        innerListBox.ScrollIntoView(innerListBox.SelectedItem);
                        }));
                    }
                }
            }
        }
		
		/// <summary>
		/// Get and set the state, this enable or desiable this dialog while the styles are loaded
		/// </summary>
		NGObject.LoadStates LoadState
		{
			get { return loadStateChrome.LoadState; }
			set 
			{ 
				loadStateChrome.LoadState = value;
				
				// The whole control is disabled only while loading; after an error it stays
				// enabled so the retry is reachable.
				IsEnabled = loadStateChrome.LoadState != NGObject.LoadStates.Loading;
			}
		}
		
		/// <summary>
		/// group the items by category
		/// </summary>
		private void UpdateGroupCategories()
        {
            if (GroupCategories)
            {
                // The count check keeps a second grouping call from adding a second identical
                // group level.
                if (defaultView.GroupDescriptions.Count == 0)
                {
                    defaultView.GroupDescriptions.Add(new PropertyGroupDescription("Group"));
                }

                radioButtonGroups.IsChecked = true;
                menuGroup.IsChecked = true;
                menuUnGroup.IsChecked = false;

                if (ListStyle == ListStyles.Big)
                {
                    // Assumes the list box declares at least one GroupStyle; index 0 throws
                    // otherwise.
                    innerListBox.GroupStyle[0].Panel = (ItemsPanelTemplate)this.FindResource("panelStack");
                }

                // Groups are ordered by collection UID, not name, and styles by caption within
                // each group.
                defaultView.SortDescriptions.Clear();
                defaultView.SortDescriptions.Add(new SortDescription("GroupUID", System.ComponentModel.ListSortDirection.Ascending));
                defaultView.SortDescriptions.Add(new SortDescription("Caption", System.ComponentModel.ListSortDirection.Ascending));
            }
            else
            {
                defaultView.GroupDescriptions.Clear();                
                radioButtonAlpha.IsChecked = true;
                menuGroup.IsChecked = false;
                menuUnGroup.IsChecked = true;

                if (ListStyle == ListStyles.Big)
                {
                    innerListBox.GroupStyle[0].Panel = (ItemsPanelTemplate)this.FindResource("panelWrap");
                }

                // Without grouping, sorting is by caption alone across all collections.
                defaultView.SortDescriptions.Clear();
                defaultView.SortDescriptions.Add(new SortDescription("Caption", System.ComponentModel.ListSortDirection.Ascending));
            }
        }

        #region Commands
        private void CommandBindingGroupCategories_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            GroupCategories = true;
        }

        private void CommandBindingUnGroupCategories_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            GroupCategories = false;
        }

        /// <summary>
        /// holds the default view of all the style items
        /// </summary>
        private ICollectionView defaultView;

        private void innerListBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            this.RaiseEvent(new RoutedEventArgs(ListBoxStyle.SelectionChangedEvent, this));
        }

        StyleContainer lastSelection = null;

        /// <summary>
        /// The selection from before the search is remembered once, so clearing the box can restore
        /// it after the filter removed it.
        /// </summary>
        private void TextBoxSearch_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (defaultView != null)
            {
                if (lastSelection == null && innerListBox.SelectedItem != null)
                {
                    lastSelection = (StyleContainer)innerListBox.SelectedItem;
                }

                // Matches a case-insensitive substring of the caption or group name; empty text
                // matches every item.
                defaultView.Filter = i =>
                {
                    StyleContainer item = i as StyleContainer;

                    if (item != null)
                    {
                        if (item.Caption.IndexOf(textBoxSearch.Text, StringComparison.CurrentCultureIgnoreCase) >= 0)
                        {
                            return true;
                        }

                        if (item.Group.IndexOf(textBoxSearch.Text, StringComparison.CurrentCultureIgnoreCase) >= 0)
                        {
                            return true;
                        }
                    }

                    return false;
                };

                // if the search has cleared, re-set the select to be the old one.
                if (innerListBox.SelectedItem == null && textBoxSearch.Text == "" && lastSelection != null)
                {
                    innerListBox.SelectedItem = lastSelection;
                    lastSelection = null;
                }
            }
        }


        #endregion

        #endregion
    }

    #region Supporting Classes

    /// <summary>
    /// Wraps a style so that data about it can be bound to the listbox
    /// </summary>
    public class StyleContainer
    {
        string preview;

        /// <summary>
        /// Bindable preview name of an image with the path of the server maked absolute
        /// </summary>
        public string Preview { get { return preview; } }

        string group;

        /// <summary>
        /// The bindable group category, copies the value of the collection
        /// </summary>
        public string Group { get { return group; } }
        
        string groupuid;
        /// <summary>
        /// The bindable group UID, copies the value of the styleCollection
        /// </summary>
        public string GroupUID { get { return groupuid; } }

        string caption;

        /// <summary>
        /// The bindable caption, copies the value of the style
        /// </summary>
        public string Caption { get { return caption; } }

        NGStyle item;

        /// <summary>
        /// Reference to the style that represents this item
        /// </summary>
        public NGStyle Item { get { return item; } }

        /// <summary>
        /// creates a new styleContainer
        /// </summary>
        public StyleContainer(NGStyleController styleController, NGStyleCollection styleCollection, NGStyle item)
        {
            caption = item.Caption;
            // Preview is the server path joined with the style's relative image path using forward
            // slashes.
            preview = NG.CombinePathsUnix(styleController.ServerPath, item.Preview);
            group = styleCollection.Caption;
            groupuid = styleCollection.UID;

            this.item = item;
        }
    }
    #endregion

}
