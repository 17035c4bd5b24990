/*
 * Shows the stored license files in a list and lets the user add files by file dialog, drag and
 * drop or paste, and delete the selected ones. All three add paths lead to ImportLicenseFiles,
 * which hands each .nglic file to the permissions controller and reports the result. After any
 * change the controller reloads from storage, and UpdatePermissionFiles then copies its list into
 * the bound PermissionFiles collection. The list box reflects storage only after that pair of
 * calls. On closing, the window warns when no customer name or no "core" permission value is
 * present.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using System.Windows.Input;

namespace LicenseManager
{
    /// <summary>
    /// Interaktionslogik für WindowMain.xaml
    /// </summary>
    public partial class WindowMain : Window
    {
        ZalvaRo.AppPermissions.NGAppPermissionsController permissionController;
        LanguageResources languageResources;
        /// <summary>
        /// Static, so the last folder chosen in the open dialog carries over to later windows for
        /// the rest of the process; it starts at the desktop.
        /// </summary>
        static string initialDirectory = Environment.GetFolderPath(Environment.SpecialFolder.Desktop);

        /// <summary>
        /// Bound to the list box through DataContext; it is refilled in place rather than replaced,
        /// so the binding keeps the same instance.
        /// </summary>
        public System.Collections.ObjectModel.ObservableCollection<ZalvaRo.AppPermissions.NGAppPermissionFile> PermissionFiles { get; set; }

        public WindowMain(String saltClient, String storageFolder)
        {
            // Created before InitializeComponent and before DataContext is set, so the bindings
            // find a non-null collection.
            PermissionFiles = new System.Collections.ObjectModel.ObservableCollection<ZalvaRo.AppPermissions.NGAppPermissionFile>();

            InitializeComponent();

            this.DataContext = this;

            permissionController = new ZalvaRo.AppPermissions.NGAppPermissionsController(storageFolder, saltClient, "");
            // Loading must come before UpdatePermissionFiles, which only copies what the
            // controller already holds.
            permissionController.LoadFromStorage();
            UpdatePermissionFiles();

            // Every message box in this window reads its text from here; it is set last, after the
            // first fill of the list, which shows no dialog.
            languageResources = new LanguageResources();
        }


        private void UpdatePermissionFiles()
        {
            PermissionFiles.Clear();
            foreach (ZalvaRo.AppPermissions.NGAppPermissionFile permissionFile in permissionController.PermissionFiles)
            {
                PermissionFiles.Add(permissionFile);
            }

        }

        private void listBoxPermissionfiles_DragOver(object sender, DragEventArgs e)
        {
            HandleDragOver(e);
        }

        private static void HandleDragOver(DragEventArgs e)
        {
            // Marking the event handled stops it from routing on to further handlers; the effect
            // stays None unless every dragged file qualifies.
            e.Handled = true;

            e.Effects = DragDropEffects.None;
            if (e.Data.GetDataPresent(DataFormats.FileDrop))
            {
                String[] draggedFiles = (String[])e.Data.GetData(DataFormats.FileDrop);

                bool canDrop = true;

                // The .nglic extension is compared without regard to case, and one other file in
                // the drag refuses the whole drop: dragging a.nglic together with b.txt shows no
                // drop effect.
                foreach (String file in draggedFiles)
                {
                    if (String.Compare(System.IO.Path.GetExtension(file), ".nglic", true) != 0)
                    {
                        canDrop = false;
                    }
                }

                if (canDrop)
                {
                    e.Effects = DragDropEffects.Copy;
                }
            }
        }

        private void listBoxPermissionfiles_Drop(object sender, DragEventArgs e)
        {
            HandleDrop(e);
        }

        private void HandleDrop(DragEventArgs e)
        {
            if (e.Data.GetDataPresent(DataFormats.FileDrop))
            {
                String[] draggedFiles = (String[])e.Data.GetData(DataFormats.FileDrop);
                // Passes every dropped path on; ImportLicenseFiles itself skips paths without the
                // .nglic extension.
                ImportLicenseFiles(draggedFiles);
            }
        }

        /// <summary>
        /// Imports each .nglic path in turn and skips other paths without a message. A failing file
        /// shows a warning naming it but does not stop the rest. Returns the number of successful
        /// imports: three files with one failing give 2 and a single "licenseImportedMore" message.
        /// </summary>
        private int ImportLicenseFiles(IEnumerable<String> files)
        {
            int noOfFilesImported = 0;
            String lastImportedFile = "";
            foreach (String file in files)
            {
                if (String.Compare(System.IO.Path.GetExtension(file), ".nglic", true) == 0)
                {
                    try
                    {
                        permissionController.ImportFile(file);
                        noOfFilesImported += 1;
                        lastImportedFile = System.IO.Path.GetFileName(file);
                    }
                    catch (ZalvaRo.AppPermissions.IncompatibleProductExcpetion)
                    {
                        // Reached for the controller's incompatible-product exception, which must
                        // stay ahead of the general catch to get this message.
                        MessageBox.Show(String.Format(languageResources["exceptionOpenLicenseIncompatibleProduct"].ToString(), System.IO.Path.GetFileName(file)), this.Title, MessageBoxButton.OK, MessageBoxImage.Warning);
                    }
                    catch (Exception)
                    {
                        MessageBox.Show(String.Format(languageResources["exceptionOpenLicense"].ToString(), System.IO.Path.GetFileName(file)), this.Title, MessageBoxButton.OK, MessageBoxImage.Warning);
                    }
                }
            }

            // Nothing is reloaded or announced when no file succeeded, which includes an empty
            // list and a list where every file was skipped.
            if (noOfFilesImported > 0)
            {
                permissionController.LoadFromStorage();
                UpdatePermissionFiles();

                // A single import names the file; two or more report only the count.
                if (noOfFilesImported == 1)
                {
                    MessageBox.Show(String.Format(languageResources["licenseImportedOne"].ToString(), lastImportedFile), this.Title, MessageBoxButton.OK, MessageBoxImage.Information);
                }
                else
                {
                    MessageBox.Show(String.Format(languageResources["licenseImportedMore"].ToString(), noOfFilesImported), this.Title, MessageBoxButton.OK, MessageBoxImage.Information);
                }
            }

            return noOfFilesImported;
        }


        private void CommandBindingDeleteLicense_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            e.Handled = true;
            // Keeps the delete command disabled while nothing is selected.
            e.CanExecute = listBoxPermissionfiles.SelectedItems.Count > 0;
        }

        private void CommandBindingDeleteLicense_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            int noOfSelectedTemplates = listBoxPermissionfiles.SelectedItems.Count;

            // Zero selected returns without a prompt. One or more selected ask for confirmation
            // with singular or plural text, and Cancel returns before anything is deleted.
            switch (noOfSelectedTemplates)
            {
                case 0:
                    return;
                case 1:
                    if (MessageBox.Show(languageResources["confirmDeleteOne"].ToString(), this.Title, MessageBoxButton.OKCancel, MessageBoxImage.Question) == MessageBoxResult.Cancel)
                    {
                        return;
                    }
                    break;
                default:
                    if (MessageBox.Show(languageResources["confirmDeleteMore"].ToString(), this.Title, MessageBoxButton.OKCancel, MessageBoxImage.Question) == MessageBoxResult.Cancel)
                    {
                        return;
                    }
                    break;
            }

            // Deletes each file by its Signature; the bound collection is refreshed only after the
            // loop.
            foreach (ZalvaRo.AppPermissions.NGAppPermissionFile permissionFile in listBoxPermissionfiles.SelectedItems)
            {
                permissionController.DeleteLicense(permissionFile.Signature);
            }

            // Reload, then copy, as after imports, so the deleted entries leave the list.
            permissionController.LoadFromStorage();
            UpdatePermissionFiles();
        }

        private void CommandBindingAddLicense_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            AddLicense();
        }
        
        private void AddLicense()
        {
            Microsoft.Win32.OpenFileDialog dlg = new Microsoft.Win32.OpenFileDialog();
            dlg.Title = languageResources["openDialogTitle"].ToString();
            dlg.Multiselect = true;
            dlg.InitialDirectory = initialDirectory;
            dlg.Filter = languageResources["openDialogFilter"].ToString();

            if (dlg.ShowDialog() == true)
            {
                if (dlg.FileNames.Length > 0)
                {
                    // Remembers the folder of the first chosen file for the next dialog.
                    initialDirectory = System.IO.Path.GetDirectoryName(dlg.FileNames[0]);
                }
                ImportLicenseFiles(dlg.FileNames);
            }
        }

        private void CommandBindingPaste_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            if (Clipboard.ContainsFileDropList())
            {
                List<String> selectedFiles = new List<String>();
                // Copies the clipboard's file list into a List for ImportLicenseFiles, which skips
                // entries that are not .nglic files.
                foreach (String file in Clipboard.GetFileDropList())
                {
                    selectedFiles.Add(file);
                }
                ImportLicenseFiles(selectedFiles);
            }
        }

        private void buttonClose_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        private void Hyperlink_Click(object sender, RoutedEventArgs e)
        {
            // Uses the same add path as the AddLicense command.
            AddLicense();
        }

        private void Window_Closing(object sender, CancelEventArgs e)
        {
            // Warns when the controller has no customer name or the "core" permission's current
            // value is 0. Choosing Cancel keeps the window open, and OK lets it close.
            if ((permissionController.CustomerName == "") || (permissionController["core"].CurrentValue == 0))
            {
                if (MessageBox.Show(languageResources["nolicense"].ToString(), this.Title, MessageBoxButton.OKCancel, MessageBoxImage.Warning) == MessageBoxResult.Cancel)
                {
                    e.Cancel = true;
                }
            }

        }
    }
}
