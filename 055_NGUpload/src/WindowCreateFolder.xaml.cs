/*
 * Modal dialog that asks for a new folder name, checks it against the existing names and a Unix
 * filename test, and then creates the folder on the destination on a background thread. While Busy
 * is true, the window is disabled and cannot be closed. The worker returns to the UI thread
 * through Dispatcher.Invoke to clear Busy, report an error or add the name to the shared
 * collection, and set DialogResult, which closes the dialog. Show returns the name, or "" when the
 * dialog is not accepted.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Security.Cryptography;
using System.Collections.ObjectModel;

using ZalvaRo.UI;

using SoltaTia;

namespace NGUpload
{
	/// <summary>
	/// Interaction logic for WindowCreateFolder.xaml
	/// </summary>
	public partial class WindowCreateFolder : Window
	{
		private IUploadDestination uploadController;
		private string folderName;
		private bool busy;
		private ObservableCollection<string> folders;

		public WindowCreateFolder(IUploadDestination uploadController, ObservableCollection<string> folders)
		{
			this.uploadController = uploadController;
			this.folders = folders;
			InitializeComponent();
		}

		/// <summary>
		/// Returns "" when the user cancels or creation fails.
		/// </summary>
		static public string Show(IUploadDestination uploadController, ObservableCollection<string> folders)
		{
			WindowCreateFolder w = new WindowCreateFolder(uploadController, folders);

			// window settings
			w.WindowStartupLocation = System.Windows.WindowStartupLocation.CenterScreen;

			if (w.ShowDialog() != true)
				return "";

			return w.folderName;
		}

		static public string Show(IUploadDestination uploadController, ObservableCollection<string> folders, Window owner)
		{
			WindowCreateFolder w = new WindowCreateFolder(uploadController, folders);

			// window settings
			w.Owner = owner;
			w.WindowStartupLocation = System.Windows.WindowStartupLocation.CenterOwner;

			if (w.ShowDialog() != true)
				return "";

			return w.folderName;
		}

		static public string Show(IUploadDestination uploadController, ObservableCollection<string> folders, Control owner)
		{
			// Uses the control's parent window as owner.
			return Show(uploadController, folders, owner.GetParentWindow());
		}

		private void Accept()
		{
			if (Validate())
			{
				ReadFromControls();

				CreateFolder(folderName);
			}
		}

		/// <summary>
		/// Disables the window and shows the wait cursor; Window_Closing also checks this flag.
		/// </summary>
		public bool Busy
		{
			get
			{
				return busy;
			}
			set
			{
				busy = value;

				this.IsEnabled = !busy;

				this.Cursor = busy ? Cursors.Wait : null;
			}
		}

		private void CreateFolder(string selectedFolder)
		{
			Busy = true;

			// Runs the remote call off the UI thread; the name is passed as the thread's object
			// parameter.
			Thread t = new Thread(CreateFolderAsync);
			t.Start(selectedFolder);
		}

		private void CreateFolderAsync(object parameter)
		{
			try
			{
				string folder = parameter as string;

				uploadController.CreateFolder(folder);

				HandleSuccess();
			}
			catch (Exception ex)
			{
				HandleError(ex);
			}
		}

		/// <summary>
		/// Invoke blocks the worker until the UI thread has shown the error; setting DialogResult
		/// to false closes the dialog, so Show returns "".
		/// </summary>
		private void HandleError(Exception ex)
		{
			// wait for UI thread to process
			this.Dispatcher.Invoke(() =>
				{
					Busy = false;

					NGUI.HandleException(ex);

					DialogResult = false;
				});
		}

		private void HandleSuccess()
		{
			// wait for UI thread to process
			this.Dispatcher.Invoke(() =>
				{
					// Busy is cleared before DialogResult is set, so Window_Closing does not block
					// the close this triggers.
					Busy = false;

					// The shared collection is updated on the UI thread, which lets the caller see
					// the new folder.
					folders.Add(folderName);

					DialogResult = true;
				});
		}

		private void WriteToControls()
		{
			textBoxFolder.Focus();
		}

		private void ReadFromControls()
		{
			folderName = textBoxFolder.Text;
		}

		private bool Validate()
		{
			// Contains uses ordinary string equality, so the duplicate check is case-sensitive.
			if (folders.Contains(textBoxFolder.Text))
			{
				MessageBox.Show(string.Format(
						(string)FindResource("duplicateFolder"),
						textBoxFolder.Text),
						this.Title,
						MessageBoxButton.OK, MessageBoxImage.Warning);

				textBoxFolder.Focus();

				return false;
			}

			if (!NGUI.IsValidUnixFilenname(textBoxFolder.Text))
			{
				MessageBox.Show((string)FindResource("invalidFolder"),
						this.Title,
						MessageBoxButton.OK, MessageBoxImage.Warning);

				textBoxFolder.Focus();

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
			WriteToControls();
		}

		private void Window_Closing(object sender, CancelEventArgs e)
		{
			// Blocks closing while the background creation is still running.
			if (Busy)
			{
				e.Cancel = true;
			}
		}
	}
}
