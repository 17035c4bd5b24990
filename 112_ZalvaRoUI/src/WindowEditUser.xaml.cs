/*
 * Edits a user's name, login, enabled flag, main group and member groups, and optionally the
 * password, in a modal dialog built on a clone of the passed user. Accept validates the controls
 * and copies them into the clone and, when requested, a separate password object. The user is
 * saved first through the session's user controller, and the password is saved through a private
 * password controller after that succeeds; a password change on its own is saved directly. Each
 * success callback ends the dialog with a true result, while OnSaveError re-enables the buttons
 * and reports the problem.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;

namespace ZalvaRo.UI {
	/// <summary>
	/// Interaction logic for WindowEditUser.xaml
	/// </summary>
	public partial class WindowEditUser : Window {

		public static readonly DependencyProperty SessionProperty = DependencyProperty.Register("Session", typeof(NGSession), typeof(WindowEditUser), new UIPropertyMetadata(null));


		#region properties

		public NGSession Session {
			get { return (NGSession)GetValue(SessionProperty); }
			set { SetValue(SessionProperty, value); }
		}

		#endregion


		#region member declarations

		/// <summary>
		/// The original user we are editing. This object will be modified if the user accepts this dialog. Otherwise remain unchanged.
		/// </summary>
		private NGUser originalUser;

		/// <summary>
		/// A clone of the original object which will be modified and possibly saved
		/// </summary>
		private NGUser editedUser;

		/// <summary>
		/// A modified password to be saved
		/// </summary>
		private NGUserCredetialsPassword password;

		private NGObject.LoadStates loadState;

		/// <summary>
		/// A password controller created per dialog from the session; only SavePassword uses it.
		/// </summary>
		private NGObjectController<NGUserCredetialsPassword> passwordController;

		#endregion


		#region properties

		/// <summary>
		/// Write-only busy switch. Loading shows the spinner, disables both buttons and sets the
		/// wait cursor; any other state restores them.
		/// </summary>
		private NGObject.LoadStates LoadState {
			set {
				loadState = value;
				switch (loadState) {
					case NGObject.LoadStates.Loading:
						waitSpinnerSave.Visibility = Visibility.Visible;
						buttonOK.IsEnabled = false;
						buttonCancel.IsEnabled = false;
						Cursor = Cursors.Wait;
						break;
					default:
						waitSpinnerSave.Visibility = Visibility.Hidden;
						buttonOK.IsEnabled = true;
						buttonCancel.IsEnabled = true;
						Cursor = null;
						break;
				}
			}
		}


		#endregion


		#region externa interface

		public static bool EditUser(NGUser user, NGSession session) {
			return new WindowEditUser(user, session) { WindowStartupLocation = WindowStartupLocation.CenterScreen }.ShowDialog() == true;
		}

		public static bool EditUser(NGUser user, NGSession session, Window owner) {
			return new WindowEditUser(user, session) { WindowStartupLocation = WindowStartupLocation.CenterOwner, Owner = owner }.ShowDialog() == true;
		}

		public static bool EditUser(NGUser user, NGSession session, Control ownerControl) {
			return EditUser(user, session, NGUI.GetParentWindow(ownerControl));
		}

		#endregion


		#region construction 

		public WindowEditUser(NGUser user, NGSession session) {
			originalUser = user;
			Session = session;
			passwordController = new NGObjectController<NGUserCredetialsPassword>(session);
			InitializeComponent();
		}

		#endregion


		#region functionality

		/// <summary>
		/// The groups are copied into a new list, so the list box is given its own list rather than
		/// originalUser.Groups itself.
		/// </summary>
		private void WriteToControls() {
			textBoxName.Text = originalUser.Name;
			textBoxLogin.Text = originalUser.Login;
			checkBoxEnabled.IsChecked = originalUser.Enabled;
			listBoxMemberGroups.MainGroup = originalUser.Maingroup;
			List<string> groups = new List<string>();
			groups.AddRange(originalUser.Groups);
			listBoxMemberGroups.Groups = groups;
			// A user with an empty ObjectUID must get a password, so the change-password box is
			// forced on and hidden.
			if (originalUser.ObjectUID == string.Empty) {
				checkBoxChangePassword.IsChecked = true;
				checkBoxChangePassword.Visibility = Visibility.Collapsed;
			}
			// For this one fixed UID, the enabled flag and the group membership cannot be edited.
			if (originalUser.ObjectUID == "w0000000000000000000000000000008") {
				checkBoxEnabled.IsEnabled = false;
				listBoxMemberGroups.IsEnabled = false;
			}
			textBoxName.SelectAll();
		}

		private bool IsDirtyUser() {
			return !originalUser.ComparePropertiesTo(editedUser);
		}

		private bool IsDirtyPassword() {
			// Non-null only when ReadFromControls found the change-password box checked.
			return password != null;
		}

		/// <summary>
		/// When both the user and the password changed, only the user is saved here, and the
		/// password save follows from OnSaveUserSucces. The second test repeats IsDirtyUser, so the
		/// password is saved directly only when the user itself is unchanged. If nothing changed,
		/// the dialog closes with false.
		/// </summary>
		private void Accept() {
			if (Validate()) {
				ReadFromControls();
				if (IsDirtyUser() || IsDirtyPassword()) {
					if (IsDirtyUser())
						SaveUser();
					if (!IsDirtyUser() && IsDirtyPassword())
						SavePassword();
				} else
					DialogResult = false;
			}
		}


		private void SaveUser() {
			LoadState = NGObject.LoadStates.Loading;
			Session.UserController.QueueSave(editedUser, OnSaveUserSucces, OnSaveError);
		}

		private void SavePassword() {
			LoadState = NGObject.LoadStates.Loading;
			// Uses the session's primary queue. Failures reach the same OnSaveError as failed user
			// saves.
			passwordController.QueueSave(Session.PrimaryQueue, password, true, false, false, false, OnSavePasswordSuccess, OnSaveError);
		}

		private void OnSaveError(Exception ex) {
			LoadState = NGObject.LoadStates.Error;
			// A duplicate-value error shows a message for the first collision on name or login and
			// focuses that box. Collisions on any other property, and any other exception, fall
			// through to NGUI.HandleException.
			NGRestDuplicateValueException dex = ex as NGRestDuplicateValueException;
			if (dex != null)
				foreach (NGRestDuplicateValueException.Collision c in dex.Collisions)
					switch (c.PropertyName) {
						case "name":
							MessageBox.Show((string)FindResource("NameExistsError"), Title, MessageBoxButton.OK, MessageBoxImage.Exclamation);
							textBoxName.Focus();
							textBoxName.SelectAll();
							return;
						case "login":
							MessageBox.Show((string)FindResource("LoginExistsError"), Title, MessageBoxButton.OK, MessageBoxImage.Exclamation);
							textBoxLogin.Focus();
							textBoxLogin.SelectAll();
							return;
					}
			NGUI.HandleException(ex, this);
		}

		private void OnSaveUserSucces(NGObjectChange oc) {
			// The original is updated before the password is saved, so the caller's object already
			// holds the new values even if the later password save fails.
			editedUser.CloneTo(originalUser);
			if (password == null)
				DialogResult = true;
			else {
				// Takes the UID from editedUser after its save. This matters for a new user, whose
				// UID was still empty when ReadFromControls created the password object.
				password.ObjectUID = editedUser.ObjectUID;
				SavePassword();
			}
		}

		private void OnSavePasswordSuccess(NGObjectChange oc) {
			DialogResult = true;
		}

		private void ReadFromControls() {
			// Rebuilt on each attempt from a fresh clone. Groups is cleared and refilled so that
			// the clone's list matches the list box exactly.
			editedUser = (NGUser)originalUser.Clone();
			editedUser.Name = textBoxName.Text;
			editedUser.Login = textBoxLogin.Text;
			editedUser.Enabled = checkBoxEnabled.IsChecked == true;
			editedUser.Maingroup = listBoxMemberGroups.MainGroup;
			editedUser.Groups.Clear();
			editedUser.Groups.AddRange(listBoxMemberGroups.Groups);
			if (checkBoxChangePassword.IsChecked == true) {
				password = new NGUserCredetialsPassword();
				password.ObjectUID = editedUser.ObjectUID;
				// The password object stores only the result of NG.Hash, not the typed text.
				password.Password = NG.Hash(passwordBoxPassword.Password);
			} else
				password = null;
		}

		/// <summary>
		/// The checks run in order and stop at the first failure, focusing the control at fault.
		/// Name, login and password are trimmed in place first, so a password made only of spaces
		/// counts as empty.
		/// </summary>
		private bool Validate() {
			textBoxName.Text = textBoxName.Text.Trim();
			textBoxLogin.Text = textBoxLogin.Text.Trim();
			passwordBoxPassword.Password = passwordBoxPassword.Password.Trim();
			if (textBoxName.Text == string.Empty) {
				MessageBox.Show((string)FindResource("EmptyNameError"), Title, MessageBoxButton.OK, MessageBoxImage.Exclamation);
				textBoxName.Focus();
				return false;
			}
			if (textBoxLogin.Text == string.Empty) {
				MessageBox.Show((string)FindResource("EmptyLoginError"), Title, MessageBoxButton.OK, MessageBoxImage.Exclamation);
				textBoxLogin.Focus();
				return false;
			}
			if (checkBoxChangePassword.IsChecked == true) {
				if (passwordBoxPassword.Password == string.Empty) {
					MessageBox.Show((string)FindResource("PasswordEmpty"), Title, MessageBoxButton.OK, MessageBoxImage.Exclamation);
					passwordBoxPassword.Focus();
					passwordBoxPassword.SelectAll();
					return false;
				}
				if (passwordBoxPassword.Password != passwordBoxPasswordRepetition.Password) {
					MessageBox.Show((string)FindResource("PasswordsMismatch"), Title, MessageBoxButton.OK, MessageBoxImage.Exclamation);
					passwordBoxPasswordRepetition.Focus();
					passwordBoxPasswordRepetition.SelectAll();
					return false;
				}
			}
			// The main group must be chosen before any membership is checked.
			if (listBoxMemberGroups.MainGroup == "") {
				MessageBox.Show((string)FindResource("NoMainGroup"), Title, MessageBoxButton.OK, MessageBoxImage.Exclamation);
				listBoxMemberGroups.Focus();
				return false;
			}
			// At least one of two fixed group UIDs must be among the member groups; otherwise the
			// NoGroup message is shown.
			bool groupFound = false;
			foreach (string s in listBoxMemberGroups.Groups) {
				if (s == "w0000000000000000000000000000009" || s == "w0000000000000000000000000000010") {
					groupFound = true;
				}
			}
			if (!groupFound) {
				MessageBox.Show((string)FindResource("NoGroup"), Title, MessageBoxButton.OK, MessageBoxImage.Exclamation);
				listBoxMemberGroups.Focus();
				return false;
			}
			return true;
		}

		#endregion
		

		#region event listeners

		private void CommandBindingHelp_Executed(object sender, ExecutedRoutedEventArgs e) {
			NGUI.ShowHelpForWindow(this);
		}

		/// <summary>
		/// OK is enabled only while the group list box reports Normal, so the dialog cannot be
		/// accepted in any other state, such as Loading or Error.
		/// </summary>
		private void listBoxMemberGroups_LoadStateChanged(NGObject.LoadStates loadState) {
			buttonOK.IsEnabled = (loadState == NGObject.LoadStates.Normal);
		}

		private void Button_Click(object sender, RoutedEventArgs e) {
			Accept();
		}

		private void Window_Loaded(object sender, RoutedEventArgs e) {
			WriteToControls();
		}

		#endregion
		
	}

}
