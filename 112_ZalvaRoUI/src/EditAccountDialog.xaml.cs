using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Input;

namespace ZalvaRo.UI
{
	/// <summary>
	/// Interaktionslogik für EditAccountDialog.xaml
	/// </summary>
	public partial class WindowEditAccount : Window
	{
		private NGAccount originalAccount;
		private NGAccount editedAccount;

		private NGAccountCredetialsPassword password;

		private NGObject.LoadStates loadState;

		private NGObjectController<NGAccountCredetialsPassword> passwordController;

		public static readonly DependencyProperty SessionProperty = DependencyProperty.Register("Session", typeof(NGSession), typeof(WindowEditAccount), new UIPropertyMetadata(null));
		public NGSession Session
		{
			get { return (NGSession)GetValue(SessionProperty); }
			set { SetValue(SessionProperty, value); }
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="WindowEditAccount"/> class.
		/// </summary>
		/// <param name="Account">The account.</param>
		/// <param name="session">The connected session to the data</param>
        public WindowEditAccount(NGAccount Account, NGSession session)
		{
			originalAccount = Account;
            Session = session;
            passwordController = new NGObjectController<NGAccountCredetialsPassword>(session);

			InitializeComponent();
		}

		/// <summary>
		/// Writes from the dessessing object to the controls.
		/// </summary>
		private void WriteToControls()
		{
			textBoxName.Text = originalAccount.Name;

			// An empty ObjectUID marks an account not yet saved; it needs a password, so the
			// option is forced on and hidden.
			if (originalAccount.ObjectUID == string.Empty)
			{
				checkBoxChangePassword.IsChecked = true;
				checkBoxChangePassword.Visibility = Visibility.Collapsed;
			}

			switch (originalAccount.LoginState)
			{
				case NGAccount.LoginStates.Active:
					radioButtonActive.IsChecked = true;
					break;
				case NGAccount.LoginStates.Inactive:
					radioButtonInactive.IsChecked = true;
					break;
				case NGAccount.LoginStates.Pending:
					radioButtonPending.IsChecked = true;
					break;
			}

			listBoxRealmMemberships.RealmMemberships = originalAccount.RealmMemberships;

			textBoxName.SelectAll();
		}

		#region Load, save, and error handling

		/// <summary>
		/// Gets or sets the state of the loading sequence.
		/// </summary>
		/// <value>
		/// The state of the loading sequence.
		/// </value>
		private NGObject.LoadStates LoadState
		{
			set
			{
				loadState = value;

				switch (loadState)
				{
					case NGObject.LoadStates.Loading:
						// Cancel is disabled while saving, so the dialog cannot close before the
						// success or error callback runs.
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

		/// <summary>
		/// Determines whether the current account has been changed.
		/// </summary>
		/// <returns>
		///   <c>true</c> if it has been changed; otherwise, <c>false</c>.
		/// </returns>
		private bool IsDirtyAccount()
		{
			return !originalAccount.ComparePropertiesTo(editedAccount);
		}

		/// <summary>
		/// Determines whether the current password has been changed.
		/// </summary>
		/// <returns>
		///   <c>true</c> if it has been changed; otherwise, <c>false</c>.
		/// </returns>
		private bool IsDirtyPassword()
		{
			return password != null;
		}

		private void Accept() 
		{
			if (Validate())
			{
				ReadFromControls();

				if (IsDirtyAccount() || IsDirtyPassword())
				{
			
					// IsDirtyAccount compares originalAccount with editedAccount, so it must be
					// read before OnSaveAccountSucces copies the edit back.
					if ( IsDirtyAccount())
					{
						SaveAccount();	
					}
				
					// Save the account first when both changed; OnSaveAccountSucces then saves the
					// password with the account's UID, so a new account gets its identifier before
					// its credentials are written.
					if (!IsDirtyAccount() && IsDirtyPassword())
					{
						SavePassword();	
					} 
				}
				else
				{
					// Nothing changed: the dialog closes with false, which callers read the same
					// as a cancel.
					DialogResult = false;
				}
			}
		}

		/// <summary>
		/// Saves the account.
		/// </summary>
		private void SaveAccount()
		{
			LoadState = NGObject.LoadStates.Loading;

            Session.AccountController.QueueSave(editedAccount, OnSaveAccountSucces, OnSaveError);
		
		}

		/// <summary>
		/// Saves the password.
		/// </summary>
		private void SavePassword()
		{
			LoadState = NGObject.LoadStates.Loading;
            passwordController.QueueSave(Session.PrimaryQueue, password, true, false, false, false, OnSavePasswordSuccess, OnSaveError);
		}

		/// <summary>
		/// Called when there was an error while saving.
		/// </summary>
		/// <param name="ex">The exception.</param>
		private void OnSaveError(Exception ex)
		{
			// Any state other than LOADING hides the wait matte and enables the buttons again, so
			// the user can correct input and retry.
			LoadState = NGObject.LoadStates.Error;

			NGRestDuplicateValueException exDup = ex as NGRestDuplicateValueException;

			if (exDup != null)
			{
				// Only a collision on "name" gets its own message; every other error, duplicate or
				// not, goes to NGUI.HandleException.
				foreach (NGRestDuplicateValueException.Collision c in exDup.Collisions)
				{
					switch (c.PropertyName)
					{
						case "name":
							MessageBox.Show((string) FindResource("NameExistsError"), Title, MessageBoxButton.OK, MessageBoxImage.Warning);
							textBoxName.Focus();
							textBoxName.SelectAll();
							return;
					}
				}
			}
			NGUI.HandleException(ex, this);
		}


		/// <summary>
		/// Called when account was successfully saved.
		/// </summary>
		/// <param name="oc">The oc.</param>
		private void OnSaveAccountSucces(NGObjectChange oc)
		{
			// The saved values are copied into the caller's account object only after the server
			// accepted them, so a cancel after a failed save leaves it unchanged.
			editedAccount.CloneTo(originalAccount);

			if (password == null)
			{
				// Setting DialogResult closes the dialog, so it is set only after the last pending
				// save has succeeded.
				DialogResult = true;
				return;
			} 
			 
			// For a new account the UID is set only by the save, so the password created in
			// ReadFromControls still carries the empty UID and is updated here.
			password.ObjectUID = editedAccount.ObjectUID;

			SavePassword();
		}

		/// <summary>
		/// Called when password was changed successfully.
		/// </summary>
		/// <param name="oc">The oc.</param>
		private void OnSavePasswordSuccess(NGObjectChange oc)
		{
			DialogResult = true;
		}

		#endregion Load, save, and error handling


		/// <summary>
		/// Reads the data from the controls.
		/// </summary>
		private void ReadFromControls()
		{
			// Each accept starts from a fresh clone, so a failed save followed by another OK never
			// builds on a half-applied earlier edit.
			editedAccount = (NGAccount)originalAccount.Clone();

			editedAccount.Name = textBoxName.Text;

			if (radioButtonActive.IsChecked == true)
			{
				editedAccount.LoginState = NGAccount.LoginStates.Active;
			}

			if (radioButtonInactive.IsChecked == true)
			{
				editedAccount.LoginState = NGAccount.LoginStates.Inactive;
			}

			if (radioButtonPending.IsChecked == true)
			{
				editedAccount.LoginState = NGAccount.LoginStates.Pending;
			}

			if (checkBoxChangePassword.IsChecked == true)
			{
				password = new NGAccountCredetialsPassword();
				password.ObjectUID = editedAccount.ObjectUID;
				// Only the hash from NG.HashPublic is kept; the plain password stays in the
				// password box.
				password.Password = NG.HashPublic(passwordBoxPassword.Password);
			}
			else
			{
				password = null;
			}

			// The memberships are replaced as a whole, so realms removed in the list are also
			// removed from the account.
			editedAccount.RealmMemberships.Clear();

			foreach (KeyValuePair<string, DateTime> kvp in listBoxRealmMemberships.RealmMemberships)
			{
				editedAccount.RealmMemberships.Add(kvp.Key, kvp.Value);
			}
		}

		/// <summary>
		/// Validates the data entered.
		/// </summary>
		/// <returns></returns>
		private bool Validate()
		{
			// The trimmed values are written back into the controls, so the focus and selection
			// after a failed check show what is actually checked and saved.
			textBoxName.Text = textBoxName.Text.Trim();
			// Only the first password box is trimmed; a repetition with surrounding spaces then
			// fails the comparison below.
			passwordBoxPassword.Password = passwordBoxPassword.Password.Trim();

			if (!NGUI.CheckEmailAddress(textBoxName.Text))
			{
				MessageBox.Show((string) FindResource("EmptyNameError"), Title, MessageBoxButton.OK, MessageBoxImage.Warning);
				textBoxName.Focus();
				return false;
			}

			if (checkBoxChangePassword.IsChecked == true)
			{
				if (passwordBoxPassword.Password == string.Empty)
				{
					MessageBox.Show((string) FindResource("PasswordEmpty"), Title, MessageBoxButton.OK, MessageBoxImage.Warning);
					passwordBoxPassword.Focus();
					passwordBoxPassword.SelectAll();
					return false;
				}

				if (passwordBoxPassword.Password != passwordBoxPasswordRepetition.Password)
				{
					MessageBox.Show((string) FindResource("PasswordsMismatch"), Title, MessageBoxButton.OK, MessageBoxImage.Warning);
					passwordBoxPasswordRepetition.Focus();
					passwordBoxPasswordRepetition.SelectAll();
					return false;
				}
			}

			return true;
		}

		/// <summary>
		/// Edit an account.
		/// </summary>
		/// <param name="Account">The account to be edited.</param>
		/// <param name="session">The connected session to the data.</param>
		/// <returns>
		///   <c>true</c> if the account was changed, otherwise <c>false</c> (i.e. the dialog was cancelled or there was no change to the account).
		/// </returns>
		public static bool EditAccount(NGAccount Account, NGSession session)
		{
			// ShowDialog can also return null; only an explicit true counts as a change.
			WindowEditAccount wea =new WindowEditAccount(Account, session) { WindowStartupLocation = WindowStartupLocation.CenterScreen };

			return wea.ShowDialog() == true;
		}

		/// <summary>
		/// Edit an account.
		/// </summary>
		/// <param name="Account">The account to be edited.</param>
		/// <param name="session">The connected session to the data.</param>
		/// <param name="owner">The owner window.</param>
		/// <returns>
		/// 	<c>true</c> if the account was changed, otherwise <c>false</c> (i.e. the dialog was cancelled or there was no change to the account).
		/// </returns>
		public static bool EditAccount(NGAccount Account, NGSession session, Window owner)
		{
			WindowEditAccount wea = new WindowEditAccount(Account, session) { WindowStartupLocation = WindowStartupLocation.CenterOwner, Owner = owner };

			return wea.ShowDialog() == true;
		}

		/// <summary>
		/// Edit an account.
		/// </summary>
		/// <param name="Account">The account to be edited.</param>
		/// <param name="session">The connected session to the database.</param>
		/// <param name="ownerControl">The owner control.</param>
		/// <returns>
		/// 	<c>true</c> if the account was changed, otherwise <c>false</c> (i.e. the dialog was cancelled or there was no change to the account).
		/// </returns>
		public static bool EditAccount(NGAccount Account, NGSession session, System.Windows.Controls.Control ownerControl)
		{
			return EditAccount(Account, session, NGUI.GetParentWindow(ownerControl));
		}

		#region Dialog and UI events

		private void CommandBindingHelp_Executed(object sender, ExecutedRoutedEventArgs e)
		{
			NGUI.ShowHelpForWindow(this, false);
		}

		private void listBoxMemberGroups_LoadStateChanged(NGObject.LoadStates loadState)
		{
			buttonOK.IsEnabled = (loadState == NGObject.LoadStates.Normal);
		}

		private void Window_Loaded(object sender, RoutedEventArgs e)
		{
			WriteToControls();
		}

		private void ButtonOK_Click(object sender, RoutedEventArgs e)
		{
			Accept();
		}

		#endregion Dialog and UI events

		/// <summary>
		/// Called when window is unloads.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">The <see cref="System.Windows.RoutedEventArgs"/> instance containing the event data.</param>
		private void Window_Unloaded(object sender, RoutedEventArgs e)
		{
			// Clearing the dependency property drops the window's reference to the session once it
			// is unloaded.
			Session = null;
		}
	}
}
