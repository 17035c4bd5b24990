/*
 * A modal dialog lets the user browse an upload destination's folders and returns the chosen path
 * as the base URL. When the window loads, a worker thread connects and records the starting
 * directory. It then tries the base URL and lists the folders. Opening a folder follows the same
 * path on another worker thread. Worker threads never touch the UI directly: HandleFolderChange,
 * HandleError and HandleLoginError marshal back through Dispatcher.Invoke. The Busy flag disables
 * the controls and blocks closing from the start of each background step until one of those
 * handlers clears it.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Collections.ObjectModel;
using System.Threading;

using ZalvaRo.UI;

namespace NGUpload
{

    /// <summary>
    /// Interaction logic for WindowSelectBaseURL.xaml
    /// </summary>
    public partial class WindowSelectBaseURL : Window
    {

        /// <summary>
        /// Each window gets its own Folders collection, because the registered default is null and
        /// HandleFolderChange clears and refills it.
        /// </summary>
        public WindowSelectBaseURL(IUploadDestination uploadController)
        {
            Folders     = new ObservableCollection<string>();
            this.uploadController = uploadController;
            InitializeComponent();
        }
        private IUploadDestination uploadController;

        public static readonly DependencyProperty FoldersProperty = DependencyProperty.Register("Folders", typeof(ObservableCollection<string>), typeof(WindowSelectBaseURL), new UIPropertyMetadata(null));
        public ObservableCollection<string> Folders
        {
            get { return (ObservableCollection<string>)GetValue(FoldersProperty); }
            set { SetValue(FoldersProperty, value); }
        }

        /// <summary>
        /// Holds the path shown to the user and returned by Show; it stays empty until the first
        /// folder listing arrives.
        /// </summary>
        public static readonly DependencyProperty BaseURLProperty = DependencyProperty.Register("BaseURL", typeof(string), typeof(WindowSelectBaseURL), new UIPropertyMetadata(""));
        public string BaseURL
        {
            get { return (string)GetValue(BaseURLProperty); }
            set { SetValue(BaseURLProperty, value); }
        }

        /// <summary>
        /// The getter reads buttonOK's state rather than a separate field, so Busy is true exactly
        /// while OK is disabled.
        /// </summary>
        public bool Busy
        {
            set
            {
                Cursor                          = value ? Cursors.Wait : null;
                buttonOK.IsEnabled              = !value;
                buttonCancel.IsEnabled          = !value;
                buttonCreateFolder.IsEnabled    = !value;
                listBoxFolders.IsHitTestVisible = !value;
                waitSpinner.Visibility          = value ? Visibility.Visible : Visibility.Collapsed;
            }
            get { return !buttonOK.IsEnabled; }
        }

        /// <summary>
        /// ShowDialog returns a nullable bool, and GetValueOrDefault treats null as cancel, so
        /// closing or cancelling yields null instead of BaseURL.
        /// </summary>
        public static string? Show(IUploadDestination uploadController)
        {
            WindowSelectBaseURL window = new WindowSelectBaseURL(uploadController);
            window.WindowStartupLocation = WindowStartupLocation.CenterScreen;
            if (!window.ShowDialog().GetValueOrDefault())
                return null;

            return window.BaseURL;
        }

        public static string? Show(IUploadDestination uploadController, Window owner)
        {
            WindowSelectBaseURL window = new WindowSelectBaseURL(uploadController);
            window.Owner = owner;
            window.WindowStartupLocation = WindowStartupLocation.CenterOwner;
            if (!window.ShowDialog().GetValueOrDefault())
                return null;

            return window.BaseURL;
        }

        /// <summary>
        /// Finds the control's window with NGUI.GetParentWindow and delegates to the Window
        /// overload.
        /// </summary>
        public static string? Show(IUploadDestination uploadController, Control owner)
        {
            return Show(uploadController, NGUI.GetParentWindow(owner));
        }

        /// <summary>
        /// Runs on a worker thread started by Login.
        /// </summary>
        private void LoginAsync()
        {
            try
            {
                // Passing false keeps the connection at its login directory. Connection failures
                // get their own message from HandleLoginError.
                uploadController.Open(false);
            }
            catch (Exception ex)
            {
                HandleLoginError(ex);
                return;
            }

            try
            {
                // This directory, captured before moving to the base URL, becomes the root from
                // which HandleFolderChange builds BaseURL.
                this.baseDirectory = uploadController.GetCurrentDirectory();
                try
                {
                    // A failure here is swallowed, so the listing starts from the login directory
                    // instead.
                    uploadController.GotoBaseURL();
                }
                catch (Exception)
                {
                    //perhaps base URL doesn't exist…
                }
                string currentDirectory = uploadController.GetCurrentDirectory();
                List<string> folders    = uploadController.GetFolders();
                folders.Sort();
                HandleFolderChange(currentDirectory, folders);
            }
            catch (Exception ex)
            {
                HandleError(ex);
            }
        }


        /// <summary>
        /// Busy must be cleared before DialogResult is set, because setting DialogResult closes the
        /// window, and Window_Closing would cancel that close while Busy is still true.
        /// </summary>
        private void HandleError(Exception ex)
        {
            this.Dispatcher.Invoke(() =>
            {
                Busy = false;
                NGUI.HandleException(ex);
                DialogResult = false;
            });
        }


        private void HandleLoginError(Exception ex)
        {
            this.Dispatcher.Invoke(() =>
            {
                Busy = false;
                // Stays empty when there is no inner exception; otherwise it becomes the inner
                // message in quotes with a leading space. It fills the second placeholder of the
                // errorLogin resource, after the hostname.
                string? innerMessage = "";
                if (ex.InnerException != null && ex.InnerException.Message != null)
                {
                    innerMessage = " („" + ex.InnerException.Message + "“)";
                }
                MessageBox.Show(String.Format((string)FindResource("errorLogin"), uploadController.Hostname, innerMessage), Title, MessageBoxButton.OK, MessageBoxImage.Warning);
                DialogResult = false;
            });
        }


        private void Login()
        {
            // Busy is set on the UI thread before the worker starts, so the user cannot act during
            // the connection.
            Busy = true;
            Thread thread = new Thread(LoginAsync);
            thread.Start();
        }


        private void GotoFolder(string selectedFolder)
        {
            Busy = true;
            Thread thread = new Thread(GotoFolderAsync);
            // The folder name travels as the thread's start object, and GotoFolderAsync casts it
            // back to a string.
            thread.Start(selectedFolder);
        }

        private void GotoFolderAsync(object? parameter)
        {
            try
            {
                // The ".." entry reaches this point like any other name and is passed unchanged to
                // the destination.
                string? folder = parameter as string;
                uploadController.GotoFolder(folder!);
                string currentDirectory = uploadController.GetCurrentDirectory();
                List<string> subFolders = uploadController.GetFolders();
                subFolders.Sort();
                HandleFolderChange(currentDirectory, subFolders);
            }
            catch (Exception ex)
            {
                HandleError(ex);
            }
        }

        /// <summary>
        /// Empty until LoginAsync records the login directory.
        /// </summary>
        private string baseDirectory = "";
        private void HandleFolderChange(string currentDirectory, List<string> folders)
        {
            this.Dispatcher.Invoke(() =>
            {
                // Each refresh rebuilds the list with ".." first, followed by the already sorted
                // folder names. Busy is cleared last, once the list is complete.
                this.BaseURL = new DirectoryHelper(baseDirectory, currentDirectory).Path;
                this.Folders.Clear();
                Folders.Add("..");
                foreach (var folder in folders)
                {
                    Folders.Add(folder);
                }
                Busy = false;
            });
        }

        private void buttonCancel_Click(object sender, RoutedEventArgs e)
        {
        }

        private void Window_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // Refuses to close while a worker thread is still running.
            if (this.Busy)
            {
                e.Cancel = true;
            }
        }

        /// <summary>
        /// With a folder selected, OK opens that folder and keeps the dialog open. Only with
        /// nothing selected does it confirm the current BaseURL.
        /// </summary>
        private void buttonOK_Click(object sender, RoutedEventArgs e)
        {
            string? folderName = listBoxFolders.SelectedItem as string;
            if (folderName != null)
            {
                GotoFolder(folderName);
                return;
            }
            DialogResult = true;
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            Login();
        }

        private void listBoxFiles_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            string? folderName = listBoxFolders.SelectedItem as string;
            {
                if (folderName != null)
                {
                    GotoFolder(folderName);
                }
            }
        }

        /// <summary>
        /// The button's label, taken from the ok or open resource, shows which action the OK
        /// handler will take.
        /// </summary>
        private void listBoxFolders_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (listBoxFolders.SelectedItem == null)
            {
                buttonOK.Content = (string)FindResource("ok");
                return;
            }
            buttonOK.Content = (string)FindResource("open");
        }

        private void buttonCreateFolder_Click(object sender, RoutedEventArgs e)
        {
            // Any result other than an empty string is selected and scrolled into view. Focus then
            // moves to OK, whose label now reads open.
            string? createdFolder = WindowCreateFolder.Show(uploadController, Folders, this);
            if (createdFolder != "")
            {
                listBoxFolders.SelectedItem = createdFolder;
                listBoxFolders.ScrollIntoView(createdFolder);
                buttonOK.Focus();
            }
        }
    }
}
