using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using ZalvaRo.UI.Project;

namespace ZalvaRo.UI
{
	/// <summary>
	/// Interaction logic for WindowWipeHistory.xaml
	/// </summary>
	public partial class WindowWipeHistory : Window
	{
		public WindowWipeHistory()
		{
			// This call is required by the designer.
			InitializeComponent();
		}



		#region Show
		/// <summary>
		/// Show the dialog centered on the screen
		/// </summary>
		/// <returns>True if the user accepted, false if not</returns>
		public static bool ShowWipe()
		{
			// Instantiate the dialog
			WindowWipeHistory dialog = new WindowWipeHistory();
			dialog.WindowStartupLocation = WindowStartupLocation.CenterScreen;

			// Run the dialog
			bool? result = dialog.ShowDialog();
			// A null result, from closing the window without a DialogResult, counts as not
			// accepted.
			return result == true;
		}

		/// <summary>
		/// Shows the dialog centered on the owner window
		/// </summary>
		/// <param name="owner">The owner window to center this window on</param>
		/// <returns>True if the user accepted, false if not</returns>
		public static bool ShowWipe(Window owner)
		{
			// Instantiate the dialog
			WindowWipeHistory dialog = new WindowWipeHistory();
			dialog.Owner = owner;
			dialog.WindowStartupLocation = WindowStartupLocation.CenterOwner;

			// Run the dialog
			bool? result = dialog.ShowDialog();
			return result == true;
		}

		/// <summary>
		/// Show the dialog centered on the owner control
		/// </summary>
		/// <param name="owner">The owner control to center this window on</param>
		/// <returns>True if the user accepted, false if not</returns>
		public static bool ShowWipe(Control owner)
		{
			return ShowWipe(NGUI.GetParentWindow(owner));
		}
		#endregion


		/// <summary>
		/// The dialog is accepted, the selected entries are wiped
		/// </summary>
		void Accept()
		{
			// Validate
			if (Validate())
			{
				// Wipe entries
				if (checkBoxWipeHistory.IsChecked == true)
					NGProjectController.Instance.ClearRecentProjects();
				if (checkBoxWipeCredentials.IsChecked == true)
					NGProjectController.Instance.ClearSavedCredentials();

				// Save the list
				NGProjectController.Instance.SaveRecentProjects();

				// Done
				DialogResult = checkBoxWipeHistory.IsChecked == true;
			}
		}

		/// <summary>
		/// Validate the data
		/// </summary>
		/// <returns>True if the data can be used, false if not</returns>
		bool Validate()
		{
			// Validate
			if (checkBoxWipeCredentials.IsChecked == false && checkBoxWipeHistory.IsChecked == false)
			{
				// The dialog stays open after this warning because DialogResult is not set.
				MessageBox.Show((string)FindResource("nothingSelected"), Title, MessageBoxButton.OK, MessageBoxImage.Exclamation);
				return false;
			}

			return true;
		}


		#region Events
		void CommandBindingHelp_Executed(object sender, ExecutedRoutedEventArgs e)
		{
			// Help
			NGUI.ShowHelpForWindow(this, false);
		}

		private void buttonOK_Click(object sender, RoutedEventArgs e)
		{
			// Accept
			Accept();
		}
		/// <summary>
		/// IsCancel on this button already closes the dialog with a false result, so the handler
		/// has nothing to do.
		/// </summary>
		private void buttonCancel_Click(object sender, RoutedEventArgs e)
		{
			// Do nothing, the window will close itself
		}
		#endregion
	}
}
