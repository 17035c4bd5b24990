/*
 * Shows a modal dialog for picking a picture and returns either its UID or the picture object.
 * Each static entry point builds the window, sets its placement and owner, and shows it modally.
 * It returns the result only when DialogResult is true, and null otherwise. Window_Loaded pushes
 * the stored UID and the shared static preferences into the controls. OK validates the selection
 * and then reads the controls back. Copy and Paste move the UID through the clipboard under a
 * custom "NGPicture" format, and the optional None button returns an empty UID.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace ZalvaRo.UI {
	public partial class WindowSelectPicture : Window, System.Windows.Markup.IComponentConnector {
		/// <summary>
		/// These are static, so the preview checkbox state and the view mode carry over from one
		/// opening of the dialog to the next. They are written back only when OK passes validation.
		/// </summary>
		private static bool showPreview = true;
		private static ListBoxEditablePictures.ViewModes viewMode = ListBoxEditablePictures.ViewModes.SmallPictures;

		public static readonly DependencyProperty SessionProperty = DependencyProperty.Register("Session", typeof(NGSession), typeof(WindowSelectPicture), new UIPropertyMetadata());

		/// <summary>
		/// Holds the caller's UID until Window_Loaded hands it to the selector. After OK it holds
		/// the selector's UID, and after None it holds "".
		/// </summary>
		private string pictureUID;
		/// <summary>
		/// Set only through the object initializer in the SelectPictureUIDOrNone overloads, which
		/// runs after the constructor but before ShowDialog.
		/// </summary>
		private bool showNone;
		/// <summary>
		/// Filled only by ReadFromControls, so it stays null when the dialog is closed any other
		/// way.
		/// </summary>
		private NGPicture picture;

		public NGSession Session {
			get {
				return (NGSession)this.GetValue(SessionProperty);
			}
			set {
				this.SetValue(SessionProperty, value);
			}
		}

		/// <summary>
		/// The UID is only stored here and reaches the selector in Window_Loaded.
		/// </summary>
		public WindowSelectPicture(NGSession session, string pictureUID) : base() {
			Session = session;
			this.pictureUID = pictureUID;
			InitializeComponent();
		}

		/// <summary>
		/// The None button is hidden here and Validate rejects "", so the result is either a
		/// non-empty UID or null on cancel.
		/// </summary>
		public static string SelectPictureUID(NGSession session, string pictureUID) {
			WindowSelectPicture window = new WindowSelectPicture(session, pictureUID);
			window.WindowStartupLocation = WindowStartupLocation.CenterScreen;
			if (window.ShowDialog() == true) {
				return window.pictureUID;
			}
			return null;
		}

		public static string SelectPictureUID(NGSession session, string pictureUID, Window owner) {
			WindowSelectPicture window = new WindowSelectPicture(session, pictureUID);
			window.Owner = owner;
			window.WindowStartupLocation = WindowStartupLocation.CenterOwner;
			if (window.ShowDialog() == true) {
				return window.pictureUID;
			}
			return null;
		}

		/// <summary>
		/// Resolves the control's window through NGUI.GetParentWindow, then uses the owner-centred
		/// overload.
		/// </summary>
		public static string SelectPictureUID(NGSession session, string pictureUID, Control owner) {
			return WindowSelectPicture.SelectPictureUID(session, pictureUID, NGUI.GetParentWindow(owner));
		}

		/// <summary>
		/// A null result means the dialog was cancelled, while "" means the user chose None.
		/// </summary>
		public static string SelectPictureUIDOrNone(NGSession session, string pictureUID) {
			WindowSelectPicture window = new WindowSelectPicture(session, pictureUID) { showNone = true };
			window.WindowStartupLocation = WindowStartupLocation.CenterScreen;
			if (window.ShowDialog() == true) {
				return window.pictureUID;
			}
			return null;
		}

		public static string SelectPictureUIDOrNone(NGSession session, string pictureUID, Window owner) {
			WindowSelectPicture window = new WindowSelectPicture(session, pictureUID) { showNone = true };
			window.Owner = owner;
			window.WindowStartupLocation = WindowStartupLocation.CenterOwner;
			if (window.ShowDialog() == true) {
				return window.pictureUID;
			}
			return null;
		}

		public static string SelectPictureUIDOrNone(NGSession session, string pictureUID, Control owner) {
			return WindowSelectPicture.SelectPictureUIDOrNone(session, pictureUID, NGUI.GetParentWindow(owner));
		}

		/// <summary>
		/// Returns the selected picture object instead of its UID, and None is not offered.
		/// </summary>
		public static NGPicture SelectPicture(NGSession session, string pictureUID) {
			WindowSelectPicture window = new WindowSelectPicture(session, pictureUID);
			window.WindowStartupLocation = WindowStartupLocation.CenterScreen;
			if (window.ShowDialog() == true) {
				return window.picture;
			}
			return null;
		}

		public static NGPicture SelectPicture(NGSession session, string pictureUID, Window owner) {
			WindowSelectPicture window = new WindowSelectPicture(session, pictureUID);
			window.Owner = owner;
			window.WindowStartupLocation = WindowStartupLocation.CenterOwner;
			if (window.ShowDialog() == true) {
				return window.picture;
			}
			return null;
		}

		public static NGPicture SelectPicture(NGSession session, string pictureUID, Control owner) {
			return WindowSelectPicture.SelectPicture(session, pictureUID, NGUI.GetParentWindow(owner));
		}

		/// <summary>
		/// Validate runs first, so neither the result fields nor the static preferences change when
		/// nothing is selected.
		/// </summary>
		private bool Accept() {
			if (this.Validate()) {
				this.ReadFromControls();
				return true;
			} else {
				return false;
			}
		}

		private void WriteToControls() {
			this.checkBoxPreview.IsChecked = showPreview;
			this.pictureSelectorBig.ViewMode = viewMode;
			this.pictureSelectorBig.PictureUID = this.pictureUID;
			buttonNone.Visibility = showNone ? Visibility.Visible : Visibility.Collapsed;
		}

		private void ReadFromControls() {
			this.pictureUID = this.pictureSelectorBig.PictureUID;
			this.picture = this.pictureSelectorBig.SelectedPicture;
			// IsChecked is a nullable bool, so an indeterminate null state is stored as false.
			showPreview = this.checkBoxPreview.IsChecked == true;
			viewMode = this.pictureSelectorBig.ViewMode;
		}

		private bool Validate() {
			// An empty UID means no selection. The localized "nothingSelected" message is shown
			// and the dialog stays open.
			if (this.pictureSelectorBig.PictureUID == "") {
				MessageBox.Show((String)this.FindResource("nothingSelected"), this.Title, MessageBoxButton.OK, MessageBoxImage.Exclamation);
				return false;
			}
			return true;
		}

		private void CommandBindingHelp_Executed(object sender, System.Windows.Input.ExecutedRoutedEventArgs e) {
			NGUI.ShowHelpForWindow(this, false);
		}

		/// <summary>
		/// DialogResult is set only when Accept succeeds; setting it closes the dialog and makes
		/// ShowDialog return true.
		/// </summary>
		private void buttonOK_Click(object sender, RoutedEventArgs e) {
			if (this.Accept()) {
				this.DialogResult = true;
			}
		}

		/// <summary>
		/// Controls are filled on Loaded rather than in the constructor, because showNone is
		/// assigned by an object initializer after the constructor has run.
		/// </summary>
		private void Window_Loaded(object sender, RoutedEventArgs e) {
			this.WriteToControls();
		}

		private void checkBoxPreview_Checked(object sender, RoutedEventArgs e) {
			this.pictureSelectorBig.ShowPreview = true;
		}

		private void checkBoxPreview_Unchecked(object sender, RoutedEventArgs e) {
			this.pictureSelectorBig.ShowPreview = false;
		}

		/// <summary>
		/// Any clipboard exception is swallowed, so Copy silently does nothing on failure.
		/// </summary>
		private void CommandBindingCopy_Executed(object sender, System.Windows.Input.ExecutedRoutedEventArgs e) {
			try {
				if (this.pictureSelectorBig.PictureUID != "") {
					Clipboard.SetDataObject(new DataObject("NGPicture", this.pictureSelectorBig.PictureUID));
				}
			}
			catch (Exception) {
			}
		}

		private void CommandBindingPaste_Executed(object sender, System.Windows.Input.ExecutedRoutedEventArgs e) {
			try {
				DataObject ido = Clipboard.GetDataObject() as DataObject;
				if (ido != null && ido.GetDataPresent("NGPicture")) {
					this.pictureSelectorBig.PictureUID = (string)ido.GetData("NGPicture");
				}
			}
			catch (Exception) {
			}
		}

		/// <summary>
		/// CanExecute stays false unless the clipboard holds "NGPicture" data, and a clipboard
		/// exception also leaves Paste disabled.
		/// </summary>
		private void CommandBindingPaste_CanExecute(object sender, System.Windows.Input.CanExecuteRoutedEventArgs e) {
			try {
				DataObject ido = Clipboard.GetDataObject() as DataObject;
				if (ido != null && ido.GetDataPresent("NGPicture")) {
					e.CanExecute = true;
					e.Handled = true;
				}
			}
			catch (Exception) {
			}
		}

		private void CommandBindingCopy_CanExecute(object sender, System.Windows.Input.CanExecuteRoutedEventArgs e) {
			e.Handled = true;
			e.CanExecute = this.pictureSelectorBig.PictureUID != "";
		}

		/// <summary>
		/// This skips Validate and ReadFromControls, so picture stays null and the static
		/// preferences are not saved.
		/// </summary>
		private void buttonNone_Click(object sender, RoutedEventArgs e) {
			this.pictureUID = "";
			this.DialogResult = true;
		}

	}
}
