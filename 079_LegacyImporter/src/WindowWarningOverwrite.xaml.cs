using System.Media;
using System.Windows;

namespace LegacyImporter
{
	public partial class WindowWarningOverwrite : Window
	{
		public string Url { get; set; }

		public WindowWarningOverwrite(string url)
		{
			InitializeComponent();

			Url = url;

			DataContext = this;

			// The warning sound plays as soon as the window is constructed, before it is shown.
			SystemSounds.Exclamation.Play();
		}

		/// <summary>
		/// Static function to show the Window as modal dialog.
		/// <param name="owner">Owner window for this window.</param>
		/// </summary>
		/// <returns>true if the user clicked OK, false if the user clicked Cancel.</returns>
		public static bool ShowWarning(string url,Window owner)
		{
			WindowWarningOverwrite dlg = new WindowWarningOverwrite(url) { Owner = owner };
			// Closing without either button gives a null result, treated as Cancel.
			return dlg.ShowDialog() == true;
		}

		#region ControlEvents

		private void buttonCancel_Click(object sender, RoutedEventArgs e)
		{
			DialogResult = false;
		}

		private void buttonOK_Click(object sender, RoutedEventArgs e)
		{
			DialogResult = true;
		}

		#endregion
	}
}
