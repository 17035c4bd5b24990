/*
 * A lookless control for moderating guestbook posts. Setting Session or ParagraphUID starts an
 * asynchronous load through NGGuestbookPostController, and the results replace the contents of
 * Items. OnApplyTemplate finds the list box and the load-state parts, binds the routed commands
 * and attaches the visibility filter to the default view of Items. The View, Hide and Delete
 * commands collect the selected posts through GetPostsToUpdate and hand them to WindowUpdatePosts
 * with the matching mode. Busy disables the control and shows the loading chrome while a load
 * runs.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Documents;
using System.Windows.Input;
using ZalvaRo;
using ZalvaRo.UI;

namespace NGPluginParagraphGuestbookNS
{
	public class ListBoxPosts : Control
	{
		/// <summary>
		/// All accepts every post, Visible accepts posts whose Visible is true and Hidden the rest;
		/// the Filter command's parameter names one of these as a string.
		/// </summary>
		public enum FilterModes
		{
			All, Visible, Hidden
		}

		/// <summary>
		/// The filter is attached to the default view of whichever collection is here when the
		/// template is applied.
		/// </summary>
		public static readonly DependencyProperty ItemsProperty =
			DependencyProperty.Register ("Items", typeof (ObservableCollection<NGGuestbookPost>),
			      typeof (ListBoxPosts), new UIPropertyMetadata (null));
		
		/// <summary>
		/// A change to either property reloads the posts, but UpdatePosts does nothing until both
		/// are non-null.
		/// </summary>
		public static readonly DependencyProperty SessionProperty =
			DependencyProperty.Register ("Session", typeof (NGSession), typeof (ListBoxPosts),
			      new UIPropertyMetadata (null, (s, e) => ((ListBoxPosts)s).UpdatePosts ()));
		
		public static readonly DependencyProperty ParagraphUIDProperty =
			DependencyProperty.Register ("ParagraphUID", typeof (string), typeof (ListBoxPosts),
			      new UIPropertyMetadata (null, (s, e) => ((ListBoxPosts)s).UpdatePosts ()));

		/// <summary>
		/// A change only refreshes the existing view; posts are not reloaded.
		/// </summary>
		public static readonly DependencyProperty FilterModeProperty =
			DependencyProperty.Register ("FilterMode", typeof (FilterModes), typeof (ListBoxPosts),
			      new UIPropertyMetadata (FilterModes.All, (s, e) => ((ListBoxPosts)s).FilterModeChanged ()));
		
		
		private bool busy;
		/// <summary>
		/// Created on the first load and reused for every later load.
		/// </summary>
		private NGGuestbookPostController controller;
		private ListBox listBox;
		private LoadStateChrome loadStateChrome;
		private ICollectionView filterView;


		public ObservableCollection<NGGuestbookPost> Items
		{
			get { return (ObservableCollection<NGGuestbookPost>) GetValue (ItemsProperty); }
			set { SetValue (ItemsProperty, value); }
		}
		
		
		public NGSession Session
		{
			get { return (NGSession) GetValue (SessionProperty); }
			set { SetValue (SessionProperty, value); }
		}
		
		
		public string ParagraphUID
		{
			get { return (string) GetValue (ParagraphUIDProperty); }
			set { SetValue (ParagraphUIDProperty, value); }
		}
		
		
		public FilterModes FilterMode
		{
			get { return (FilterModes) GetValue (FilterModeProperty); }
			set { SetValue (FilterModeProperty, value); }
		}


		/// <summary>
		/// Returns a new list of the three modes on each read, in declaration order.
		/// </summary>
		public List <FilterModes> AllFilterModes
		{
			get
			{
				return new List<FilterModes> ()
				       {
				         FilterModes.All, FilterModes.Visible, FilterModes.Hidden
				       };
			}
		}
		

		/// <summary>
		/// Acts only when the value changes. True disables the whole control and shows the chrome
		/// in the Loading state; false re-enables the control and collapses the chrome. Chrome
		/// updates are skipped until the template has supplied it.
		/// </summary>
		public bool Busy
		{
			get { return busy; }
			set
			{
				if (busy != value)
				{
					busy = value;
					IsEnabled = !busy;
					if (loadStateChrome != null)
						loadStateChrome.LoadState = busy ? NGObject.LoadStates.Loading : NGObject.LoadStates.Normal;
					if (loadStateChrome != null)
						loadStateChrome.Visibility = busy ? Visibility.Visible : Visibility.Collapsed;
				}
			}
		}

		
		
		static ListBoxPosts ()
		{
			FrameworkElement.DefaultStyleKeyProperty.OverrideMetadata (typeof (ListBoxPosts),
			    new FrameworkPropertyMetadata (typeof (ListBoxPosts)));
		}


		/// <summary>
		/// Each instance gets its own collection, because the property's default value is null.
		/// </summary>
		public ListBoxPosts ()
		{
			Items = new ObservableCollection<NGGuestbookPost> ();
		}


		#region commands

		public void CommandEdit_Executed (object sender, ExecutedRoutedEventArgs e)
		{
			EditItem ();
		}

		
		public void CommandSelectAll_Executed (object sender, ExecutedRoutedEventArgs e)
		{
			listBox.SelectAll ();
		}
		
		
		public void CommandFilter_Executed (object sender, ExecutedRoutedEventArgs e)
		{
			// The parameter string is converted with All given as the fallback value.
			FilterMode = NG.StringToEnum ((string) e.Parameter, FilterModes.All);
		}

		
		public void CommandRefresh_Executed (object sender, ExecutedRoutedEventArgs e)
		{
			// Ignored while a load is running, so loads do not overlap.
			if (! Busy)
				UpdatePosts ();
		}


		public void CommandView_Executed (object sender, ExecutedRoutedEventArgs e)
		{
			// View acts only on selected posts that are hidden, Hide only on visible ones and
			// Delete on every selected post.
			var queue = GetPostsToUpdate (false);
			// Nothing opens when the selection holds no matching post; the window also receives
			// Items.
			if (queue.Count > 0)
				WindowUpdatePosts.Show (Session, queue, Items, WindowUpdatePosts.UpdateModes.View, this);
		}

		
		public void CommandHide_Executed (object sender, ExecutedRoutedEventArgs e)
		{
			var queue = GetPostsToUpdate (true);
			if (queue.Count > 0)
				WindowUpdatePosts.Show (Session, queue, Items, WindowUpdatePosts.UpdateModes.Hide, this);
		}


		public void CommandDelete_Executed (object sender, ExecutedRoutedEventArgs e)
		{
			var queue = GetPostsToUpdate ();
			if (queue.Count > 0)
				WindowUpdatePosts.Show (Session, queue, Items, WindowUpdatePosts.UpdateModes.Delete, this);
		}

		
		public void CommandEdit_CanExecute (object sender, CanExecuteRoutedEventArgs e)
		{
			// CanExecute stays false unless a post is selected; with several selected, EditItem
			// edits SelectedItem, the first one.
			if (listBox != null && listBox.SelectedItem != null)
				e.CanExecute = true;
		}

		
		public void CommandHide_CanExecute (object sender, CanExecuteRoutedEventArgs e)
		{
			// Recomputed on every requery, so Hide is enabled only while the selection contains at
			// least one visible post.
			if (GetPostsToUpdate (true).Count > 0)
				e.CanExecute = true;
		}

		
		public void CommandView_CanExecute (object sender, CanExecuteRoutedEventArgs e)
		{
			if (GetPostsToUpdate (false).Count > 0)
				e.CanExecute = true;
		}

		
		public void CommandDelete_CanExecute (object sender, CanExecuteRoutedEventArgs e)
		{
			if (GetPostsToUpdate ().Count > 0)
				e.CanExecute = true;
		}
	
		#endregion

		
		private void FilterModeChanged ()
		{
			if (filterView != null)
				filterView.Refresh ();
		}

		
		#region events
		
		private void listBox_ContextMenuOpening (object sender, ContextMenuEventArgs e)
		{
			// Before the menu shows, each Filter menu item is checked only if its parameter string
			// equals the current mode's string.
			foreach (var i in listBox.ContextMenu.Items)
			{
				var m = i as MenuItem;
				if (m != null)
				{
					if (m.Command == ListBoxPostsCommands.Filter)
						m.IsChecked = (string) m.CommandParameter == FilterMode.EnumToString ();
				}
			}
		}
		
		
		private void listBox_MouseDoubleClick (object sender, MouseButtonEventArgs e)
		{
			// Edits only when the double-click came from inside a ListBoxItem, so clicks on empty
			// space are ignored.
			if (NGUI.GetParent<ListBoxItem> (e.OriginalSource as DependencyObject) != null)
				EditItem ();
		}
		
		#endregion


		public override void OnApplyTemplate ()
		{
			// Both parts are optional. Without the list box no mouse handlers are attached, and
			// GetPostsToUpdate returns empty queues.
			listBox = GetTemplateChild ("PART_listbox") as ListBox;
			loadStateChrome = GetTemplateChild ("PART_loadStateChrome") as LoadStateChrome;
			if (listBox != null)
			{
				listBox.MouseDoubleClick += listBox_MouseDoubleClick;
				listBox.ContextMenuOpening += listBox_ContextMenuOpening;
			}

			CommandBindings.Add (new CommandBinding (ListBoxPostsCommands.Edit, CommandEdit_Executed, CommandEdit_CanExecute));
			CommandBindings.Add (new CommandBinding (ListBoxPostsCommands.View, CommandView_Executed, CommandView_CanExecute));
			CommandBindings.Add (new CommandBinding (ListBoxPostsCommands.Hide, CommandHide_Executed, CommandHide_CanExecute));
			CommandBindings.Add (new CommandBinding (ListBoxPostsCommands.Delete, CommandDelete_Executed, CommandDelete_CanExecute));
			CommandBindings.Add (new CommandBinding (ListBoxPostsCommands.Filter, CommandFilter_Executed));
			CommandBindings.Add (new CommandBinding (ListBoxPostsCommands.Refresh, CommandRefresh_Executed));
			CommandBindings.Add (new CommandBinding (ApplicationCommands.SelectAll, CommandSelectAll_Executed));

			// The filter is attached only here, so FilterModeChanged has nothing to refresh before
			// the template is applied.
			filterView = CollectionViewSource.GetDefaultView (Items);
			filterView.Filter = Filter;
		}


		/// <summary>
		/// With null, every selected post is queued; with true or false, only posts whose Visible
		/// matches. E.g. three selected posts with two visible give 2 for true, 1 for false and 3
		/// for null, in SelectedItems order.
		/// </summary>
		private Queue<NGGuestbookPost>GetPostsToUpdate (bool? visible = null)
		{
			var queue = new Queue<NGGuestbookPost> ();
			if (listBox != null)
			{
				foreach (NGGuestbookPost post in listBox.SelectedItems)
				{
					if (visible != null && post.Visible != visible)
						continue;
					queue.Enqueue (post);
				}
			}
			return queue;
		}


		private bool Filter (object post)
		{
			switch (FilterMode)
			{
				case FilterModes.Visible:
					return ((NGGuestbookPost)post).Visible;
				case FilterModes.Hidden:
					return ! ((NGGuestbookPost)post).Visible;
			}
			// The All mode falls through to here and accepts every post.
			return true;
		}

		
		private void UpdatePosts ()
		{
			// An empty ParagraphUID still counts as set. Busy is raised before queuing, and
			// HandleLoadSuccess or HandleError lowers it.
			if (Session != null && ParagraphUID != null)
			{
				Busy = true;
				if (controller == null)
					controller = new NGGuestbookPostController (Session);
				
				controller.QueueLoadPosts (ParagraphUID, HandleLoadSuccess, HandleError);
			}
		}

		
		private void EditItem ()
		{
			if (listBox.SelectedItem is NGGuestbookPost item)
			{
				// The post is removed from Items only when WindowEditPost.Show returns true.
				if (WindowEditPost.Show (Session, item, this))
					Items.Remove (item);
			}
		}

		
		private void HandleError (Exception ex)
		{
			// Busy is cleared first so the control is re-enabled before the exception is handled.
			Busy = false;
			ex.HandleException ();
		}
		
		
		private void HandleLoadSuccess (List <NGGuestbookPost> posts)
		{
			// The existing collection is refilled rather than replaced, so the filtered view keeps
			// tracking the same instance.
			Items.Clear ();
			foreach (NGGuestbookPost post in posts)
				Items.Add (post);
			Busy = false;
		}
	}
	
	
	/// <summary>
	/// Text and gesture labels come from PluginResources: F2 edits, Shift+F6 hides, F6 shows,
	/// Delete deletes, F5 refreshes. Filter has fixed text and no gesture.
	/// </summary>
	public static class ListBoxPostsCommands
	{
		public static readonly RoutedUICommand Edit;
		public static readonly RoutedUICommand Hide;
		public static readonly RoutedUICommand View;
		public static readonly RoutedUICommand Delete;
		public static readonly RoutedUICommand Refresh;
		public static readonly RoutedUICommand Filter;

		static ListBoxPostsCommands ()
		{
			Edit = new RoutedUICommand ((string) PluginResources.Instance ["CommandEdit"], "Edit", typeof (ListBoxPostsCommands));
			Edit.InputGestures.Add (new KeyGesture (Key.F2, ModifierKeys.None, (string) PluginResources.Instance ["CommandEditKey"]));
			Hide = new RoutedUICommand ((string) PluginResources.Instance ["CommandHide"], "Hide", typeof (ListBoxPostsCommands));
			Hide.InputGestures.Add (new KeyGesture (Key.F6, ModifierKeys.Shift, (string) PluginResources.Instance ["CommandHideKey"]));
			View = new RoutedUICommand ((string) PluginResources.Instance ["CommandView"], "View", typeof (ListBoxPostsCommands));
			View.InputGestures.Add (new KeyGesture (Key.F6, ModifierKeys.None, (string) PluginResources.Instance ["CommandViewKey"]));
			Delete = new RoutedUICommand ((string) PluginResources.Instance ["CommandDelete"], "Delete", typeof (ListBoxPostsCommands));
			Delete.InputGestures.Add (new KeyGesture (Key.Delete, ModifierKeys.None, (string) PluginResources.Instance ["CommandDeleteKey"]));
			Refresh = new RoutedUICommand ((string) PluginResources.Instance ["CommandRefresh"], "Refresh", typeof (ListBoxPostsCommands));
			Refresh.InputGestures.Add (new KeyGesture (Key.F5, ModifierKeys.None, (string) PluginResources.Instance ["CommandRefreshKey"]));
			Filter = new RoutedUICommand ("Filter", "Filter", typeof (ListBoxPostsCommands));
		}
	}
}
