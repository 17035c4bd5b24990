/*
 * Lists the session's groups and lets the user add, edit, delete, drag and restore them. Setting
 * Session attaches weak listeners for group load events and queues a load. Those events drive
 * LoadState, which updates loadStateChrome, enables or disables the buttons and context menu, and
 * raises LoadStateChanged. Edits and deletions first check the selected group's load state and
 * permissions, then open a dialog. Double-click and keyboard shortcuts work only when IsEditable
 * is true. Dragging out carries the selected principal as trashable data, and a drop restores
 * objects only when every one of them is a group.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;

namespace ZalvaRo.UI
{
	/// <summary>
	/// Interaction Logic for ListBoxEditableGroups.xaml
	/// </summary>
	public partial class ListBoxEditableGroups : ITrashable, IWeakEventListener
	{
		/// <summary>
		/// Gates only double-click and keyboard editing; the buttons are governed by LoadState.
		/// </summary>
		public static readonly DependencyProperty IsEditableProperty = DependencyProperty.Register("IsEditable", typeof(bool), typeof(ListBoxEditableGroups), new UIPropertyMetadata(false));

		[Category("Common Properties")]
		public bool IsEditable {
			get { return (bool)GetValue(IsEditableProperty); }
			set { SetValue(IsEditableProperty, value); }
		}

		public static readonly DependencyProperty SessionProperty = DependencyProperty.Register("Session", typeof(NGSession), typeof(ListBoxEditableGroups), new UIPropertyMetadata(null, (sender, e) => ((ListBoxEditableGroups)sender).OnSessionChanged((NGSession)e.OldValue, (NGSession)e.NewValue)));

		[Category("Common Properties")]
		public NGSession Session {
			get { return (NGSession) GetValue(SessionProperty); }
			set { SetValue(SessionProperty, value); }
		}

		/// <summary>
		/// Raised at the end of every LoadState set, after the chrome and buttons are updated, even
		/// when the value is unchanged.
		/// </summary>
		public event Action<NGObject.LoadStates> LoadStateChanged;

		/// <summary>
		/// Exposes the underlying LoadStateChrome LoadState property.
		/// </summary>
		public NGObject.LoadStates LoadState {
			get {
				return loadStateChrome.LoadState;
			}
			// Normal enables the three buttons and the list's context menu. Loading, AccessDenied
			// and Error disable all of them.
			set {
				loadStateChrome.LoadState = value;
				switch (value) {
					case NGObject.LoadStates.Normal: {
														loadStateChrome.LoadState = NGObject.LoadStates.Normal;
														buttonAdd.IsEnabled = true;
														buttonDelete.IsEnabled = true;
														buttonEdit.IsEnabled = true;
														ContextMenuService.SetIsEnabled(innerListBox, true);
														break;
					}
					case NGObject.LoadStates.Loading:
						buttonAdd.IsEnabled = false;
						buttonDelete.IsEnabled = false;
						buttonEdit.IsEnabled = false;
						ContextMenuService.SetIsEnabled(innerListBox, false);
						break;
					case NGObject.LoadStates.AccessDenied:
					case NGObject.LoadStates.Error:
						buttonAdd.IsEnabled = false;
						buttonDelete.IsEnabled = false;
						buttonEdit.IsEnabled = false;
						ContextMenuService.SetIsEnabled(innerListBox, false);
						break;
				}

				if (LoadStateChanged != null) {
					LoadStateChanged(value);
				}
			}
		}

		/// <summary>
		/// A null new session only detaches the old one and triggers no load.
		/// </summary>
		private void OnSessionChanged(NGSession oldSession, NGSession newSession)
		{
			if (oldSession != null) {
				DetachEvents(oldSession);
			}

			if (newSession != null) {
				AttachEvents(newSession);
				LoadAll(false);
			}
		}

		private void AttachEvents(NGSession session)
		{
			LoadAllStartedEventManager<NGGroup>.AddListener(session.GroupController, this);
			LoadAllSuccessEventManager<NGGroup>.AddListener(session.GroupController, this);
			LoadAllErrorEventManager<NGGroup>.AddListener(session.GroupController, this);
		}

		private void DetachEvents(NGSession session)
		{
			LoadAllStartedEventManager<NGGroup>.RemoveListener(session.GroupController, this);
			LoadAllSuccessEventManager<NGGroup>.RemoveListener(session.GroupController, this);
			LoadAllErrorEventManager<NGGroup>.RemoveListener(session.GroupController, this);
		}

		public void OnLoadAllStarted()
		{
			LoadState = NGObject.LoadStates.Loading;
		}

		public void OnLoadSuccess()
		{
			LoadState = NGObject.LoadStates.Normal;
		}

		/// <summary>
		/// The state is set before the exception is handed to the chrome.
		/// </summary>
		public void OnLoadError(Exception e)
		{
			LoadState = NGObject.LoadStates.Error;
			loadStateChrome.LoadExpection = e;
		}

		/// <summary>
		/// forceRefresh is passed straight to QueueLoadAll. A session change passes false, while
		/// the context menu and the retry button pass true. Nothing happens without a session.
		/// </summary>
		public void LoadAll(bool forceRefresh)
		{
			if (Session != null) {
				AttachEvents(Session);
				Session.GroupController.QueueLoadAll(forceRefresh);
			}
		}

		public ListBoxEditableGroups()
		{
			InitializeComponent();
		}

		/// <summary>
		/// The new group goes into the controller's Items only if the dialog returns true; it is
		/// then selected and scrolled into view.
		/// </summary>
		private void AddItem()
		{
			NGGroup group = new NGGroup();
			if (WindowEditGroup.EditGroup(group, Session, this)) {
				Session.GroupController.Items.Add(group);
				innerListBox.SelectedItem = group;
				innerListBox.ScrollIntoView(group);
			}
		}

		/// <summary>
		/// Editing needs a selected group in Normal state with both View and Modify permission. A
		/// missing permission triggers access-denied handling for Modify. No selection or a group
		/// that is not loaded only beeps.
		/// </summary>
		private void EditItem()
		{
			NGGroup group = innerListBox.SelectedItem as NGGroup;
			if (group != null) {
				if (group.LoadState == NGObject.LoadStates.Normal) {
					if (group.Permissions[NGObject.GrantAction.View] && group.Permissions[NGObject.GrantAction.Modify]) {
						WindowEditGroup.EditGroup(group, Session, this);
					}
					else {
						NGUI.HandleAccessDenied(NGObject.GrantAction.Modify, this);
					}
				}
				else {
					System.Media.SystemSounds.Beep.Play();
				}
			}
			else {
				System.Media.SystemSounds.Beep.Play();
			}
		}

		private void DeleteSelectedItem(bool trashOnly)
		{
			NGGroup selectedGroup = innerListBox.SelectedItem as NGGroup;
			if (selectedGroup != null) {
				DeleteItem(selectedGroup, trashOnly);
			}
			else {
				System.Media.SystemSounds.Beep.Play();
			}
		}

		/// <summary>
		/// Deleting needs Normal state and Delete permission. trashOnly is passed unchanged to the
		/// delete dialog.
		/// </summary>
		private void DeleteItem(NGGroup selectedGroup, bool trashOnly)
		{
			if (selectedGroup.LoadState == NGObject.LoadStates.Normal) {
				if (selectedGroup.Permissions[NGObject.GrantAction.Delete]) {
					WindowDeleteGroup.DeleteGroup(Session, selectedGroup, trashOnly);
				}
				else {
					NGUI.HandleAccessDenied(NGObject.GrantAction.Delete, this);
				}
			}
			else {
				System.Media.SystemSounds.Beep.Play();
			}
		}

		private void buttonAdd_Click(object sender, RoutedEventArgs e)
		{
			AddItem();
		}

		private void buttonDelete_Click(object sender, RoutedEventArgs e)
		{
			// trashOnly is true unless Shift is held, so Shift+click passes false.
			DeleteSelectedItem((Keyboard.Modifiers & ModifierKeys.Shift) == 0);
		}

		private void buttonEdit_Click(object sender, RoutedEventArgs e)
		{
			EditItem();
		}

		/// <summary>
		/// Only double-clicks that land inside a ListBoxItem edit; clicks on empty list space do
		/// nothing.
		/// </summary>
		private void InnerListBox_MouseDoubleClick(object sender, MouseButtonEventArgs e)
		{
			if (IsEditable) {
				if (NGUI.GetParent<ListBoxItem>(e.OriginalSource as DependencyObject) != null) {
					EditItem();
				}
			}
		}

		private void UserControl_Unloaded(object sender, RoutedEventArgs e)
		{
			if (Session != null) {
				DetachEvents(Session);
			}
		}

		private void MenuItem_Click(object sender, RoutedEventArgs e)
		{
			LoadAll(true);
		}

		/// <summary>
		/// Modifiers must match exactly: Ctrl+N adds, F2 edits, Delete passes trashOnly true and
		/// Shift+Delete passes false. Each handled key is marked handled.
		/// </summary>
		private void InnerListBox_KeyDown(object sender, KeyEventArgs e)
		{
			if (IsEditable) {
				if (Keyboard.Modifiers == ModifierKeys.Control && e.Key == Key.N) {
					AddItem();
					e.Handled = true;
				}

				if (Keyboard.Modifiers == ModifierKeys.None && e.Key == Key.F2) {
					EditItem();
					e.Handled = true;
				}

				if (Keyboard.Modifiers == ModifierKeys.None && e.Key == Key.Delete) {
					DeleteSelectedItem(true);
					e.Handled = true;
				}

				if (Keyboard.Modifiers == ModifierKeys.Shift && e.Key == Key.Delete) {
					DeleteSelectedItem(false);
					e.Handled = true;
				}
			}
		}

		private void loadStateChrome_RetryClicked()
		{
			LoadAll(true);
		}

		private void UserControl_Loaded(object sender, RoutedEventArgs e)
		{
			if (Session != null) {
				AttachEvents(Session);
			}
		}

		/// <summary>
		/// A single non-group object among the dragged items cancels the whole drop. Otherwise the
		/// control that started the drag restores them all.
		/// </summary>
		private void InnerListBox_Drop(object sender, DragEventArgs e)
		{
			DragDataUnTrashableMulti dragData = e.Data.GetData(typeof(DragDataUnTrashableMulti)) as DragDataUnTrashableMulti;
			if (dragData != null) {
				foreach (NGObjectNamed item in dragData.DraggedObjects) {
					if (item.ObjectClass != NGObjectMapped.GetObjectClass(typeof(NGGroup))) {
						return;
					}
				}
				dragData.InvokingControl.UnTrashMulti(dragData.DraggedObjects, null);
			}
		}

		/// <summary>
		/// Effects start as None and become Move only when every dragged object is a group, the
		/// same test Drop uses.
		/// </summary>
		private void InnerListBox_DragOver(object sender, DragEventArgs e)
		{
			e.Handled = true;
			e.Effects = DragDropEffects.None;
			DragDataUnTrashableMulti dragData = e.Data.GetData(typeof(DragDataUnTrashableMulti)) as DragDataUnTrashableMulti;
			if (dragData != null) {
				foreach (NGObjectNamed item in dragData.DraggedObjects) {
					if (item.ObjectClass != NGObjectMapped.GetObjectClass(typeof(NGGroup))) {
						return;
					}
				}
				e.Effects = DragDropEffects.Move;
			}
		}

		/// <summary>
		/// The data carries three formats: trashable drag data, the principal itself and its
		/// display name as text. DoDragDrop blocks until the drag ends, after which the list's
		/// Dragging flag is reset.
		/// </summary>
		private void innerListBox_Drag(object sender, MouseEventArgs e)
		{
			NGSecurityPrincipal principal = innerListBox.SelectedItem as NGSecurityPrincipal;
			if (principal != null) {
				var dataObject = new DataObject();
				dataObject.SetData(typeof(DragDataTrashable), new DragDataTrashable(this, principal));
				dataObject.SetData(typeof(NGSecurityPrincipal), principal);
				dataObject.SetData(DataFormats.Text, principal.DisplayName);
				DragDrop.DoDragDrop(this, dataObject, DragDropEffects.Move);
				innerListBox.Dragging = false;
			}
		}

		/// <summary>
		/// Objects that are not groups are ignored. Groups go through DeleteItem with trashOnly
		/// true, so the same state and permission checks apply.
		/// </summary>
		void ITrashable.Trash(NGObjectNamed objectToTrash)
		{
			NGGroup group = objectToTrash as NGGroup;
			if (group != null) {
				DeleteItem(group, true);
			}
		}

		/// <summary>
		/// Only the three group managers are handled; any other manager type returns false.
		/// </summary>
		public bool ReceiveWeakEvent(Type managerType, object sender, EventArgs e)
		{
			if (managerType == typeof(LoadAllStartedEventManager<NGGroup>)) {
				OnLoadAllStarted();
				return true;
			}

			if (managerType == typeof(LoadAllSuccessEventManager<NGGroup>)) {
				OnLoadSuccess();
				return true;
			}

			if (managerType == typeof(LoadAllErrorEventManager<NGGroup>)) {
				OnLoadError(((ErrorEventArgs)e).Error);
				return true;
			}

			return false;
		}
	}
}
