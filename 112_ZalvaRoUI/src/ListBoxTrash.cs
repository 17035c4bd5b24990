using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace ZalvaRo.UI
{
	/// <summary>
	/// A trash Listbox that will contain trashed objects.
	/// </summary>
	public partial class ListBoxTrash : UserControl, IUnTrashableMulti, IWeakEventListener
	{
		public static readonly DependencyProperty SessionProperty =
			DependencyProperty.Register("Session", typeof(NGSession), typeof(ListBoxTrash),
			new UIPropertyMetadata(null, (sender, e)=>((ListBoxTrash)sender).OnSessionChanged((NGSession)e.OldValue, ((NGSession)e.NewValue))));

		/// <summary>
		/// Load state of this control.
		/// This will be based the load state of the trash, but may be different if there are
		/// temporary problems.
		/// </summary>
		public NGObject.LoadStates LoadState
		{
			get
			{
				return loadStateChrome.LoadState;
			}

			set
			{
				loadStateChrome.LoadState = value;

				// If loading operation failed or did not complete, disable context menu.
				switch (value)
				{
					// Any state that is not OK, including an in-progress delete or restore,
					// disables the context menu so no second operation can start while the list is
					// unsettled. Other states leave the menu's enabled flag as it was.
					case NGObject.LoadStates.NotInitialized:
					case NGObject.LoadStates.Loading:
					case NGObject.LoadStates.Deleting:
					case NGObject.LoadStates.Moving:

						// Disable right click menu.
						ContextMenuService.SetIsEnabled(innerListBox, false);
						break;
					case NGObject.LoadStates.Normal:
						loadStateChrome.LoadState = NGObject.LoadStates.Normal;

						// Enable context menu.
						ContextMenuService.SetIsEnabled(innerListBox, true);
						break;
				}

				// Notify of the state change.
				if (LoadStateChanged != null)
				{
					// Raised for every assignment, even when the value did not change, because
					// there is no comparison with the previous state.
					LoadStateChanged(value);
				}
			}
		}

		[Category("Common Properties")]
		public NGSession Session
		{
			get { return (NGSession)GetValue(SessionProperty); }
			set { SetValue(SessionProperty, value); }
		}

		public event System.Action<NGObject.LoadStates> LoadStateChanged;


		public ListBoxTrash()
		{
			InitializeComponent();
		}


		/// <summary>
		/// Handles the beginning of loading.
		/// </summary>
		private void OnLoadAllStarted()
		{
			LoadState = NGObject.LoadStates.Loading;
		}

		/// <summary>
		/// Handles successful loading.
		/// </summary>
		private void OnLoadSuccess()
		{
			LoadState = NGObject.LoadStates.Normal;
		}

		/// <summary>
		/// Handles a failure to load.
		/// </summary>
		/// <param name="e">Exception that explains the reason for failure.</param>
		private void OnLoadError(System.Exception e)
		{
			// The state is set before the exception is handed to the chrome, so the chrome shows
			// the not-loaded state together with the reason.
			LoadState = NGObject.LoadStates.NotInitialized;
			loadStateChrome.LoadExpection = e;
		}

		/// <summary>
		/// Initiates loading all the objects in the trash.
		/// </summary>
		/// <param name="forceRefresh">If true, forces a reload even if the objects are already loaded.
		/// If false, will not reload the objects and just returns them if they are already loaded.</param>
		private void LoadAll(bool forceRefresh)
		{
			if (Session != null)
			{
				Session.TrashController.QueueLoadAll(forceRefresh);
			}
		}

		/// <summary>
		/// The old session is detached before the new one is attached, so events from a replaced
		/// session no longer reach this control. Loading does not force a refresh, so already
		/// loaded trash contents are reused.
		/// </summary>
		private void OnSessionChanged(NGSession oldSession, NGSession newSession)
		{
			// Disconnect.
			if (oldSession != null)
			{
				DetachEvents(oldSession);
			}

			// Connect.
			if (newSession != null)
			{
				AttachEvents(newSession);

				// Load objects.
				LoadAll(false);
			}
		}

		/// <summary>
		/// Attaches event handlers for a session.
		/// </summary>
		private void AttachEvents(NGSession session)
		{
			// Weak event managers are used so the session's trash controller does not keep this
			// control alive after it leaves the visual tree.
			LoadAllStartedEventManager<NGObjectNamed>.AddListener(session.TrashController, this);
			LoadAllSuccessEventManager<NGObjectNamed>.AddListener(session.TrashController, this);
			LoadAllErrorEventManager<NGObjectNamed>.AddListener(session.TrashController, this);
		}

		/// <summary>
		/// Removes event handlers for a session.
		/// </summary>
		private void DetachEvents(NGSession session)
		{
			LoadAllStartedEventManager<NGObjectNamed>.RemoveListener(session.TrashController, this);
			LoadAllSuccessEventManager<NGObjectNamed>.RemoveListener(session.TrashController, this);
			LoadAllErrorEventManager<NGObjectNamed>.RemoveListener(session.TrashController, this);
		}

		/// <summary>
		/// Untrashes the object(s) currently selected by the user.
		/// </summary>
		private void UntrashSelectedObjects()
		{
			// Build list of selected objects.
			var selectedObjects = new List<NGObjectNamed>();
			// Every selected item must carry write access; the first one lacking it shows the
			// access-denied message and cancels the whole restore, so nothing is restored when any
			// item fails the check.
			foreach (NGObjectNamed objectNamed in innerListBox.SelectedItems)
			{
				// Verify write access.
				if (objectNamed.Permissions[NGObject.GrantAction.Modify])
				{
					selectedObjects.Add(objectNamed);
				}
				else
				{
					// No write access.
					NGUI.HandleAccessDenied(NGObject.GrantAction.Modify, this);
					return;
				}
			}

			// Untrash objects.  No auto-selected destination.
			UntrashObjects(selectedObjects, null);
		}

		/// <summary>
		/// Untrashes the object to the specified destination parent.
		/// </summary>
		private void UntrashObject(NGObjectNamed objectToUntrash, NGObjectNamed parentToUntrashTo)
		{
			var objectsToTrash = new List<NGObjectNamed>();
			objectsToTrash.Add(objectToUntrash);

			// Show untrash objects dialog box.
			WindowTrash.UnTrash(Session, objectsToTrash,
				parentToUntrashTo, (string)FindResource("ObjectNameObjects"), this);
		}

		/// <summary>
		/// Deletes all objects in the trash.
		/// </summary>
		private void EmptyTrash()
		{
			// Build list of objects in the trash.
			var selectedObjects = new List<NGObjectNamed>();
			// Unlike the delete and restore paths, items without delete access are skipped
			// silently here, so emptying the trash removes only what the user may delete. If none
			// qualify, DeleteObjects shows the "nothing to delete" message.
			foreach (NGObjectNamed objectNamed in innerListBox.Items)
			{
				// Verify delete access.
				if (objectNamed.Permissions[NGObject.GrantAction.Delete])
				{
					selectedObjects.Add(objectNamed);
				}
			}

			// Delete objects.
			this.DeleteObjects(selectedObjects);
		}

		/// <summary>
		/// Permanently deletes whatever object(s) are currently selected by the user.
		/// </summary>
		private void DeleteSelectedObjects()
		{
			// Build list of selected objects.
			var selectedObjects = new List<NGObjectNamed>();
			// One selected item without delete access cancels the whole delete after the
			// access-denied message, rather than deleting the permitted items.
			foreach (NGObjectNamed objectNamed in innerListBox.SelectedItems)
			{
				// Verify delete access.
				if (objectNamed.Permissions[NGObject.GrantAction.Delete])
				{
					selectedObjects.Add(objectNamed);
				}
				else
				{
					NGUI.HandleAccessDenied(NGObject.GrantAction.Delete, this);
					return;
				}
			}

			// Delete objects.
			this.DeleteObjects(selectedObjects);
		}

		/// <summary>
		/// Deletes the specified objects, bypassing the trash.
		/// </summary>
		private void DeleteObjects(List<NGObjectNamed> objectsToDelete)
		{
			// Verify something is selected.
			if (objectsToDelete.Count == 0)
			{
				// Show message box.
				System.Windows.MessageBox.Show((string)FindResource("DeleteNoItems"), (string)FindResource("Trash"), System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Exclamation);

				// Action canceled;
				return;
			}

			// Show delete objects dialog box.
			WindowTrash.Delete(Session, objectsToDelete,
				WindowTrash.DeleteModes.EmptyTash, true, (string)FindResource("ObjectNameObjects"), this);
		}

		/// <summary>
		/// Untrashes the specified objects.
		/// </summary>
		private void UntrashObjects(List<NGObjectNamed> objectsToUnTrash, NGObjectNamed parentToUntrashTo)
		{
			// Verify something is selected.
			if (objectsToUnTrash.Count == 0)
			{
				// Show message box.
				System.Windows.MessageBox.Show((string)FindResource("UnTrashNoItems"),
					(string)FindResource("Trash"),
					System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Exclamation);

				// Action canceled;
				return;
			}

			// Show untrash objects dialog box.
			WindowTrash.UnTrash(Session, objectsToUnTrash,
				parentToUntrashTo, (string)FindResource("ObjectNameObjects"), this);
		}

		/// <summary>
		/// Shows the properties for the object the user is looking at or has selected.
		/// </summary>
		private void ShowProperties()
		{
			// Verify item is selected.
			if (innerListBox.SelectedItem != null)
			{
				// Spawn or re-activate window.
				WindowTrashedObject.Show(Session, (NGObjectNamed)innerListBox.SelectedItem, this);
			}
		}

		/// <summary>
		/// Unloaded and Loaded detach and re-attach the listeners, so a control moved in and out of
		/// the tree keeps exactly one subscription to the current session.
		/// </summary>
		private void UserControl_Unloaded(object sender, RoutedEventArgs e)
		{
			// Disconnect.
			if (Session != null)
			{
				DetachEvents(Session);
			}
		}

		private void loadStateChrome_RetryClicked()
		{
			LoadAll(true);
		}

		/// <summary>
		/// No load is queued here; loading is started only when the session changes, by retry or by
		/// refresh.
		/// </summary>
		private void UserControl_Loaded(object sender, RoutedEventArgs e)
		{
			// Connect.
			if (Session != null)
			{
				DetachEvents(Session);
				AttachEvents(Session);
			}
		}

		/// <summary>
		/// A drop may carry single and multi drag data at the same time; each present kind is
		/// trashed through the control that started the drag.
		/// </summary>
		private void InnerListBox_Drop(object sender, DragEventArgs e)
		{
			// Try to get the drag data for a single object.
			var dataTrashable = e.Data.GetData(typeof(DragDataTrashable)) as DragDataTrashable;

			// Try to get the drag data for multiple objects.
			var dataTrashableMulti = e.Data.GetData(typeof(DragDataTrashableMulti)) as DragDataTrashableMulti;

			// Was there trashable drag data?
			if (dataTrashable != null)
			{
				// Trash the object.
				dataTrashable.InvokingControl.Trash(dataTrashable.DraggedObject);
			}

			// Was there trashable drag data?
			if (dataTrashableMulti != null)
			{
				// Trash the objects.
				dataTrashableMulti.InvokingControl.TrashMulti(dataTrashableMulti.DraggedObjects);
			}
		}

		private void buttonDelete_Click(object sender, RoutedEventArgs e)
		{
			this.DeleteSelectedObjects();
		}

		private void InnerListBox_DragOver(object sender, DragEventArgs e)
		{
			// Try to get the drag data for a single object.
			DragDataTrashable dataTrashable = e.Data.GetData(typeof(DragDataTrashable)) as DragDataTrashable;

			// Try to get the drag data for multiple objects.
			var dataTrashableMulti = e.Data.GetData(typeof(DragDataTrashableMulti)) as DragDataTrashableMulti;

			// Set no action yet.
			e.Effects = DragDropEffects.None;
			// Marking the event handled with no effect by default refuses drops that carry no
			// trashable data.
			e.Handled = true;

			// Was there trashable drag data?
			if (dataTrashable != null)
			{
				// Enable possibility of drop (it might be a different type than handled here).
				e.Effects = DragDropEffects.Move;
			}

			// Was there trashable drag data?
			if (dataTrashableMulti != null)
			{
				// Enable possibility of drop (it might be a different type than handled here).
				e.Effects = DragDropEffects.Move;
			}
		}

		private void buttonUntrash_Click(object sender, RoutedEventArgs e)
		{
			this.UntrashSelectedObjects();
		}

		private void buttonEmptyTrash_Click(object sender, RoutedEventArgs e)
		{
			EmptyTrash();
		}

		private void MenuItem_Click(object sender, RoutedEventArgs e)
		{
			// Refresh trash.
			LoadAll(true);
		}

		/// <summary>
		/// Double clicks on empty space or scroll bars are ignored; only clicks inside a list item
		/// open its properties.
		/// </summary>
		private void InnerListBox_MouseDoubleClick(object sender, MouseButtonEventArgs e)
		{
			// Verifty they double clicked an item rather than something else.
			if (NGUI.GetParent<ListBoxItem>(e.OriginalSource as DependencyObject) != null)
			{
				// Show the properties for this object.
				ShowProperties();
			}
		}

		private void menuItemProperties_Click(object sender, RoutedEventArgs e)
		{
			// Show the properties for this object.
			ShowProperties();
		}

		/// <summary>
		/// The selection is always wrapped as multi-object data, so drop targets only need to
		/// handle the multi form.
		/// </summary>
		private void innerListBox_Drag(object sender, MouseEventArgs e)
		{
			// Build list of selected objects.
			var listSelectedObjects = new List<NGObjectNamed>();
			foreach (NGObjectNamed objectNamed in innerListBox.SelectedItems)
			{
				listSelectedObjects.Add(objectNamed);
			}

			// Only do multiple object drag and drop, even if only one object is selected.
			if (listSelectedObjects.Count > 0)
			{				
				// Drag this list.
				DataObject dragData = new DataObject();
				dragData.SetData(typeof(DragDataUnTrashableMulti), new DragDataUnTrashableMulti(this, listSelectedObjects));

				// Enter drag mode. Will stay in drag mode until the mouse button is released.
				DragDrop.DoDragDrop(this, dragData, DragDropEffects.Move);

				// Drag complete.
				innerListBox.Dragging = false;
			}
		}

		#region IUnTrashableMulti Members

		/// <summary>
		/// Drop targets call this with a chosen destination parent, whereas the restore button
		/// passes null for no preselected destination.
		/// </summary>
		void IUnTrashableMulti.UnTrashMulti(List<NGObjectNamed> objectsToUnTrash, NGObjectNamed parentToUntrashTo)
		{
			UntrashObjects(objectsToUnTrash, parentToUntrashTo);
		}

		#endregion

		#region IWeakEventListener members

		/// <summary>
		/// Returning false for any other manager type tells the weak event system the event was not
		/// handled by this listener.
		/// </summary>
		public bool ReceiveWeakEvent(System.Type managerType, object sender, System.EventArgs e)
		{
			if (managerType == typeof(LoadAllStartedEventManager<NGObjectNamed>))
			{
				OnLoadAllStarted();
				return true;
			}
			if (managerType == typeof(LoadAllSuccessEventManager<NGObjectNamed>))
			{
				OnLoadSuccess();
				return true;
			}
			if (managerType == typeof(LoadAllErrorEventManager<NGObjectNamed>))
			{
				// The double cast through object lets the general EventArgs be converted to
				// ErrorEventArgs, the type this manager delivers.
				OnLoadError(((ErrorEventArgs)(object)e).Error);
				return true;
			}

			// Not handled.
			return false;
		}
		#endregion
	}
}
