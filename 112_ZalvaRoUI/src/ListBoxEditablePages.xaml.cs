/*
 * Lists the pages of a folder in a WPF list box and offers add, edit, delete, move, copy, revision
 * and manual-sort actions through routed command bindings, drag and drop, and a context menu. When
 * ParentFolder changes while a Session is set, the control first saves the old topic's manual-sort
 * flag and index UID if they changed, then queues an asynchronous load whose callback assigns
 * Pages. Assigning Pages moves the collection-view filter, the load-state handler and the
 * collection-change handler from the old list to the new one. Revisions stay in the same Items
 * list: the filter hides them, and they feed HasRevisions and the revisions submenu. Refresh,
 * AddPage and the drop handlers read Session, ParentFolder and Pages without null checks, so these
 * must be set before those commands run.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Media;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Interop;
using System.Windows.Threading;

namespace ZalvaRo.UI
{
	/// <summary>
	/// Interaktionslogik für ListBoxEditablePages.xaml
	/// </summary>
	public partial class ListBoxEditablePages : UserControl, ITrashableMulti, IMovableMulti
	{
		/// <summary>
		/// Bubbling routed event that AddProductPage raises before the product-page window opens.
		/// Handlers up the tree may replace ObjectUID on the NGUIDEventArgs, and whatever value
		/// they leave is passed to WindowAddProductPage.
		/// </summary>
		public static readonly RoutedEvent ProductPageCreatingEvent = EventManager.RegisterRoutedEvent("ProductPageCreating", RoutingStrategy.Bubble, typeof(ProductPageCreatingEventHandler), typeof(ListBoxEditablePages));

		// Using a DependencyProperty as the backing store for IsEditable.  This enables animation, styling, binding, etc...
		public static readonly DependencyProperty IsEditableProperty = DependencyProperty.Register("IsEditable", typeof(bool), typeof(ListBoxEditablePages), new UIPropertyMetadata(false));

		// Using a DependencyProperty as the backing store for ShopMode.  This enables animation, styling, binding, etc...
		public static readonly DependencyProperty ShopModeProperty = DependencyProperty.Register("ShopMode", typeof(bool), typeof(ListBoxEditablePages), new UIPropertyMetadata(false));

		// Using a DependencyProperty as the backing store for ShowEditPage.  This enables animation, styling, binding, etc...
		public static readonly DependencyProperty ShowEditPageProperty = DependencyProperty.Register("ShowEditPage", typeof(bool), typeof(ListBoxEditablePages), new UIPropertyMetadata(true));

		// Using a DependencyProperty as the backing store for Session.  This enables animation, styling, binding, etc...
		public static readonly DependencyProperty SessionProperty = DependencyProperty.Register("Session", typeof(NGSession), typeof(ListBoxEditablePages), new UIPropertyMetadata(null, delegate(DependencyObject s, DependencyPropertyChangedEventArgs e)
		{
		}));

		// Using a DependencyProperty as the backing store for ParentFolder.  This enables animation, styling, binding, etc...
		public static readonly DependencyProperty ParentFolderProperty = DependencyProperty.Register("ParentFolder", typeof(NGFolder), typeof(ListBoxEditablePages), new UIPropertyMetadata(null, delegate(DependencyObject s, DependencyPropertyChangedEventArgs e)
		{
			((ListBoxEditablePages)s).OnParentFolderChanged((NGFolder)e.OldValue, (NGFolder)e.NewValue);
		}));

		// Using a DependencyProperty as the backing store for Pages.  This enables animation, styling, binding, etc...
		public static readonly DependencyProperty PagesProperty = DependencyProperty.Register("Pages", typeof(NGItemList<NGPluginPage>), typeof(ListBoxEditablePages), new UIPropertyMetadata(null, delegate(DependencyObject s, DependencyPropertyChangedEventArgs e)
		{
			// alten Wert ggf. sauber machen
			((ListBoxEditablePages)s).OnPagesChanged((NGItemList<NGPluginPage>)e.NewValue, (NGItemList<NGPluginPage>)e.OldValue);
		}));

		/// <summary>
		/// Signature of the EditPage event; its argument is the page or revision to open in an
		/// editor.
		/// </summary>
		public delegate void EditPageDelegate(NGPluginPage pageToEdit);

		/// <summary>
		/// Raised by the Edit command, by a double-click when ShowEditPage is true, by a revision
		/// picked in the revisions window or the context menu, and after a confirmed new revision.
		/// Every raise site checks for null, so without a subscriber these actions do nothing.
		/// </summary>
		public event EditPageDelegate EditPage;

		/// <summary>
		/// CLR wrapper so that callers can use += and -= while the handlers are stored in the
		/// routed-event store of the element.
		/// </summary>
		public event ProductPageCreatingEventHandler ProductPageCreating
		{
			add { AddHandler(ProductPageCreatingEvent, value); }
			remove { RemoveHandler(ProductPageCreatingEvent, value); }
		}

		public delegate void ProductPageCreatingEventHandler(object sender, NGUIDEventArgs e);

		/// <summary>
		/// gets and sets whether the connected-service should be editable
		/// </summary>
		[Category("Common Properties")]
		public bool IsEditable
		{
			get { return (bool)GetValue(IsEditableProperty); }
			set { SetValue(IsEditableProperty, value); }
		}

		/// <summary>
		/// Read each time the context menu opens to show or hide the add-product-page item.
		/// </summary>
		[Category("Common Properties")]
		public bool ShopMode
		{
			get { return (bool)GetValue(ShopModeProperty); }
			set { SetValue(ShopModeProperty, value); }
		}

		/// <summary>
		/// Decides whether a double-click raises EditPage or opens the properties window, and
		/// whether popupMenuEdit is visible. Defaults to true.
		/// </summary>
		[Category("Common Properties")]
		public bool ShowEditPage
		{
			get { return (bool)GetValue(ShowEditPageProperty); }
			set { SetValue(ShowEditPageProperty, value); }
		}


		[Category("Common Properties")]
		public NGSession Session
		{
			get { return (NGSession)GetValue(SessionProperty); }
			set { SetValue(SessionProperty, value); }
		}

		/// <summary>
		/// A change runs OnParentFolderChanged, which acts only if Session is already set at that
		/// moment, so Session must be assigned before ParentFolder.
		/// </summary>
		public NGFolder ParentFolder
		{
			get { return (NGFolder)GetValue(ParentFolderProperty); }
			set { SetValue(ParentFolderProperty, value); }
		}

		/// <summary>
		/// Normally assigned by HandleLoadSuccess; each assignment rewires the list handlers in
		/// OnPagesChanged.
		/// </summary>
		public NGItemList<NGPluginPage> Pages
		{
			get { return (NGItemList<NGPluginPage>)GetValue(PagesProperty); }
			set { SetValue(PagesProperty, value); }
		}

		public NGObject.LoadStates LoadState
		{

			// The chrome holds the state; the control keeps no copy of its own.
			get { return this.loadStateChrome.LoadState; }
			set
			{
				this.loadStateChrome.LoadState = value;

				// Only Normal enables the buttons and the list's context menu. The five listed
				// non-normal states disable them, and any other value leaves the enabled flags as
				// they were.
				switch (value)
				{
					case NGObject.LoadStates.Normal:
						this.loadStateChrome.LoadState = NGObject.LoadStates.Normal;

						this.buttonAdd.IsEnabled = true;
						this.buttonDelete.IsEnabled = true;
						this.buttonProperties.IsEnabled = true;
						ContextMenuService.SetIsEnabled(innerListBox, true);
						break;

					case NGObject.LoadStates.AccessDenied:
					case NGObject.LoadStates.Error:
					case NGObject.LoadStates.NotFound:
					case NGObject.LoadStates.Loading:
					case NGObject.LoadStates.NotInitialized:
						this.buttonAdd.IsEnabled = false;
						this.buttonDelete.IsEnabled = false;
						this.buttonProperties.IsEnabled = false;
						ContextMenuService.SetIsEnabled(innerListBox, false);

						break;

				}
			}
		}

		public ListBoxEditablePages()
		{
			InitializeComponent();
		}


		/// <summary>
		/// Called after WindowCreateRevisionPage returns a revision. The localized RevisionAdded
		/// text is formatted with the revision name. OK raises EditPage for the new revision;
		/// Cancel keeps the revision but opens no editor.
		/// </summary>
		void HandleRevisionCreated(NGPluginPage revision)
		{
			if (revision != null)
			{
				if (MessageBox.Show(string.Format((string)FindResource("RevisionAdded"), revision.RevisionName), (string)FindResource("Revision"), MessageBoxButton.OKCancel, MessageBoxImage.Question) == MessageBoxResult.OK)
				{
					if (EditPage != null)
						EditPage(revision);
				}
			}
		}

		/// <summary>
		/// Detaches the old list before attaching the new one, so that a replaced list no longer
		/// drives this control's load state or HasRevisions.
		/// </summary>
		void OnPagesChanged(NGItemList<NGPluginPage> newPages, NGItemList<NGPluginPage> oldPages)
		{

			if (oldPages != null)
			{
				// Filter entfernen
				ICollectionView viewOld = CollectionViewSource.GetDefaultView(oldPages.Items);
				// GetDefaultView returns the view that bindings to this collection share, so
				// removing the filter also affects any other binding to oldPages.Items.
				if (viewOld != null)
					viewOld.Filter -= FilterItems;

				// Ladestatus abbestellen
				oldPages.PropertyChanged -= OnLoadStateChanged;

				//Änderungsevents
				oldPages.Items.CollectionChanged -= CollectionChanged;

			}

			if (newPages != null)
			{

				// Ladestatus abonnieren
				LoadState = newPages.LoadState;
				// Copied at once, because PropertyChanged reports only changes made after the
				// subscription.
				loadStateChrome.LoadExpection = newPages.LoadException;
				newPages.PropertyChanged += OnLoadStateChanged;

				// Filter hinzufügen
				ICollectionView viewNew = CollectionViewSource.GetDefaultView(newPages.Items);
				// The filter hides every entry that has a RevisionUID, so the list box shows base
				// pages only.
				if (viewNew != null)
					viewNew.Filter += FilterItems;

				//Änderungsevents registrieren
				newPages.Items.CollectionChanged += CollectionChanged;

				// Run once here because CollectionChanged fires only for edits made after this
				// point.
				UpdateHasRevisions();

				// Copies the topic's index UID into the list. QueueSave and OnParentFolderChanged
				// later compare the list's value with the topic's to decide whether the topic has
				// to be saved.
				NGTopic parentTopic = ParentFolder as NGTopic;

				if (parentTopic != null)
					newPages.IndexUID = parentTopic.IndexUID;

			}

		}

		/// <summary>
		/// Any add, remove or reset recomputes the flags for the whole list.
		/// </summary>
		private void CollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
		{
			UpdateHasRevisions();
		}

		/// <summary>
		/// For each entry with an empty RevisionName, scans the whole list for an entry with the
		/// same ObjectUID and a non-empty RevisionUID. For example, items A, A with revision r1,
		/// and B give A.HasRevisions true and B false. Entries that have a RevisionName are not
		/// touched. The cost grows with the square of the item count.
		/// </summary>
		private void UpdateHasRevisions()
		{
			foreach (NGPluginPage newP in Pages.Items)
			{
				if (newP.RevisionName == "")
				{
					bool hasrevisions = false;

					foreach (NGPluginPage oldP in Pages.Items)
					{
						if ((oldP.ObjectUID == newP.ObjectUID) && (oldP.RevisionUID != ""))
						{
							hasrevisions = true;
							break;
						}
					}

					newP.HasRevisions = hasrevisions;
				}
			}
		}


		/// <summary>
		/// Returning true keeps the item in the view; only items whose RevisionUID is empty are
		/// kept.
		/// </summary>
		bool FilterItems(object item)
		{
			NGPluginPage tmp = item as NGPluginPage;

			return tmp.RevisionUID == "";

		}

		/// <summary>
		/// Runs for any property change on the list, not only LoadState, and rereads both the state
		/// and the exception each time.
		/// </summary>
		void OnLoadStateChanged(object sender, PropertyChangedEventArgs e)
		{
			LoadState = Pages.LoadState;
			this.loadStateChrome.LoadExpection = Pages.LoadException;
		}

		void OnParentFolderChanged(NGFolder oldParentFolder, NGFolder newParentFolder)
		{
			if (Session != null)
			{

				// Status speichern
				if (oldParentFolder != null)
				{
					// Manuelle Sortierung merken
					NGTopic tmpTopic = oldParentFolder as NGTopic;

					// Saves only when the current Pages really belongs to the old topic. Pages may
					// still hold an earlier folder's list if a load has not yet arrived.
					if (tmpTopic != null && Pages != null && Pages.ParentUID == tmpTopic.ObjectUID)
					{
						// The topic is saved only when the sort flag or the index UID differs, so
						// unchanged folders cause no request.
						if (tmpTopic.SortManualPages != Pages.ManualSort || tmpTopic.IndexUID != Pages.IndexUID)
						{
							tmpTopic.SortManualPages = Pages.ManualSort;
							tmpTopic.IndexUID = Pages.IndexUID;

							// Save errors of type NGRestInTrashException are ignored; every other
							// error goes to the common handler.
							Session.FolderController.QueueSave(tmpTopic, true, false, false, null, delegate(Exception ex)
							{
								if (!(ex is NGRestInTrashException))
									NGUI.HandleException(ex);
							});
						}
					}
				}

				// von Anfang an laden
				if (newParentFolder != null)
				{
					// Pages keeps the old list until the result arrives; HandleLoadSuccess then
					// drops the result if the folder has changed again in the meantime.
					Session.PageController.QueueLoadChildren(newParentFolder.ObjectUID, HandleLoadSuccess, NGUI.HandleException, false, true);
				}
				// nur leeren
				else
				{
					// Setting Pages to null runs OnPagesChanged, which detaches the old list's
					// handlers. LoadState is left as it was.
					Pages = null;
				}

			}

		}


		/// <summary>
		/// Loads finish asynchronously; a result for a folder the user has already left is dropped
		/// by comparing ParentUID with the current folder. A result arriving while ParentFolder is
		/// null is dropped as well.
		/// </summary>
		void HandleLoadSuccess(NGItemList<NGPluginPage> pages)
		{
			if (ParentFolder != null && pages.ParentUID == ParentFolder.ObjectUID)
			{
				Pages = pages;
			}
		}

		/// <summary>
		/// If any selected page has this fixed UID, the whole delete is cancelled with an
		/// access-denied message, even for the other selected pages.
		/// </summary>
		void DeleteSelectedPages(bool trashOnly)
		{
			List<NGObjectNamed> pages = new List<NGObjectNamed>();

			foreach (NGPluginPage tmpPage in this.innerListBox.SelectedItems)
			{
				if (tmpPage.ObjectUID == "w0000000000000000000000000000014")
				{
					NGUI.HandleAccessDenied(NGObject.GrantAction.Delete, this);
					return;
				}
				else
					pages.Add(tmpPage);
			}

			// Reached with an empty list only when nothing is selected, because the loop either
			// returns or adds every item.
			if (pages.Count == 0)
			{
				SystemSounds.Beep.Play();
				return;
			}

			DeletePages(pages, trashOnly);
		}

		/// <summary>
		/// Shared by the Delete command and TrashMulti. trashOnly chooses between Trash and Delete
		/// mode, and the "pages" resource supplies the label for the dialog.
		/// </summary>
		void DeletePages(List<NGObjectNamed> pages, bool trashOnly)
		{
			WindowTrash.Delete(Session, pages, trashOnly ? WindowTrash.DeleteModes.Trash : WindowTrash.DeleteModes.Delete, false, (string)this.FindResource("pages"));
		}

		void Refresh()
		{
			// Requires ParentFolder to be set.
			Session.PageController.Refresh(this.ParentFolder.ObjectUID);
		}

		void MoveSelectedItems(bool copyMode)
		{
			// The selection is copied now, so the queued callback works with the items that were
			// selected when the command ran.
			List<NGObjectNamed> itemsToMove = new List<NGObjectNamed>();

			foreach (NGObjectNamed tmpItem in this.innerListBox.SelectedItems)
			{
				itemsToMove.Add(tmpItem);
			}

			if (itemsToMove.Count == 0)
			{
				SystemSounds.Beep.Play();
				return;
			}

			// The move window opens only from the success callback of QueueSaveAll. On failure,
			// NGUI.HandleException gets the error and nothing moves. A null new parent is passed
			// here, while MoveItems passes the drop target.
			Session.QueueSaveAll(delegate
			{
				WindowMoveItems.MoveItems(Session, "w0000000000000000000000000000004", itemsToMove, null, copyMode);
			}, NGUI.HandleException);
		}


		/// <summary>
		/// Checks run in this order: a selection; the page's load state is Normal, else a beep;
		/// Modify permission, else access denied; for an unknown page factory, a confirmation
		/// first.
		/// </summary>
		void EditPageProperties()
		{
			NGPluginPage selectedPage = this.innerListBox.SelectedItem as NGPluginPage;

			if (selectedPage != null)
			{
				if (selectedPage.LoadState == NGObject.LoadStates.Normal)
				{
					if (selectedPage.Permissions[NGObject.GrantAction.Modify])
					{
						// For a page with an unknown factory a warning is shown; Cancel aborts and
						// OK opens the editor anyway.
						if (selectedPage.Factory is NGPluginPageFactoryUnknown)
							if (MessageBox.Show(string.Format((string)FindResource("pageUnknown"), selectedPage.DisplayName), (string)FindResource("editPage"), MessageBoxButton.OKCancel, MessageBoxImage.Exclamation) == MessageBoxResult.Cancel)
								return;

						WindowEditPage.EditPage(selectedPage, this.Session, this);
					}
					else
						NGUI.HandleAccessDenied(NGObject.GrantAction.Modify, this);
				}
				else
					SystemSounds.Beep.Play();
			}
		}

		void AddPage()
		{

			// The Add permission is checked on the folder, not on the list.
			if (this.ParentFolder.Permissions[NGObject.GrantAction.Add] == false)
			{
				NGUI.HandleAccessDenied(NGObject.GrantAction.Add);
				return;
			}

			// The window receives the Pages list. A returned page is selected, scrolled into view
			// and focused; null means the user cancelled.
			NGPluginPage page = WindowAddPage.AddPage(Session, Pages, this);

			if (page != null)
			{
				innerListBox.SelectedItem = page;
				this.innerListBox.ScrollIntoView(page);
				this.innerListBox.Focus();
			}
		}

		void AddProductPage()
		{
			if (this.ParentFolder.Permissions[NGObject.GrantAction.Add] == false)
			{
				NGUI.HandleAccessDenied(NGObject.GrantAction.Add);
				return;
			}

			// The fixed UID is only the default; handlers of the bubbling event may replace it
			// before it is read back on the next line.
			NGUIDEventArgs arg = new NGUIDEventArgs(ProductPageCreatingEvent, "w0000000000000000000000000000024");
			RaiseEvent(arg);

			NGPluginPage page = WindowAddProductPage.AddPage(Session, Pages, arg.ObjectUID, this);

			if (page != null)
			{
				innerListBox.SelectedItem = page;
				this.innerListBox.ScrollIntoView(page);
				this.innerListBox.Focus();
			}
		}

		/// <summary>
		/// Does nothing when no handler is attached or no page is selected.
		/// </summary>
		void OnEditPage()
		{
			if (EditPage != null)
			{
				NGPluginPage pageToEdit = this.innerListBox.SelectedItem as NGPluginPage;

				if (pageToEdit != null)
					EditPage(pageToEdit);
			}
		}


		private void CommandBindingAdd_Executed(object sender, ExecutedRoutedEventArgs e)
		{
			AddPage();
		}

		private void CommandBindingAddProduct_Executed(object sender, ExecutedRoutedEventArgs e)
		{
			AddProductPage();
		}

		private void CommandBindingEditProperties_Executed(object sender, ExecutedRoutedEventArgs e)
		{
			EditPageProperties();
		}

		/// <summary>
		/// Like the other CanExecute handlers here, it marks the query as handled and stays false
		/// while innerListBox is still null. Otherwise it requires a selected item.
		/// </summary>
		private void CommandBindingEditProperties_CanExecute(object sender, CanExecuteRoutedEventArgs e)
		{
			e.Handled = true;
			e.CanExecute = false;

			if (innerListBox != null)
				e.CanExecute = innerListBox.SelectedItem != null;
		}

		/// <summary>
		/// Delete, Move and Copy require at least one selected item.
		/// </summary>
		private void CommandBindingDelete_CanExecute(object sender, CanExecuteRoutedEventArgs e)
		{
			e.Handled = true;
			e.CanExecute = false;

			if (innerListBox != null)
				e.CanExecute = innerListBox.SelectedItems.Count > 0;
		}

		private void CommandBindingDelete_Executed(object sender, ExecutedRoutedEventArgs e)
		{
			// Plain Delete passes trashOnly = true and goes to the trash; holding only Shift
			// deletes for good (DeleteModes.Delete).
			DeleteSelectedPages(Keyboard.Modifiers != ModifierKeys.Shift);
		}

		private void CommandBindingEdit_Executed(object sender, ExecutedRoutedEventArgs e)
		{
			OnEditPage();
		}

		private void CommandBindingMove_Executed(object sender, ExecutedRoutedEventArgs e)
		{
			MoveSelectedItems(false);
		}

		private void CommandBindingMove_CanExecute(object sender, CanExecuteRoutedEventArgs e)
		{
			e.Handled = true;
			e.CanExecute = false;

			if (innerListBox != null)
				e.CanExecute = innerListBox.SelectedItems.Count > 0;
		}

		private void CommandBindingCopy_Executed(object sender, ExecutedRoutedEventArgs e)
		{
			MoveSelectedItems(true);
		}

		private void CommandBindingCopy_CanExecute(object sender, CanExecuteRoutedEventArgs e)
		{
			e.Handled = true;
			e.CanExecute = false;

			if (innerListBox != null)
				e.CanExecute = innerListBox.SelectedItems.Count > 0;
		}

		private void CommandBindingEdit_CanExecute(object sender, CanExecuteRoutedEventArgs e)
		{
			e.Handled = true;
			e.CanExecute = false;

			if (innerListBox != null)
				e.CanExecute = innerListBox.SelectedItem != null;
		}

		private void CommandBindingRefresh_Executed(object sender, ExecutedRoutedEventArgs e)
		{
			Refresh();
		}

		/// <summary>
		/// Acts only when the double-click hit a ListBoxItem; clicks outside any item do nothing.
		/// </summary>
		private void InnerListBox_MouseDoubleClick(object sender, MouseButtonEventArgs e)
		{
			var item = NGUI.GetParent<ListBoxItem>(e.OriginalSource as DependencyObject);

			if (item != null)
			{
				if (this.ShowEditPage)
					OnEditPage();
				else
					EditPageProperties();
			}
		}

		/// <summary>
		/// Drop payloads are tried in order: a picture link onto a page, a manual sort within this
		/// list, an untrash, and a move. The link branch and an on-item sort return early.
		/// </summary>
		private void InnerListBox_Drop(object sender, DragEventArgs e)
		{

			DragDataUnTrashableMulti dataTrashableMulti = e.Data.GetData(typeof(DragDataUnTrashableMulti)) as DragDataUnTrashableMulti;
			DragDataMovableMulti dataMovableMulti = e.Data.GetData(typeof(DragDataMovableMulti)) as DragDataMovableMulti;
			DragDataSortManual<NGPluginPage> dataSortManual = e.Data.GetData(typeof(DragDataSortManual<NGPluginPage>)) as DragDataSortManual<NGPluginPage>;
			DragDataLink dataLink = e.Data.GetData(typeof(DragDataLink)) as DragDataLink;

			// Bild auf Link ziehen
			if (dataLink != null)
			{
				NGPicture linkedPicture = dataLink.LinkedObject as NGPicture;

				// Only a picture dropped onto an actual item is handled here; anything else falls
				// through to the other branches.
				if (linkedPicture != null)
				{
					ListBoxItem targetItem = NGUI.GetParent<ListBoxItem>(e.OriginalSource as DependencyObject);

					if (targetItem != null)
					{
						NGPluginPage targetPage = innerListBox.ItemContainerGenerator.ItemFromContainer(targetItem) as NGPluginPage;

						if (targetPage != null)
						{
							WindowSetPicture.Show(Session, targetPage, linkedPicture, this);
							return;
						}
					}
				}
			}

			// auf sich selber sortieren
			if (dataSortManual != null && dataSortManual.InvokingControl == ((ListBox)sender))
			{
				ListBoxItem targetItem = NGUI.GetParent<ListBoxItem>(e.OriginalSource as DependencyObject);

				// clicked into listboxitem
				if (targetItem != null)
				{
					// IndexFromContainer gives -1 when the container does not belong to this list;
					// in that case nothing is sorted, but the method still returns.
					int targetIndex = ((ListBox)sender).ItemContainerGenerator.IndexFromContainer(targetItem);

					if (targetIndex != -1)
					{
						// Reordering needs Modify permission on the folder, because the new order
						// is saved on the topic.
						if (this.ParentFolder.Permissions[NGObject.GrantAction.Modify] == false)
						{
							NGUI.HandleAccessDenied(NGObject.GrantAction.Modify);
							return;
						}

						// The last argument tells ApplyManualSort whether the target is at or
						// after the drag start. For example, dragging from index 2 to index 5
						// passes true, and dragging to index 1 passes false.
						NGUI.ApplyManualSort<NGPluginPage>(this.Pages.Items, dataSortManual.DraggedItems, targetIndex, (targetIndex >= dataSortManual.DragIndex));

						// Requery lets CanExecute states such as MoveUp and MoveDown reflect the
						// new order; the drop marker is then removed.
						CommandManager.InvalidateRequerySuggested();
						NGUI.DrawDropMarker(innerListBox, null);
					}
					// A sort drop outside any item skips this return and continues to the untrash
					// and move branches.
					return;
				}
			}

			// Every dragged object must be a page; a single non-page cancels the whole drop.
			if (dataTrashableMulti != null)
			{
				foreach (NGObjectNamed draggedItem in dataTrashableMulti.DraggedObjects)
				{
					if (draggedItem.ObjectClass != NGObjectMapped.GetObjectClass(typeof(NGPluginPage)))
						return;
				}

				dataTrashableMulti.InvokingControl.UnTrashMulti(dataTrashableMulti.DraggedObjects, this.ParentFolder);
			}


			if (dataMovableMulti != null)
			{

				foreach (NGObjectNamed draggedItem in dataMovableMulti.MovedObjects)
				{
					if (draggedItem.ObjectClass != NGObjectMapped.GetObjectClass(typeof(NGPluginPage)))
						return;
				}

				// The source control performs the move into this folder. For this control type,
				// holding Ctrl at that moment turns the move into a copy.
				dataMovableMulti.InvokingControl.MoveMulti(dataMovableMulti.MovedObjects, this.ParentFolder);
			}
		}

		/// <summary>
		/// Mirrors the Drop checks to choose the cursor effect. It starts as None and marks the
		/// event handled, so unmatched data shows no-drop.
		/// </summary>
		private void InnerListBox_DragOver(object sender, DragEventArgs e)
		{
			e.Handled = true;
			e.Effects = DragDropEffects.None;

			DragDataUnTrashableMulti dataTrashableMulti = e.Data.GetData(typeof(DragDataUnTrashableMulti)) as DragDataUnTrashableMulti;
			DragDataMovableMulti dataMovableMulti = e.Data.GetData(typeof(DragDataMovableMulti)) as DragDataMovableMulti;
			DragDataSortManual<NGPluginPage> dataSortManual = e.Data.GetData(typeof(DragDataSortManual<NGPluginPage>)) as DragDataSortManual<NGPluginPage>;
			DragDataLink dataLink = e.Data.GetData(typeof(DragDataLink)) as DragDataLink;

			// Bild auf Link ziehen
			if (dataLink != null)
			{
				if (dataLink.LinkedObject is NGPicture)
					if (NGUI.GetParent<ListBoxItem>(e.OriginalSource as DependencyObject) != null)
					{
						e.Effects = DragDropEffects.Link;
						return;
					}
			}

			if (dataSortManual != null && dataSortManual.InvokingControl == ((ListBox)sender))
			{
				ListBoxItem overItem = NGUI.GetParent<ListBoxItem>(e.OriginalSource as DependencyObject);

				if (overItem != null)
				{
					// Hovering over a selected item, one of those being dragged, clears the marker
					// and offers no effect. Otherwise over > DragIndex draws the marker below the
					// item; for example, index 4 while dragging from 2 passes true.
					if (!overItem.IsSelected)
					{
						var over = ((ListBox)sender).ItemContainerGenerator.IndexFromContainer(overItem);
						NGUI.DrawDropMarker(innerListBox, overItem, (over > dataSortManual.DragIndex));

						e.Effects = DragDropEffects.Move;
					}
					else
						NGUI.DrawDropMarker(innerListBox, null, false);

				}

				// A drag from this list always returns here, so it never reaches the move check
				// below.
				return;
			}

			if (dataTrashableMulti != null)
			{
				foreach (NGObjectNamed draggedItem in dataTrashableMulti.DraggedObjects)
				{
					if (draggedItem.ObjectClass != NGObjectMapped.GetObjectClass(typeof(NGPluginPage)))
						return;
				}

				e.Effects = DragDropEffects.Move;
			}

			if (dataMovableMulti != null)
			{
				// A move is refused when it comes from this control or when any dragged page
				// already lives in this folder.
				if (dataMovableMulti.InvokingControl == this)
					return;


				foreach (NGObjectNamed draggedItem in dataMovableMulti.MovedObjects)
				{
					if (draggedItem.ObjectClass != NGObjectMapped.GetObjectClass(typeof(NGPluginPage)))
						return;

					if (draggedItem.ParentUID == this.ParentFolder.ObjectUID)
						return;

				}

				e.Effects = DragDropEffects.Move;
			}

		}

		/// <summary>
		/// Rebuilds the revisions submenu on every opening. Items not tagged "static" are removed,
		/// then a separator and one item per revision of the selected page are added, newest first.
		/// </summary>
		private void ContextMenu_Opened(object sender, RoutedEventArgs e)
		{
			NGUI.FindItemByName<MenuItem>((sender as ContextMenu), "popupMenuEdit").Visibility = NGUI.BoolToVisibilty(this.ShowEditPage);
			NGUI.FindItemByName<MenuItem>((sender as ContextMenu), "popupMenuAddProductPage").Visibility = NGUI.BoolToVisibilty(this.ShopMode);

			// Revisions befüllen
			var menuRevisions = NGUI.FindItemByName<MenuItem>((sender as ContextMenu), "popupMenuRevisions");

			// The items are copied to an array first, so removing them does not modify the
			// collection being enumerated.
			var existingItems = new Control[menuRevisions.Items.Count];

			menuRevisions.Items.CopyTo(existingItems, 0);

			// alle aus Such-Liste rauswerfen
			foreach (Control tmpItem in existingItems)
			{
				// Items added below carry no Tag, so they are always removed on the next opening,
				// while the fixed entries are kept by their "static" tag.
				if (tmpItem.Tag == null || tmpItem.Tag.ToString() != "static")
					menuRevisions.Items.Remove(tmpItem);
			}

			NGPluginPage selectedPage = innerListBox.SelectedItem as NGPluginPage;

			if (selectedPage != null)
			{

				List<NGPluginPage> revisions = new List<NGPluginPage>();

				// geaenderte Liste durchsuchen
				foreach (NGPluginPage tmpPage in Pages.Items)
				{
					// Revisions are matched as in UpdateHasRevisions: same ObjectUID and a
					// non-empty RevisionUID.
					if (tmpPage.RevisionUID != "")
						if (tmpPage.ObjectUID == selectedPage.ObjectUID)
							revisions.Add(tmpPage);
				}

				// wenn was gefunden wurde Item-Liste bauen
				if (revisions.Count > 0)
				{
					// sortieren
					revisions.Sort(delegate(NGPluginPage a, NGPluginPage b)
							{
								// Comparing b with a sorts by descending CreationDate. For
								// example, revisions created on day 1 and day 3 are listed day 3
								// first.
								NGPluginPage oe1 = a as NGPluginPage;
								NGPluginPage oe2 = b as NGPluginPage;
								if (oe1 != null && oe2 != null)
									return oe2.CreationDate.CompareTo(oe1.CreationDate);
								else
									return 0;
							});

					// Säparator
					menuRevisions.Items.Add(new Separator());

					foreach (NGPluginPage tmpPage in revisions)
					{
						MenuItem item = new MenuItem();

						// Inhalt

						StackPanel itemContent = new StackPanel();
						itemContent.Orientation = Orientation.Horizontal;

						// The fixed width keeps the creation dates aligned in one column.
						TextBlock tb1 = new TextBlock() { Text = tmpPage.RevisionName, Width = 200, TextTrimming = TextTrimming.CharacterEllipsis };

						TextBlock tb2 = new TextBlock() { Text = tmpPage.DisplayCreationDate, Margin = new Thickness(12, 0, 0, 0) };

						itemContent.Children.Add(tb1);
						itemContent.Children.Add(tb2);

						item.Header = itemContent;

						// Icon, e.g. from Resources
						Image menuIcon = new Image();
						menuIcon.Source = NGUI.FindImageInRessources("/16x16/Revision.png");

						item.Icon = menuIcon;

						// Command, e.g. from static Commands
						item.Command = ListBoxEditablePagesCommands.EditRevision;

						// CommandParameter = Data as Parameter, this one is optional
						item.CommandParameter = tmpPage;

						// CommandTarget = Element that invoked the command, this one is optional
						item.CommandTarget = this;

						// add Element to ContextMenu
						menuRevisions.Items.Add(item);

					}
				}
			}
		}

		private void InnerListBox_DragLeave(object sender, DragEventArgs e)
		{
			NGUI.DrawDropMarker(innerListBox, null, false);
		}

		private void innerListBox_Drag(object sender, MouseEventArgs e)
		{
			// The selection is read twice, as general objects for trash and move and as pages for
			// sorting.
			List<NGObjectNamed> objectsDroped = NGUI.GetSelectedItems<NGObjectNamed>(innerListBox);
			List<NGPluginPage> draggedItems = NGUI.GetSelectedItems<NGPluginPage>(innerListBox);

			if (draggedItems.Count > 0)
			{
				// information sammeln

				DataObject data = new DataObject();
				// Offers the selection to trash targets with this control as the ITrashableMulti
				// that will receive TrashMulti.
				data.SetData(typeof(DragDataTrashableMulti), new DragDataTrashableMulti(this, objectsDroped));
				data.SetData(typeof(DragDataMovableMulti), new DragDataMovableMulti(this, objectsDroped));
				// Manual-sort data is offered only when the folder is a topic, so reordering by
				// drag works only there.
				if (this.ParentFolder is NGTopic)
					data.SetData(typeof(DragDataSortManual<NGPluginPage>), new DragDataSortManual<NGPluginPage>(innerListBox, draggedItems, innerListBox.DragIndex));

				// DoDragDrop returns only after the drag ends, so the marker cleanup and the reset
				// of Dragging run after the drop or cancel.
				DragDrop.DoDragDrop(this, data, DragDropEffects.Copy | DragDropEffects.Move | DragDropEffects.Link);

				NGUI.DrawDropMarker(innerListBox, null, false);

				innerListBox.Dragging = false;
			}
		}

		private void CommandBindingMoveDown_CanExecute(object sender, CanExecuteRoutedEventArgs e)
		{
			e.Handled = true;
			e.CanExecute = NGUI.CanMoveDown(innerListBox);
		}

		private void CommandBindingMoveToBottom_Executed(object sender, ExecutedRoutedEventArgs e)
		{
			NGUI.MoveToBottom<NGPluginPage>(innerListBox);
		}

		private void CommandBindingMoveUp_CanExecute(object sender, CanExecuteRoutedEventArgs e)
		{
			e.Handled = true;
			e.CanExecute = NGUI.CanMoveUp(innerListBox);
		}

		private void CommandBindingMoveToTop_Executed(object sender, ExecutedRoutedEventArgs e)
		{
			NGUI.MoveToTop<NGPluginPage>(innerListBox);
		}

		private void CommandBindingMoveDown_Executed(object sender, ExecutedRoutedEventArgs e)
		{
			NGUI.MoveDown<NGPluginPage>(innerListBox);
		}

		private void CommandBindingMoveUp_Executed(object sender, ExecutedRoutedEventArgs e)
		{
			NGUI.MoveUp<NGPluginPage>(innerListBox);
		}

		private void CommandBindingShowRevisions_Executed(object sender, ExecutedRoutedEventArgs e)
		{
			NGPluginPage selectedPage = innerListBox.SelectedItem as NGPluginPage;

			if (selectedPage != null)
			{
				// Returns the revision chosen in the window, or null.
				NGPluginPage selectedRevision = WindowRevisionsPage.Show(Session, selectedPage, this);
				if (selectedRevision != null && EditPage != null)
					EditPage(selectedRevision);
			}
		}

		private void CommandBindingShowRevisions_CanExecute(object sender, CanExecuteRoutedEventArgs e)
		{
			e.Handled = true;
			e.CanExecute = false;

			if (innerListBox != null)
				e.CanExecute = innerListBox.SelectedItem != null;
		}

		private void CommandBindingAddRevision_CanExecute(object sender, CanExecuteRoutedEventArgs e)
		{
			e.Handled = true;
			e.CanExecute = false;

			if (innerListBox != null)
				e.CanExecute = innerListBox.SelectedItem != null;
		}

		private void CommandBindingAddRevision_Executed(object sender, ExecutedRoutedEventArgs e)
		{
			NGPluginPage selectedPage = innerListBox.SelectedItem as NGPluginPage;

			if (selectedPage != null)
			{
				// A new local UID is generated for the revision before the window opens.
				NGPluginPage revision = WindowCreateRevisionPage.Show(Session, selectedPage, NG.CreateLocalUIDLong(), this);
				if (revision != null)
				{
					HandleRevisionCreated(revision);
				}
			}
		}

		private void CommandBindingEditRevision_Executed(object sender, ExecutedRoutedEventArgs e)
		{
			NGPluginPage selectedPage = e.Parameter as NGPluginPage;

			if (selectedPage != null)
			{

				if (EditPage != null)
					EditPage(selectedPage);
			}


		}

		#region ITrashableMulti Members
		/// <summary>
		/// Called by a trash target with this control as the source; it always uses Trash mode,
		/// never permanent delete.
		/// </summary>
		public void TrashMulti(List<NGObjectNamed> objectsToTrash)
		{
			DeletePages(objectsToTrash, true);
		}
		#endregion

		#region IMovableMulti Members

		public void MoveMulti(List<NGObjectNamed> objectsToMove, NGObjectNamed newParent)
		{
			// Ctrl held at the moment of the drop makes this a copy. A target that is not an
			// NGFolder is passed as null.
			MoveItems(objectsToMove, newParent as NGFolder, Keyboard.Modifiers == ModifierKeys.Control);
		}
		#endregion


		void MoveItems(List<NGObjectNamed> objectsToMove, NGFolder newParent, bool copyMode)
		{
			Session.QueueSaveAll(delegate
			{
				// Unlike MoveSelectedItems, this passes the drop target as the new parent and this
				// control as the owner.
				WindowMoveItems.MoveItems(Session, "w0000000000000000000000000000004", objectsToMove, newParent, copyMode, this);
			}, NGUI.HandleException);
		}

		/// <summary>
		/// Calls success at once when there is nothing to save: no folder or pages, a folder that
		/// is not a topic, or an unchanged sort flag and index UID. Otherwise it writes both values
		/// into the topic and queues a save; success runs after the save, and error receives
		/// failures. Unlike OnParentFolderChanged, it does not check ParentUID.
		/// </summary>
		public void QueueSave(Action success, NGQueuedTask.ErrorDelegate error)
		{

			if (ParentFolder == null || Pages == null)
			{
				if (success != null)
					success();
				return;
			}

			NGTopic parentTopic = ParentFolder as NGTopic;

			if (parentTopic == null)
			{
				if (success != null)
					success();
				return;
			}

			if (parentTopic.SortManualPages == Pages.ManualSort && parentTopic.IndexUID == Pages.IndexUID)
			{
				if (success != null)
					success();
				return;
			}

			parentTopic.SortManualPages = Pages.ManualSort;
			parentTopic.IndexUID = Pages.IndexUID;

			Session.FolderController.QueueSave(parentTopic, true, false, false, delegate(NGObjectChange restCallResult)
			{
				if (success != null)
					success();
			}, error);

		}

		/// <summary>
		/// Does not mark the query handled, and leaves CanExecute false when nothing is selected.
		/// </summary>
		private void CommandBindingSetIndex_CanExecute(object sender, CanExecuteRoutedEventArgs e)
		{
			if (this.innerListBox.SelectedItem != null)
				e.CanExecute = true;
		}

		private void CommandBindingSetIndex_Executed(object sender, ExecutedRoutedEventArgs e)
		{
			NGPluginPage page = this.innerListBox.SelectedItem as NGPluginPage;
			if ((page != null))
			{
				// Changes only the list's index UID. The topic receives it later, when QueueSave
				// runs or the folder changes and the values differ.
				this.Pages.IndexUID = page.ObjectUID;
			}
		}

		/// <summary>
		/// Makes the chosen popup entry the default action of the split button by copying its text,
		/// image and command, then closes the popup.
		/// </summary>
		private void buttonAddPagePopup_Click(object sender, RoutedEventArgs e)
		{
			this.textBlockNew.Text = (string)buttonAddPagePopup.Content;
			this.buttonImage.Source = buttonAddPagePopup.ButtonImage;
			this.buttonAddPage.Command = buttonAddPagePopup.Command;
			this.buttonAddPage.IsOpen = false;
		}

		/// <summary>
		/// Same as the plain page entry, for the product-page command.
		/// </summary>
		private void buttonAddProductPagePopup_Click(object sender, RoutedEventArgs e)
		{
			this.textBlockNew.Text = (string)buttonAddProductPagePopup.Content;
			this.buttonImage.Source = buttonAddProductPagePopup.ButtonImage;
			this.buttonAddPage.Command = buttonAddProductPagePopup.Command;
			this.buttonAddPage.IsOpen = false;
		}

		private void CommandBindingCreateLandingPage_Executed(object sender, ExecutedRoutedEventArgs e)
		{
			// Does nothing when the selection is not a page.
			NGPluginPage page = this.innerListBox.SelectedItem as NGPluginPage;
			if ((page != null))
			{
				WindowCreateLandingPage.Show(page, Session, this);
			}
		}

		private void CommandBindingCreateLandingPage_CanExecute(object sender, CanExecuteRoutedEventArgs e)
		{
			e.Handled = true;
			e.CanExecute = (this.innerListBox.SelectedItem != null);
		}

	}
}
