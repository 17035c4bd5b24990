/*
 * Modal dialog that lets the signed-in user change their login name and, optionally, their
 * password. On load it queues a load of all users and picks the one whose UID matches
 * session.UserUID, closing with false when none matches. OK validates the input and builds an
 * edited clone of that user, plus a password object when a new password was typed. If the login
 * changed, the user is saved first and the password save is chained from the user-save callback;
 * otherwise only the password is saved. A duplicate login keeps the window open; other save errors
 * close it with false.
 */
using System;
using System.Windows;

namespace ZalvaRo.UI
{
	public partial class WindowManageMyLogin : Window
	{
		NGSession session;
		NGUser originalUser;
		NGUser editedUser;
		NGUserCredetialsPassword password;
		NGObjectController<NGUserCredetialsPassword> passwordController;

		public WindowManageMyLogin(NGSession session)
		{
			this.session = session;

			passwordController = new NGObjectController<NGUserCredetialsPassword>(session);

			InitializeComponent();
		}

		NGObject.LoadStates LoadState
		{
			get
			{
				return loadStateChrome.LoadState;
			}
			set
			{
				loadStateChrome.LoadState = value;
				// The load overlay is shown in every state but Normal, and the buttons work only
				// in Normal.
				loadStateChrome.Visibility = NGUI.BoolToVisibilty(value != NGObject.LoadStates.Normal);

				stackPanelAccept.IsEnabled = (value == NGObject.LoadStates.Normal);
			}
		}

		public static bool Show(NGSession session)
		{
			WindowManageMyLogin window = new WindowManageMyLogin(session)
			{
				WindowStartupLocation = WindowStartupLocation.CenterScreen
			};

			return window.ShowDialog() == true;
		}

		public static bool Show(NGSession session, Window owner)
		{
			WindowManageMyLogin window = new WindowManageMyLogin(session)
			{
				Owner = owner,
				WindowStartupLocation = WindowStartupLocation.CenterOwner
			};

			return window.ShowDialog() == true;
		}

		public static bool Show(NGSession session, System.Windows.Controls.Control owner)
		{
			return Show(session, NGUI.GetParentWindow(owner));
		}

		void Accept()
		{
			if (Validate())
			{
				ReadFromControls();

				// Example: an edited login plus a typed password leads to SaveUser here, and the
				// password is saved later by OnSaveUserSucces. A typed password alone skips
				// SaveUser and calls SavePassword below. The second test calls IsDirtyUser again
				// because the text box still differs from originalUser while the user save is
				// queued.
				if (IsDirtyUser() || IsDirtyPassword())
				{
					if (IsDirtyUser())
						SaveUser();

					if (!IsDirtyUser() && IsDirtyPassword())
						SavePassword();
				}
				else
				{
					DialogResult = false; // Nothing changed
				}
			}
		}

		bool IsDirtyUser()
		{
			return textBoxLogin.Text != originalUser.Login;
		}

		bool IsDirtyPassword()
		{
			// An empty password box means the password is left as it is.
			return passwordBoxPassword.Password != "";
		}

		void SaveUser()
		{
			LoadState = NGObject.LoadStates.Saving;

			session.UserController.QueueSave(editedUser, OnSaveUserSucces, OnSaveError);
		}

		void SavePassword()
		{
			LoadState = NGObject.LoadStates.Saving;

			passwordController.QueueSave(session.PrimaryQueue, password, true, false, false, false, OnSavePasswordSuccess, OnSaveError);
		}

		void OnSaveUserSucces(NGObjectChange oc)
		{
			// Copying the saved values into originalUser makes IsDirtyUser false afterwards. If
			// the password save that follows fails, a second OK then saves only the password.
			editedUser.CloneTo(originalUser);

			// password is null when ReadFromControls found no new password, so the dialog can
			// close here.
			if (password == null)
			{
				LoadState = NGObject.LoadStates.Normal;

				DialogResult = true;
				return;
			}
			else
			{
				password.ObjectUID = editedUser.ObjectUID;
				SavePassword();
			}
		}

		void OnSavePasswordSuccess(NGObjectChange oc)
		{
			LoadState = NGObject.LoadStates.Normal;

			DialogResult = true;
		}

		void OnSaveError(Exception ex)
		{
			LoadState = NGObject.LoadStates.Normal;

			NGRestDuplicateValueException di = ex as NGRestDuplicateValueException;
			if (di != null)
			{
				// Only a collision on the login property keeps the window open; any other
				// duplicate falls through to the generic handler below, which closes the dialog
				// with false.
				foreach (NGRestDuplicateValueException.Collision collision in di.Collisions)
				{
					switch (collision.PropertyName)
					{
						case "login":
							MessageBox.Show((string)FindResource("LoginExistsError"), Title, MessageBoxButton.OK, MessageBoxImage.Exclamation);
							textBoxLogin.Focus();
							textBoxLogin.SelectAll();
							return;
					}
				}
			}

			NGUI.HandleException(ex, this);
			DialogResult = false;
		}

		void WriteToControls()
		{
		}

		void ReadFromControls()
		{
			// Edits go into a clone, so originalUser, an item of the shared UserController list,
			// changes only after the save succeeds.
			editedUser = (NGUser)originalUser.Clone();

			editedUser.Login = textBoxLogin.Text;

			password = null;

			if (passwordBoxPassword.Password != "")
			{
				password = new NGUserCredetialsPassword();

				password.ObjectUID = editedUser.ObjectUID;
				password.Password = NG.Hash(passwordBoxPassword.Password);
			}
		}

		private bool Validate()
		{
			// The trimmed values are written back, so the checks, ReadFromControls and
			// IsDirtyPassword all see the trimmed text.
			textBoxLogin.Text = textBoxLogin.Text.Trim();
			passwordBoxPassword.Password = passwordBoxPassword.Password.Trim();

			if (textBoxLogin.Text == string.Empty)
			{
				MessageBox.Show((string)FindResource("EmptyLoginError"), Title, MessageBoxButton.OK, MessageBoxImage.Exclamation);
				textBoxLogin.Focus();
				return false;
			}

			if (passwordBoxPassword.Password != passwordBoxPasswordRepeat.Password)
			{
				MessageBox.Show((string)FindResource("PasswordsMismatch"), Title, MessageBoxButton.OK, MessageBoxImage.Exclamation);
				passwordBoxPasswordRepeat.Focus();
				passwordBoxPasswordRepeat.SelectAll();
				return false;
			}

			return true;
		}

		private void buttonCancel_Click(object sender, RoutedEventArgs e)
		{
		}

		private void buttonOK_Click(object sender, RoutedEventArgs e)
		{
			Accept();
		}

		private void Window_Loaded(object sender, RoutedEventArgs e)
		{
			LoadState = NGObject.LoadStates.Loading;

			// Handlers are attached before the load is queued; Window_Unloaded detaches them
			// again.
			session.UserController.LoadAllSuccess += new Action<object, EventArgs>(UserController_LoadAllSuccess);
			session.UserController.LoadAllError += new Action<object, EventArgs>(UserController_LoadAllError);
			session.UserController.QueueLoadAll(false);
		}

		void UserController_LoadAllError(object sender, EventArgs e)
		{
			LoadState = NGObject.LoadStates.Normal;

			// The event arguments must be ErrorEventArgs; the cast throws for any other type.
			NGUI.HandleException(((ErrorEventArgs)e).Error);

			DialogResult = false;
		}

		void UserController_LoadAllSuccess(object sender, EventArgs e)
		{
			LoadState = NGObject.LoadStates.Normal;

			foreach (NGUser user in session.UserController.Items)
			{
				if (user.ObjectUID == session.UserUID)
				{
					originalUser = user;
					break;
				}
			}

			if (originalUser != null)
			{
				textBoxLogin.Text = originalUser.Login;
				textBoxLogin.Focus();
				textBoxLogin.SelectAll();
			}
			else
			{
				DialogResult = false;
			}
		}

		private void Window_Unloaded(object sender, RoutedEventArgs e)
		{
			// Removing with new delegate instances works because delegates compare equal when
			// their target and method match.
			session.UserController.LoadAllSuccess -= new Action<object, EventArgs>(UserController_LoadAllSuccess);
			session.UserController.LoadAllError -= new Action<object, EventArgs>(UserController_LoadAllError);
		}

		private void CommandBindingHelp_Executed(object sender, System.Windows.Input.ExecutedRoutedEventArgs e)
		{
			NGUI.ShowHelpForWindow(this);
		}
	}
}
