/*
 * A WPF control that lists the revisions of one plugin page and lets the user add, edit, publish,
 * delete and open properties for them. Whenever Session or Page changes and both are set, the
 * children of the page's parent are queued for loading, and the whole Revisions collection is
 * replaced. CollectionViewSource_Filter then shows only entries with a non-empty RevisionUID whose
 * ObjectUID matches Page. The control does no editing itself: edit, double-click, confirmed add
 * and publish raise EditRevision for the host. Properties and delete open dialog windows.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;

namespace ZalvaRo.UI
{
	public partial class ListViewEditableRevisions : UserControl
	{
		//____________

		public delegate void EditRevisionDelegate(NGPluginPage revision);
		/// <summary>
		/// Raised by edit, double-click, a confirmed add and publish. With no subscriber, edit does
		/// nothing and add skips its confirmation.
		/// </summary>
		public event EditRevisionDelegate EditRevision;

		//____________

		public ListViewEditableRevisions()
		{
			// Set before InitializeComponent so bindings see an empty collection, not null, until
			// the first load completes.
			this.Revisions = new System.Collections.ObjectModel.ObservableCollection<NGPluginPage>();
			this.InitializeComponent();
		}

		#region User Properties

		//____________

		#region Session

		public static readonly DependencyProperty SessionProperty =
			DependencyProperty.Register
			(
				"Session",
				typeof(NGSession),
				typeof(ListViewEditableRevisions),
				new UIPropertyMetadata(null, (s, e) =>
				{
					ListViewEditableRevisions me = (ListViewEditableRevisions)s;
					// Session and Page changes both funnel into the same reload.
					me.HandlePagesChanged();
				})
			);

		[Category("Common Properties")]
		public NGSession Session
		{
			get { return (NGSession)GetValue(SessionProperty); }
			set { SetValue(SessionProperty, value); }
		}

		#endregion Session

		//____________

		#region Page

		public static readonly DependencyProperty PageProperty =
			DependencyProperty.Register
			(
				"Page",
				typeof(NGPluginPage),
				typeof(ListViewEditableRevisions),
				new UIPropertyMetadata(null, (s, e) =>
				{
					ListViewEditableRevisions me = (ListViewEditableRevisions)s;
					me.HandlePagesChanged();
				})
			);

		[Category("Common Properties")]
		public NGPluginPage Page
		{
			get { return (NGPluginPage)GetValue(PageProperty); }
			set { SetValue(PageProperty, value); }
		}

		#endregion Page

		//____________

		#region Revisions

		public static readonly DependencyProperty RevisionsProperty =
			DependencyProperty.Register
			(
				"Revisions",
				typeof(System.Collections.ObjectModel.ObservableCollection<NGPluginPage>),
				typeof(ListViewEditableRevisions),
				new UIPropertyMetadata(null)
			);

		[Category("Common Properties")]
		public System.Collections.ObjectModel.ObservableCollection<NGPluginPage> Revisions
		{
			get { return (System.Collections.ObjectModel.ObservableCollection<NGPluginPage>)GetValue(RevisionsProperty); }
			set { SetValue(RevisionsProperty, value); }
		}

		#endregion Revisions

		#endregion User Properties

		#region Event Handlers

		//____________

		private void HandlePagesChanged()
		{
			// Nothing happens until both values are set. A later null leaves the old Revisions in
			// place. Loading the children of ParentUID returns Page's siblings, which the view
			// filter narrows down.
			if (Session != null && Page != null)
				this.Session.PageController.QueueLoadChildren(this.Page.ParentUID, UpdateRevisions, HandleError, false, true);
		}

		//____________

		private void UpdateRevisions(NGItemList<NGPluginPage> revisions)
		{
			// Replaces the collection rather than merging, so earlier entries disappear.
			this.Revisions = revisions.Items;
		}

		//____________

		private void HandleError(System.Exception ex)
		{
		}

		//____________

		private void EditSelectedRevision()
		{
			// Can be null when nothing is selected and is passed to subscribers as is. The Edit
			// command is guarded by CanExecute, and double-click by the row check.
			NGPluginPage revision = this.innerListView.SelectedItem as NGPluginPage;

			if (this.EditRevision != null)
				this.EditRevision(revision);
		}

		//____________

		private void DeleteSelectedRevision()
		{
			var revisions = new List<NGObjectNamed>();

			// Each selected item is cast to NGPluginPage while being copied.
			foreach (NGPluginPage revision in innerListView.SelectedItems)
			{
				revisions.Add(revision);
			}

			// An empty selection opens no dialog.
			if (revisions.Count == 0)
				return;

			DeleteRevisions(revisions);
		}

		//____________

		private void DeleteRevisions(List<NGObjectNamed> revisions)
		{
			// FindResource throws if the "Revisions" resource key is missing. That string also
			// serves as the item description in the trash dialog.
			WindowTrash.Delete(this.Session, revisions, WindowTrash.DeleteModes.Delete, false, (string)this.FindResource("Revisions"));
		}

		//____________

		private void CommandBindingAdd_Executed(object sender, ExecutedRoutedEventArgs e)
		{
			// The new revision gets a freshly created local UID. A null result means no revision
			// was created.
			NGPluginPage newRevision = WindowCreateRevisionPage.Show(this.Session, this.Page, NG.CreateLocalUIDLong());

			// The confirmation appears only when a host listens to EditRevision, because OK would
			// otherwise have nothing to open.
			if (newRevision != null && this.EditRevision != null)
			{
				// The "RevisionAdded" resource is a format string that receives the revision name
				// as {0}. Cancel keeps the revision but skips the editor.
				if (MessageBox.Show(string.Format((string)this.FindResource("RevisionAdded"), newRevision.RevisionName),
						(string)this.FindResource("Revisions"),
						MessageBoxButton.OKCancel,
						MessageBoxImage.Question) == MessageBoxResult.OK)
				{
					if (this.EditRevision != null)
						this.EditRevision(newRevision);
				}
			}
		}

		//____________

		void CommandBindingProperties_CanExecute(object sender, CanExecuteRoutedEventArgs e)
		{
			e.Handled = true;
			e.CanExecute = this.innerListView.SelectedItem != null;
		}

		void CommandBindingProperties_Executed(object sender, ExecutedRoutedEventArgs e)
		{
			NGPluginPage revision = this.innerListView.SelectedItem as NGPluginPage;
			if (revision == null)
				return;

			WindowEditPage.EditPage(revision, this.Session, this);
		}

		//____________

		void CommandBindingEdit_CanExecute(object sender, CanExecuteRoutedEventArgs e)
		{
			e.Handled = true;
			e.CanExecute = this.innerListView.SelectedItem != null;
		}

		//____________

		void CommandBindingEdit_Executed(object sender, ExecutedRoutedEventArgs e)
		{
			EditSelectedRevision();
		}

		//____________

		void innerListView_MouseDoubleClick(object sender, MouseButtonEventArgs e)
		{
			ListBoxItem listBoxItem = NGUI.GetParent<ListBoxItem>(e.OriginalSource as DependencyObject);
			if (listBoxItem == null)
				return;

			EditSelectedRevision();
		}

		//____________

		private void CommandBindingDelete_CanExecute(object sender, CanExecuteRoutedEventArgs e)
		{
			e.Handled = true;
			// Starts as false so a query arriving before innerListView exists, such as during
			// InitializeComponent, disables Delete.
			e.CanExecute = false;
			if (this.innerListView != null)
				e.CanExecute = this.innerListView.SelectedItems.Count > 0;
		}

		private void CommandBindingDelete_Executed(object sender, ExecutedRoutedEventArgs e)
		{
			DeleteSelectedRevision();
		}

		//____________

		private void CollectionViewSource_Filter(object sender, FilterEventArgs e)
		{
			// Example: with Page.ObjectUID "A", an item with ObjectUID "A" and RevisionUID "r1" is
			// shown. Items with ObjectUID "B" or with an empty RevisionUID are hidden. With Page
			// null, nothing is shown.
			NGPluginPage page = e.Item as NGPluginPage;
			if (page != null && this.Page != null)
				e.Accepted = page.RevisionUID != "" && page.ObjectUID == this.Page.ObjectUID;
			else
				e.Accepted = false;
		}

		//____________

		void CommandBindingPublish_CanExecute(object sender, CanExecuteRoutedEventArgs e)
		{
			e.Handled = true;
			e.CanExecute = this.innerListView.SelectedItem != null;
		}

		//____________

		void CommandBindingPublish_Executed(object sender, ExecutedRoutedEventArgs e)
		{
			NGPluginPage revision = this.innerListView.SelectedItem as NGPluginPage;
			if (revision == null)
				return;

			// Unlike Add, this passes the selected revision and an empty third argument. A
			// non-null result goes straight to the editor, with no confirmation.
			NGPluginPage publishedRevision = WindowCreateRevisionPage.Show(this.Session, revision, "");

			if (publishedRevision != null && this.EditRevision != null)
				this.EditRevision(publishedRevision);
		}

		#endregion Event Handlers
	}

	//____________
	//____________
	//____________
	//____________
	//____________
	//____________

	static public class ListViewEditableRevisionsCommands
	{
		#region Commands

		/// <summary>
		/// Routed commands, each with identical text and name, handled by the CommandBinding
		/// methods above.
		/// </summary>
		public static readonly RoutedUICommand Add = new RoutedUICommand("Add", "Add", typeof(ListViewEditableRevisionsCommands));
		public static readonly RoutedUICommand Delete = new RoutedUICommand("Delete", "Delete", typeof(ListViewEditableRevisionsCommands));
		public static readonly RoutedUICommand Properties = new RoutedUICommand("Properties", "Properties", typeof(ListViewEditableRevisionsCommands));
		public static readonly RoutedUICommand Edit = new RoutedUICommand("Edit", "Edit", typeof(ListViewEditableRevisionsCommands));
		public static readonly RoutedUICommand Publish = new RoutedUICommand("Publish", "Publish", typeof(ListViewEditableRevisionsCommands));

		#endregion Commands
	}
}
