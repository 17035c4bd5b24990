using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace ZalvaRo.UI
{
	/// <summary>
	/// Interaction logic for WindowTrashedObject.xaml
	/// </summary>
	public partial class WindowTrashedObject : Window
	{
		public static readonly DependencyProperty SessionProperty = DependencyProperty.Register("Session", typeof(NGSession), typeof(WindowTrashedObject), new UIPropertyMetadata(null));

		/// <summary>
		/// The object shown; it is set once in the constructor and read by every action.
		/// </summary>
		NGObjectNamed objectInTrash;

		/// <summary>
		/// Get/Set the session this dialog is running under
		/// </summary>
		public NGSession Session
		{
			get { return (NGSession)GetValue(SessionProperty); }
			set { SetValue(SessionProperty, value); }
		}

		/// <summary>
		/// The constructor needs a reference to the object in the trash that is shown
		/// </summary>
		/// <param name="session">The session this dialog is running under</param>
		/// <param name="objectInTrash">The trashed object to show</param>
		public WindowTrashedObject(NGSession session, NGObjectNamed objectInTrash)
		{
			// Save the data
			this.objectInTrash = objectInTrash;

			// Session is set before InitializeComponent, so the property already holds the session
			// once the XAML is loaded.
			Session = session;

			// This call is required by the designer.
			InitializeComponent();
		}



		#region Show
		/// <summary>
		/// Show the dialog centered on the screen
		/// </summary>
		/// <param name="session">The session this dialog is running under</param>
		/// <param name="objectInTrash">The trashed object to show</param>
		public static void Show(NGSession session, NGObjectNamed objectInTrash)
		{
			// Instantiate the dialog
			WindowTrashedObject window = new WindowTrashedObject(session, objectInTrash);
			window.WindowStartupLocation = WindowStartupLocation.CenterScreen;

			// Run the dialog
			window.ShowDialog();
		}

		/// <summary>
		/// Shows the dialog centered on the owner window
		/// </summary>
		/// <param name="session">The session this dialog is running under</param>
		/// <param name="objectInTrash">The trashed object to show</param>
		/// <param name="owner">The owner window to center this window on</param>
		public static void Show(NGSession session, NGObjectNamed objectInTrash, Window owner)
		{
			// Instantiate the dialog
			WindowTrashedObject window = new WindowTrashedObject(session, objectInTrash);
			window.Owner = owner;
			window.WindowStartupLocation = WindowStartupLocation.CenterOwner;

			// Run the dialog
			window.ShowDialog();
		}

		/// <summary>
		/// Show the dialog centered on the owner control
		/// </summary>
		/// <param name="session">The session this dialog is running under</param>
		/// <param name="objectInTrash">The trashed object to show</param>
		/// <param name="owner">The owner control to center this window on</param>
		public static void Show(NGSession session, NGObjectNamed objectInTrash, Control owner)
		{
			// The control's parent window becomes the owner, so the dialog is centered on the
			// window that holds the control.
			Show(session, objectInTrash, NGUI.GetParentWindow(owner));
		}
		#endregion


		/// <summary>
		/// Write data from the data object to the UI controls
		/// </summary>
		void WriteToControls()
		{
			// Write values
			textBlockName.Text = objectInTrash.DisplayName;
			// The date and the time are joined with a single space, each in the current culture's
			// long format.
			textBlockChangeDate.Text = objectInTrash.ChangeDate.ToLongDateString() + " " + objectInTrash.ChangeDate.ToLongTimeString();
			infoOwner.ObjectUID = objectInTrash.Owner;
		}

		/// <summary>
		/// DialogResult is set only when the delete succeeds; setting it closes the dialog, so a
		/// refused or failed delete leaves it open.
		/// </summary>
		void Delete()
		{
			// Delete the item
			if (WindowTrash.Delete(Session, objectInTrash, WindowTrash.DeleteModes.EmptyTash, true, (string)FindResource("NameObject"), this))
				DialogResult = true;
		}

		/// <summary>
		/// DialogResult is set only when the restore succeeds, so the dialog stays open if the
		/// restore is declined or fails.
		/// </summary>
		void UnTrash()
		{
			// Restore the item
			if (WindowTrash.UnTrash(Session, objectInTrash, (string)FindResource("NameObject"), this))
				DialogResult = true;
		}
			

		#region Events
		void CommandBindingHelp_Executed(object sender, ExecutedRoutedEventArgs e)
		{
			// Help
			NGUI.ShowHelpForWindow(this, false);
		}

		/// <summary>
		/// The controls are filled on Loaded rather than in the constructor, after the named
		/// controls exist.
		/// </summary>
		private void Window_Loaded(object sender, RoutedEventArgs e)
		{
			// Write values
			WriteToControls();
		}

		private void buttonDelete_Click(object sender, RoutedEventArgs e)
		{
			Delete();
		}

		private void buttonUntrash_Click(object sender, RoutedEventArgs e)
		{
			UnTrash();
		}
		#endregion
	}
}
