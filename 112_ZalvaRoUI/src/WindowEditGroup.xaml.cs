/*
 * Edits a group's name in a modal dialog by working on a clone of the passed group and copying the
 * clone back only after the server save succeeds. Window_Loaded fills the text box from the
 * original group. The OK button runs Accept, which validates the input, builds the clone and
 * queues a save through the session's group controller, but only when something changed. The save
 * callbacks then either copy the clone into the original and close with a true result, or
 * re-enable the buttons and report the error.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace ZalvaRo.UI {
	/// <summary>
	/// Interaction logic for WindowEditGroup.xaml
	/// </summary>
	public partial class WindowEditGroup : Window {

		/// <summary>
		/// Registered as a dependency property with a null default; the constructor sets it before
		/// InitializeComponent runs.
		/// </summary>
		public static readonly DependencyProperty SessionProperty = DependencyProperty.Register("Session", typeof(NGSession), typeof(WindowEditGroup), new UIPropertyMetadata(null));

		#region properties

		public NGSession Session {
			get { return (NGSession)GetValue(SessionProperty); }
			set { SetValue(SessionProperty, value); }
		}

		#endregion


		#region member declarations

		/// <summary>
		/// The original group we are editing. This object will be modified if the user accepts this dialog. Otherwise remain unchanged.
		/// </summary>
		private NGGroup originalGroup;

		/// <summary>
		/// A clone of the original object which will be modified and possibly saved
		/// </summary>
		private NGGroup editedGroup;

		private NGObject.LoadStates loadState;

		#endregion


		#region properties

		/// <summary>
		/// Write-only busy switch. Loading shows the spinner, disables both buttons and sets the
		/// wait cursor; any other state, such as Error, reverses all of that so the user can try
		/// again.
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


		#region construction 

		/// <summary>
		/// Session is assigned before InitializeComponent, so it is already set while the XAML
		/// content is built.
		/// </summary>
		public WindowEditGroup(NGGroup group, NGSession session) {
			originalGroup = group;
			Session = session;
			InitializeComponent();
		}

		#endregion


		#region functionality

		/// <summary>
		/// Called from Window_Loaded; selecting all the text lets the first keystroke replace the
		/// old name.
		/// </summary>
		private void WriteToControls() {
			textBoxName.Text = originalGroup.Name;
			textBoxName.SelectAll();
		}

		/// <summary>
		/// Order matters: Validate trims the text box before ReadFromControls copies it into the
		/// clone, and IsDirty then compares that clone with the original. An unchanged name closes
		/// the dialog with false. Otherwise the dialog stays open with its buttons disabled until
		/// one of the save callbacks runs.
		/// </summary>
		private void Accept() {
			if (Validate()) {
				ReadFromControls();
				if (IsDirty()) {
					LoadState = NGObject.LoadStates.Loading;
					Session.GroupController.QueueSave(editedGroup, OnSaveSucces, OnSaveError);
				} else
					DialogResult = false;
			}
		}

		/// <summary>
		/// A server response with code NG.RestExceptionValueExists gets the same duplicate-name
		/// message as the local check in Validate; any other error goes to NGUI.HandleException.
		/// Setting Error first re-enables the buttons.
		/// </summary>
		private void OnSaveError(Exception ex) {
			LoadState = NGObject.LoadStates.Error;
			if (ex is NGRestException && (ex as NGRestException).Code == NG.RestExceptionValueExists) {
				MessageBox.Show(string.Format((string)FindResource("ErrorDuplicateName"), editedGroup.Name), Title, MessageBoxButton.OK, MessageBoxImage.Exclamation);
				textBoxName.Focus();
				textBoxName.SelectAll();
			} else
				NGUI.HandleException(ex, this);
		}

		private void OnSaveSucces(NGObjectChange oc) {
			// Copies the saved clone into the object the caller passed in, so the caller sees the
			// new name only after a successful save.
			editedGroup.CloneTo(originalGroup);
			DialogResult = true;
		}

		private void ReadFromControls() {
			// A fresh clone is made on each attempt, so a failed save leaves originalGroup
			// unchanged.
			editedGroup = (NGGroup)originalGroup.Clone();
			editedGroup.Name = textBoxName.Text;
		}

		private bool Validate() {
			textBoxName.Text = textBoxName.Text.Trim();
			if (textBoxName.Text == string.Empty) {
				MessageBox.Show((string)FindResource("EmptyNameError"), Title, MessageBoxButton.OK, MessageBoxImage.Exclamation);
				textBoxName.Focus();
				return false;
			}
			// Case-insensitive check against the groups the controller holds, skipping the group
			// being edited. Renaming a group from "Staff" to "staff" passes, but choosing "staff"
			// when another group is named "Staff" fails.
			foreach (NGGroup g in Session.GroupController.Items)
				if (g.ObjectUID != originalGroup.ObjectUID && string.Compare(g.Name, textBoxName.Text, true) == 0) {
					MessageBox.Show(string.Format((string)FindResource("ErrorDuplicateName"), g.Name), Title, MessageBoxButton.OK, MessageBoxImage.Exclamation);
					textBoxName.Focus();
					textBoxName.SelectAll();
					return false;
				}
			return true;
		}

		private bool IsDirty() {
			return !originalGroup.ComparePropertiesTo(editedGroup);
		}

		#endregion


		#region external interface

		/// <summary>
		/// Each overload returns true only when a save succeeded and set DialogResult to true;
		/// every other way of closing makes ShowDialog return false or null.
		/// </summary>
		public static bool EditGroup(NGGroup group, NGSession session) {
			return new WindowEditGroup(group, session) { WindowStartupLocation = WindowStartupLocation.CenterScreen }.ShowDialog() == true;
		}

		public static bool EditGroup(NGGroup group, NGSession session, Window owner) {
			return new WindowEditGroup(group, session) { WindowStartupLocation = WindowStartupLocation.CenterOwner, Owner = owner }.ShowDialog() == true;
		}

		/// <summary>
		/// Finds the window that contains the control and uses it as the owner.
		/// </summary>
		public static bool EditGroup(NGGroup group, NGSession session, Control ownerControl) {
			return EditGroup(group, session, NGUI.GetParentWindow(ownerControl));
		}

		#endregion


		#region event listeners

		private void CommandBindingHelp_Executed(object sender, ExecutedRoutedEventArgs e) {
			NGUI.ShowHelpForWindow(this);
		}

		private void Window_Loaded(object sender, RoutedEventArgs e) {
			WriteToControls();
		}
		private void Button_Click(object sender, RoutedEventArgs e) {
			Accept();
		}

		#endregion

	}
}
