/*
 * Shows the users of the session's user controller and handles add, edit, delete, refresh and
 * drag-and-drop. Setting Session moves the weak load-event listeners from the old controller to
 * the new one and queues a load. Those events arrive in ReceiveWeakEvent and set LoadState.
 * LoadState enables or disables the buttons and the list's context menu, then raises
 * LoadStateChanged. Edits and deletes first check the user's load state and permissions, and beep
 * when nothing suitable is selected.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Animation;
using System.ComponentModel;
using System.Media;

namespace ZalvaRo.UI
{
	public partial class ListBoxEditableUsers : UserControl, ITrashable, IWeakEventListener
	{
		private void OnLoadAllStarted()
		{
			LoadState = NGObject.LoadStates.Loading;
		}
		
		private void OnLoadSuccess()
		{
			LoadState = NGObject.LoadStates.Normal;
		}

		private void OnLoadError(Exception e)
		{
			LoadState = NGObject.LoadStates.Error;
			loadStateChrome.LoadExpection = e;
		}
		
		public ListBoxEditableUsers()
		{
		    this.InitializeComponent();
		}
		
	    /// <summary>
	    /// Does nothing without a session. Session changes queue a load with false, while the
	    /// refresh menu and retry pass true.
	    /// </summary>
	    private void LoadAll(bool forceRefresh)
		{
			if (Session!=null)
				Session.UserController.QueueLoadAll(forceRefresh);
		}

		
		public static readonly DependencyProperty IsEditableProperty = DependencyProperty.Register(
			"IsEditable", typeof(bool), typeof(ListBoxEditableUsers), new UIPropertyMetadata(false));
		[Category("Common Properties")]
		public bool IsEditable
		{
			get { return (bool)GetValue(IsEditableProperty); }
			set { SetValue(IsEditableProperty, value); }
		}

		public static readonly DependencyProperty SessionProperty = DependencyProperty.Register(
			"Session", typeof(NGSession), typeof(ListBoxEditableUsers), new UIPropertyMetadata(null,
				(sender, e) => ((ListBoxEditableUsers)sender).OnSessionChanged((NGSession)e.OldValue, (NGSession)e.NewValue)));
		[Category("Common Properties")]
		public NGSession Session
		{
			get { return (NGSession)GetValue(SessionProperty); }
			set { SetValue(SessionProperty, value); }
		}

		/// <summary>
		/// Detaching from the old session first means only one controller's load events reach this
		/// control. A null new session just detaches.
		/// </summary>
		private void OnSessionChanged(NGSession oldSession, NGSession newSession)
		{
			if (oldSession!=null)
				DetachEvents(oldSession);
			if (newSession!=null)
			{
				AttachEvents(newSession);
				LoadAll(false);
			}
		}

		/// <summary>
		/// Weak listeners keep the controller from holding this control alive. AttachEvents and
		/// DetachEvents register the same three managers so that they pair up.
		/// </summary>
		private void AttachEvents(NGSession session)
		{
			LoadAllStartedEventManager<NGUser>.AddListener(session.UserController, this);
			LoadAllSuccessEventManager<NGUser>.AddListener(session.UserController, this);
			LoadAllErrorEventManager<NGUser>.AddListener(session.UserController, this);
		}

		private void DetachEvents(NGSession session)
		{
			LoadAllStartedEventManager<NGUser>.RemoveListener(session.UserController, this);
			LoadAllSuccessEventManager<NGUser>.RemoveListener(session.UserController, this);
			LoadAllErrorEventManager<NGUser>.RemoveListener(session.UserController, this);
		}

	    public event Action<NGObject.LoadStates> LoadStateChanged;
		/// <summary>
		/// The chrome stores the state, and this setter derives the UI from it. Loading, Error and
		/// AccessDenied disable add, delete, edit and the context menu, and Normal re-enables them.
		/// Any other value leaves them as they were. LoadStateChanged is raised on every set, even
		/// when the value does not change.
		/// </summary>
		public NGObject.LoadStates LoadState
		{
			get { return loadStateChrome.LoadState; }
			set
			{
				loadStateChrome.LoadState = value;
			    switch(value)
			    {
					case NGObject.LoadStates.Loading:
					case NGObject.LoadStates.Error:
					case NGObject.LoadStates.AccessDenied:
						buttonAdd.IsEnabled = false;
						buttonDelete.IsEnabled = false;
						buttonEdit.IsEnabled = false;
						ContextMenuService.SetIsEnabled(innerListBox, false);
						break;
			        case NGObject.LoadStates.Normal:
						loadStateChrome.LoadState = NGObject.LoadStates.Normal;
			            buttonAdd.IsEnabled = true;
			            buttonDelete.IsEnabled = true;
			            buttonEdit.IsEnabled = true;
						ContextMenuService.SetIsEnabled(innerListBox, true);
			            break;
			    }
			    if (LoadStateChanged!=null)
			        LoadStateChanged(value);
			}
		}

		private void AddItem()
		{
			// Refuses the add when the list already holds at least maxusers plus 2 items and
			// unlimitedusers is not positive. For example, with maxusers 5 and unlimitedusers 0,
			// the add is refused once 7 users exist.
			if (Session.UserController.Items.Count>=Session.GetAppPermission("maxusers")+ 2 && Session.GetAppPermission("unlimitedusers")<=0)
			{
				MessageBox.Show(
					string.Format((string)Resources["MaxUserMessage"], Session.GetAppPermission("maxusers")),
					(string)Resources["MaxUserHeader"], 
					MessageBoxButton.OK,
					MessageBoxImage.Exclamation);
				return;
			}
			NGUser newUser = new NGUser();
			// The comments give null as cancel, true as a plain user and false as an admin. The
			// choice sets one fixed group as both the new user's member group and main group.
			bool? result = WindowUserOrAdmin.ShowChoice();
			if (result==null)//Canceled
				return;
			if (result==true)//Is User
			{
				newUser.Groups.Add("w0000000000000000000000000000009");
				newUser.Maingroup = "w0000000000000000000000000000009";
			}
			else//Is Admin
			{
				newUser.Groups.Add("w0000000000000000000000000000010");
				newUser.Maingroup = "w0000000000000000000000000000010";
			}

			// The new user enters the controller's list only if the edit dialog reports success,
			// so a cancelled edit drops the object. Once added, it is selected and scrolled into
			// view.
			if (WindowEditUser.EditUser(newUser, Session, this))
			{
			    Session.UserController.Items.Add(newUser);
				innerListBox.SelectedItem = newUser;
				innerListBox.ScrollIntoView(newUser);
			}
		}

		private void EditItem()
		{
			NGUser selectedUser = innerListBox.SelectedItem as NGUser;
			if (selectedUser!=null)
			{
				// A user whose load state is not Normal is refused with a beep before permissions
				// are checked.
				if (selectedUser.LoadState == NGObject.LoadStates.Normal)
				{
					if (selectedUser.Permissions[NGObject.GrantAction.Modify])
						WindowEditUser.EditUser(selectedUser, Session, this);
					else
						NGUI.HandleAccessDenied(NGObject.GrantAction.Modify, this);
				}
				else
				{
					SystemSounds.Beep.Play();
				}
			}
			else
			{
				SystemSounds.Beep.Play();
			}
		}

		private void DeleteSelectedItem(bool trashOnly)
		{
			NGUser selectedUser = innerListBox.SelectedItem as NGUser;
			if (selectedUser!=null)
			{
				DeleteItem(selectedUser, trashOnly);
			}
			else
			{
				SystemSounds.Beep.Play();
			}
		}

		/// <summary>
		/// Used by the delete button, the keys and the trash callback. trashOnly is passed on
		/// unchanged to the delete dialog.
		/// </summary>
		private void DeleteItem(NGUser userToDelete, bool trashOnly)
		{
			if (userToDelete.LoadState == NGObject.LoadStates.Normal)
			{
				if (userToDelete.Permissions[NGObject.GrantAction.Delete])
					WindowDeleteUser.DeleteUser(Session, userToDelete, trashOnly);
				else
					NGUI.HandleAccessDenied(NGObject.GrantAction.Delete, this);
			}
			else
			{
				SystemSounds.Beep.Play();
			}
		}

		private void buttonAdd_Click(object sender, RoutedEventArgs e)
		{
			AddItem();
		}

		private void buttonDelete_Click(object sender, RoutedEventArgs e)
		{
			// Holding Shift makes trashOnly false, the same as the Shift+Delete key.
			DeleteSelectedItem((Keyboard.Modifiers & ModifierKeys.Shift)==0);
		}

		private void buttonEdit_Click(object sender, RoutedEventArgs e)
		{
			EditItem();
		}

		private void InnerListBox_MouseDoubleClick(object sender, MouseButtonEventArgs e)
		{
			// Only double clicks whose source has a ListBoxItem parent, as found by
			// NGUI.GetParent, open the editor, and only when IsEditable is set.
			if (NGUI.GetParent<ListBoxItem>(e.OriginalSource as DependencyObject) != null)
				if (IsEditable)
					EditItem();
		}

		private void UserControl_Unloaded(object sender, RoutedEventArgs e)
		{
			if (Session!=null)
				DetachEvents(Session);
		}

		private void MenuItem_Click(object sender, RoutedEventArgs e)
		{
			LoadAll(true);
		}

		/// <summary>
		/// Each shortcut acts only when IsEditable is set and marks the key handled. Modifiers must
		/// match exactly, so Ctrl+Shift+N, for example, does nothing. Delete alone trashes, while
		/// Shift+Delete passes trashOnly false.
		/// </summary>
		private void InnerListBox_KeyDown(object sender, KeyEventArgs e)
		{
			if (IsEditable)
			{
				if (Keyboard.Modifiers == ModifierKeys.Control && e.Key == Key.N)
				{
					AddItem();
					e.Handled = true;
				}
				if (Keyboard.Modifiers == ModifierKeys.None && e.Key == Key.F2)
				{
					EditItem();
					e.Handled = true;
				}
				if (Keyboard.Modifiers == ModifierKeys.None && e.Key == Key.Delete)
				{
					DeleteSelectedItem(true);
					e.Handled = true;
				}
				if (Keyboard.Modifiers == ModifierKeys.Shift && e.Key == Key.Delete)
				{
					DeleteSelectedItem(false);
					e.Handled = true;
				}
			}
		}

		private void loadStateChrome_RetryClicked()
		{
			LoadAll(true);
		}

		/// <summary>
		/// Detaching before attaching avoids a second registration when the session was already
		/// attached by OnSessionChanged, or when the control is loaded again after an unload.
		/// </summary>
		private void UserControl_Loaded(object sender, RoutedEventArgs e)
		{
			if (Session != null)
			{
				DetachEvents(Session);
				AttachEvents(Session);
			}
		}

		private void InnerListBox_Drop(object sender, DragEventArgs e)
		{
			// A single dragged object that is not of the user object class cancels the whole drop.
			// Otherwise the restore is handed to the control that started the drag.
			DragDataUnTrashableMulti dragData = e.Data.GetData(typeof(DragDataUnTrashableMulti)) as DragDataUnTrashableMulti;
			if (dragData!=null)
			{
				foreach (NGObjectNamed objectToCheck in dragData.DraggedObjects)
					if (objectToCheck.ObjectClass != NGObjectMapped.GetObjectClass(typeof(NGUser)))
						return;
				dragData.InvokingControl.UnTrashMulti(dragData.DraggedObjects, null);
			}
		}

		private void InnerListBox_DragOver(object sender, DragEventArgs e)
		{
			DragDataUnTrashableMulti dragData = e.Data.GetData(typeof(DragDataUnTrashableMulti)) as DragDataUnTrashableMulti;
			// Effects start at None and only become Move after every dragged object passes the
			// same class check as the drop, so a mixed drag shows no drop.
			e.Effects = DragDropEffects.None;
			e.Handled = true;
			if (dragData != null)
			{
				foreach (NGObjectNamed objectToCheck in dragData.DraggedObjects)
					if (objectToCheck.ObjectClass != NGObjectMapped.GetObjectClass(typeof(NGUser)))
						return;
				e.Effects = DragDropEffects.Move;
			}
		}

		/// <summary>
		/// Starts a move drag of the selected principal with three formats: a trashable payload
		/// naming this control, the principal itself, and its display name as text. DoDragDrop
		/// blocks until the drag ends, and the list's Dragging flag is cleared afterwards.
		/// </summary>
		private void innerListBox_Drag(object sender, MouseEventArgs e)
		{
			NGSecurityPrincipal selectedPrincipal = innerListBox.SelectedItem as NGSecurityPrincipal;
			if (selectedPrincipal != null)
			{
				DataObject dataObject = new DataObject();
				dataObject.SetData(typeof(DragDataTrashable), new DragDataTrashable(this, selectedPrincipal));
				dataObject.SetData(typeof(NGSecurityPrincipal), selectedPrincipal);
				dataObject.SetData(DataFormats.Text, selectedPrincipal.DisplayName);
				DragDrop.DoDragDrop(this, dataObject, DragDropEffects.Move);
				innerListBox.Dragging = false;
			}
		}

		/// <summary>
		/// Called from a trash target. Objects that are not users are ignored, and users go through
		/// the same state and permission checks as a delete with trashOnly set.
		/// </summary>
		void ITrashable.Trash(NGObjectNamed objectToTrash)
		{
			NGUser userToTrash = objectToTrash as NGUser;
			if (userToTrash!=null)
				DeleteItem(userToTrash, true);
		}

		/// <summary>
		/// Returns true only for the three user load managers. The error case casts the arguments
		/// to ErrorEventArgs and passes on its Error.
		/// </summary>
		public bool ReceiveWeakEvent(Type managerType, object sender, EventArgs e)
		{
			if (managerType == typeof(LoadAllStartedEventManager<NGUser>))
			{
				OnLoadAllStarted();
				return true;
			}
			if (managerType == typeof(LoadAllSuccessEventManager<NGUser>))
			{
				OnLoadSuccess();
				return true;
			}
			if (managerType == typeof(LoadAllErrorEventManager<NGUser>))
			{
				OnLoadError(((ErrorEventArgs)e).Error);
				return true;
			}
			return false;
		}
	}
}
