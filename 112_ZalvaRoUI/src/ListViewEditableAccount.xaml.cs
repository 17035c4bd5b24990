/*
 * A WPF control that lists a session's accounts, sorts them by the clicked column header, and
 * routes the Add, Edit, Delete and Reload commands to dialog windows. Setting Session queues a
 * load through Session.AccountController with two callbacks. The success callback wraps the result
 * in a CollectionViewSource and binds its view to innerListView. The error callback hands the
 * exception to loadStateChrome. Header clicks keep the last header and direction in fields and
 * rewrite the view's sort description.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;

namespace ZalvaRo.UI
{
	public partial class ListViewEditableAccount : UserControl
	{
		public ListViewEditableAccount()
		{
			this.InitializeComponent();
			// This runs after InitializeComponent so that loadStateChrome exists. Without it, the
			// setter silently does nothing and the loading indicator would not show before a
			// Session arrives.
			this.LoadState = NGObject.LoadStates.Loading;
		}

		#region User Properties

		//____________

		public static readonly DependencyProperty SessionProperty =
			DependencyProperty.Register
			(
				"Session",
				typeof(NGSession),
				typeof(ListViewEditableAccount),
				new UIPropertyMetadata(null, (s, e) =>
				{
					ListViewEditableAccount me = (ListViewEditableAccount)s;
					// Every new non-null Session value queues a non-forced load.
					if (e.NewValue != null)
						me.QueueLoadAccounts(false);
				})
			);

		[Category("Common Properties")]
		public NGSession Session
		{
			get { return (NGSession)GetValue(SessionProperty); }
			set { SetValue(SessionProperty, value); }
		}

		//____________

		public static readonly DependencyProperty AccountsProperty =
			DependencyProperty.Register
			(
				"Accounts",
				typeof(ObservableCollection<NGAccount>),
				typeof(ListViewEditableAccount),
				new UIPropertyMetadata(null)
			);

		public ObservableCollection<NGAccount> Accounts
		{
			get { return (ObservableCollection<NGAccount>)GetValue(AccountsProperty); }
			set { SetValue(AccountsProperty, value); }
		}

		//____________

		NGObject.LoadStates LoadState
		{
			// Falls back to NotInitialized while loadStateChrome is null, for example before
			// InitializeComponent has run.
			get
			{
				if (loadStateChrome != null)
					return loadStateChrome.LoadState;
				else
					return NGObject.LoadStates.NotInitialized;
			}
			set
			{
				if (loadStateChrome != null)
				{
					loadStateChrome.LoadState = value;
					// The chrome is made visible only for the Loading state. Normal and Error both
					// pass false to BoolToVisibilty.
					loadStateChrome.Visibility = NGUI.BoolToVisibilty(loadStateChrome.LoadState == NGObject.LoadStates.Loading);
				}
			}
		}

		#endregion User Properties

		#region Private Methods

		//____________

		private void QueueLoadAccounts(bool forceReload)
		{
			// Loading is set before the request is queued so the Reload handler refuses new
			// requests until a callback changes the state. Session must be non-null here.
			this.LoadState = NGObject.LoadStates.Loading;
			Session.AccountController.QueueLoadAll(HandleLoadSuccess, HandleError, forceReload);
		}

		//____________

		private void HandleLoadSuccess(ObservableCollection<NGAccount> result)
		{
			this.Accounts = result;

			// A fresh CollectionViewSource is built on every successful load, so sort descriptions
			// from an earlier load do not carry over.
			this.dataView = new CollectionViewSource();
			this.dataView.Source = this.Accounts;
			this.innerListView.ItemsSource = this.dataView.View;
			this.LoadState = NGObject.LoadStates.Normal;
		}

		//____________

		private void HandleError(Exception ex)
		{
			this.LoadState = NGObject.LoadStates.Error;
			loadStateChrome.LoadExpection = ex;
		}

		//____________

		CollectionViewSource dataView;
		/// <summary>
		/// Sort state kept between header clicks, so a second click on the same header can reverse
		/// the direction.
		/// </summary>
		ListSortDirection lastDirection = ListSortDirection.Ascending;
		GridViewColumnHeader lastHeaderClicked = null;

		void ColumnHeader_Click(object sender, RoutedEventArgs e)
		{
			GridViewColumnHeader column = e.OriginalSource as GridViewColumnHeader;

			// Padding headers are skipped; only real column headers trigger sorting.
			if (column != null
					&& !(column.Role == GridViewColumnHeaderRole.Padding)
				)
			{
				ListSortDirection direction;

				// Example: the first click on a header sorts Ascending, a second click on it gives
				// Descending, and a third gives Ascending again. Clicking a different header
				// always restarts at Ascending.
				if (column != this.lastHeaderClicked)
					direction = ListSortDirection.Ascending;
				else
				{
					if (this.lastDirection == ListSortDirection.Ascending)
						direction = ListSortDirection.Descending;
					else
						direction = ListSortDirection.Ascending;
				}

				// The position in the GridView's column order selects the field in Sort, so
				// reordering columns changes which field each header sorts by.
				int columnIndex = ((GridView)innerListView.View).Columns.IndexOf(column.Column);
				Sort(columnIndex, direction);

				if (direction == ListSortDirection.Ascending)
					column.Column.HeaderTemplate = this.Resources["HeaderTemplateArrowUp"] as DataTemplate;
				else
					column.Column.HeaderTemplate = this.Resources["HeaderTemplateArrowDown"] as DataTemplate;

				// Only the newly clicked header keeps an arrow template; the previous one is reset
				// to the default header.
				if (this.lastHeaderClicked != null && this.lastHeaderClicked != column)
				{
					this.lastHeaderClicked.Column.HeaderTemplate = null;
				}

				this.lastDirection = direction;
				this.lastHeaderClicked = column;
			}
		}

		//____________

		void CommandBindingAdd_Executed(object sender, ExecutedRoutedEventArgs e)
		{
			Add();
		}

		void CommandBindingDelete_Executed(object sender, ExecutedRoutedEventArgs e)
		{
			Delete();
		}

		void CommandBindingDelete_CanExecute(object sender, CanExecuteRoutedEventArgs e)
		{
			// Delete works on any multi-selection, while Edit below needs a single SelectedItem.
			e.CanExecute = this.innerListView.SelectedItems.Count > 0;
			e.Handled = true;
		}

		void CommandBindingEdit_Executed(object sender, ExecutedRoutedEventArgs e)
		{
			Edit();
		}

		void CommandBindingEdit_CanExecute(object sender, CanExecuteRoutedEventArgs e)
		{
			e.CanExecute = this.innerListView.SelectedItem != null;
			e.Handled = true;
		}

		//____________

		private void innerListView_MouseDoubleClick(object sender, MouseButtonEventArgs e)
		{
			// Double-clicks that do not land inside a row, such as on a header or empty space, are
			// ignored.
			ListBoxItem listBoxItem = NGUI.GetParent<ListBoxItem>(e.OriginalSource as DependencyObject);
			if (listBoxItem == null)
				return;

			Edit();
		}

		//____________

		private void Sort(int index, ListSortDirection direction)
		{
			// Example: index 1 sorts by LoginState, and index 3 or more returns unchanged.
			// dataView is null until the first successful load, so clicks before that do nothing.
			string[] fieldNames = new string[] { "DisplayName", "LoginState", "CreationDate" };

			if (index > fieldNames.Length - 1 || this.dataView == null)
				return;

			// Clearing first keeps exactly one sort key active.
			this.dataView.SortDescriptions.Clear();
			SortDescription sortInfo = new SortDescription(fieldNames[index], direction);
			this.dataView.SortDescriptions.Add(sortInfo);
			this.dataView.View.Refresh();
		}

		//____________

		private void Edit()
		{
			NGAccount account = this.innerListView.SelectedItem as NGAccount;
			if (account == null)
				return;

			WindowEditAccount.EditAccount(account, this.Session, this);
		}

		private void Delete()
		{
			List<NGObjectNamed> objectsToDelete = new List<NGObjectNamed>();
			// Each selected item is cast to NGObjectNamed as it is copied.
			foreach (NGObjectNamed o in this.innerListView.SelectedItems)
			{
				objectsToDelete.Add(o);
			}

			string itemDescription = (string)this.Resources["account"];

			WindowTrash.Delete(this.Session, objectsToDelete, WindowTrash.DeleteModes.Delete, false, itemDescription, this);
		}

		//____________

		private void Add()
		{
			NGAccount account = new NGAccount();
			// The new account is added to AccountController.Items only when the dialog returns
			// true. Otherwise it is discarded.
			bool result = WindowEditAccount.EditAccount(account, this.Session, this);
			if (result == false)
				return;

			Session.AccountController.Items.Add(account);
			// Selects and scrolls to the new account so it is visible after insertion.
			this.innerListView.SelectedItem = account;
			this.innerListView.ScrollIntoView(account);
		}

		//____________

		void CommandBindingReload_Executed(object sender, ExecutedRoutedEventArgs e)
		{
			// Reload is ignored while a load is pending. Otherwise it queues a forced reload.
			if (this.LoadState == NGObject.LoadStates.Loading)
				return;

			QueueLoadAccounts(true);
		}


		#endregion Private Methods
	}

	//____________
	//____________
	//____________
	//____________
	//____________

	static public class ListViewEditableAccountCommands
	{
		/// <summary>
		/// Routed commands, each with identical text and name and owned by this class, that the
		/// CommandBinding handlers above respond to.
		/// </summary>
		public static readonly RoutedUICommand Add = new RoutedUICommand("Add", "Add", typeof(ListViewEditableAccountCommands));
		public static readonly RoutedUICommand Delete = new RoutedUICommand("Delete", "Delete", typeof(ListViewEditableAccountCommands));
		public static readonly RoutedUICommand Edit = new RoutedUICommand("Edit", "Edit", typeof(ListViewEditableAccountCommands));
		public static readonly RoutedUICommand Reload = new RoutedUICommand("Reload", "Reload", typeof(ListViewEditableAccountCommands));
	}
}
