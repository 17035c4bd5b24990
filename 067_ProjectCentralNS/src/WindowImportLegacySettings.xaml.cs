using Microsoft.Win32;
using ZalvaRo.UI;
using ZalvaRo.UI.Project;
using System;
using System.Collections.Generic;
using System.Data.OleDb;
using System.IO;
using System.Windows;
using System.Windows.Controls;

namespace ProjectCentralNS
{
    /// <summary>
    /// Interaction logic for WindowImportLegacySettings.xaml
    /// 
    /// Shows a window to import the settings of a legacy project.
    /// </summary>
    public partial class WindowImportLegacySettings : Window
    {
        // Project set by the window.
        private NGProject project;

        /// <summary>
        /// Init.
        /// </summary>
        public WindowImportLegacySettings() {
            // Controls are filled in the constructor, so the recently used list is there before
            // the window is first shown.
            InitializeComponent();
            WriteToControls();
        }

        /// <summary>
        /// Append the MRU files from the given path.
        /// </summary>
        /// <param name="mruFiles"></param>
        /// <param name="path"></param>
        private void AppendMru(List<String> mruFiles, String path) {
            // Only the slots MRUFile1 through MRUFile10 are read. Missing or empty slots are
            // skipped without closing the gap, so a hole at slot 3 still lets slot 4 through.
            for (int i = 1; i <= 10; ++i) {
                // Registry.GetValue returns null when the key or the value is missing, and "as
                // String" also gives null for values that are not strings. Either way the slot is
                // skipped.
                String value = Registry.GetValue(path, $"MRUFile{i}", null) as String;
                if (!String.IsNullOrEmpty(value)) {
                    mruFiles.Add(value);
                }
            }
        }

        /// <summary>
        /// Update controls from settings.
        /// </summary>
        private void WriteToControls() {
            List<String> mruFiles = new List<string>();

            // Keys are read in this order, so their entries are listed in this order too. A path
            // that appears under more than one key is listed more than once.
            AppendMru(mruFiles, "HKEY_CURRENT_USER\\Software\\SIQUANDO\\Web 9");
            AppendMru(mruFiles, "HKEY_CURRENT_USER\\Software\\SIQUANDO\\Web 8");
            AppendMru(mruFiles, "HKEY_CURRENT_USER\\Software\\DATA BELNETOR\\web to date 8.0");

            // Update controls
            listBoxMruSource.ItemsSource = mruFiles;
            // The hint shares a grid row with the list box and is only visible while the list is
            // empty.
            textBlockNoProjectsMRU.Visibility = mruFiles.Count > 0 ? Visibility.Collapsed : Visibility.Visible;
        }

        private void listBoxMruSource_SelectionChanged(object sender, SelectionChangedEventArgs e) {
            // Picking a recent entry overwrites whatever folder was typed or browsed. A cleared
            // selection hands null to the selector.
            folderSelectorSource.SelectedPath = listBoxMruSource.SelectedItem as String;
        }

        /// <summary>
        /// Show the Window centered relative to the screen.
        /// </summary>
        /// <returns>Returns NULL if the window was cancelled.</returns>
        static public NGProject ShowImport() {
            WindowImportLegacySettings window = new WindowImportLegacySettings { WindowStartupLocation = WindowStartupLocation.CenterScreen };
            // ShowDialog returns null or false on Cancel or close. Only DialogResult = true from
            // OK gets past here.
            if (window.ShowDialog() != true) {
                return null;
            }

            return window.project;
        }

        /// <summary>
        /// Show the Window centered relative to the given Window.
        /// </summary>
        /// <param name="owner"></param>
        /// <returns>Returns NULL if the window was cancelled.</returns>
        static public NGProject ShowImport(Window owner) {
            WindowImportLegacySettings window = new WindowImportLegacySettings { Owner = owner, WindowStartupLocation = WindowStartupLocation.CenterOwner };
            if (window.ShowDialog() != true) {
                return null;
            }

            return window.project;
        }

        /// <summary>
        /// Show the Window centered relative to the given Control.
        /// </summary>
        /// <param name="owner"></param>
        /// <returns>Returns NULL if the window was cancelled.</returns>
        static public NGProject ShowImport(Control owner) {
            return ShowImport(NGUI.GetParentWindow(owner));
        }

        private void buttonOK_Click(object sender, RoutedEventArgs e) {
            // The dialog stays open when the import fails, so the user can pick another folder.
            if (ImportSettings()) {
                DialogResult = true;
            }
        }

        /// <summary>
        /// Return NULL instead of DBNull.
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        static private string DeNull(object data) {
            // DBNull and any non-string column value both come back as null.
            return data as string;
        }

        /// <summary>
        /// Import the selected project settings.
        /// </summary>
        /// <returns></returns>
        private bool ImportSettings() {
            // A project folder counts as valid only if it holds main.mdb at its top level.
            String databasePath = Path.Combine(folderSelectorSource.SelectedPath, "main.mdb");
            if (!File.Exists(databasePath)) {
                MessageBox.Show((String)Resources["ressourceNoProjectFound"], Title, MessageBoxButton.OK, MessageBoxImage.Error);
                return false;
            }

            // A 64-bit process cannot load the Jet 4.0 provider, so ACE 12.0 is chosen there.
            String connectionString = $"Provider={(Environment.Is64BitProcess ? "Microsoft.ACE.OLEDB.12.0" : "Microsoft.Jet.OLEDB.4.0")};Data Source={databasePath}";

            // A fresh project is created on every attempt, so values from an earlier failed
            // attempt do not carry over. Settings whose names never appear in the table keep
            // NGProject's defaults.
            project = new NGProject();

            try {
                using (OleDbConnection connection = new OleDbConnection(connectionString)) {
                    connection.Open();

                    const string ColumnName = "name";
                    const string ColumnValue = "value";

                    // The system table is read as name/value pairs. Unknown names are ignored, and
                    // when a name repeats, the later row wins.
                    OleDbCommand command = new OleDbCommand("select * from system", connection);
                    using (OleDbDataReader reader = command.ExecuteReader()) {

                        while (reader.Read()) {
                            String name = DeNull(reader[ColumnName]);
                            String value = DeNull(reader[ColumnValue]);

                            if (name == "ftphost") {
                                project.FTPHostName = value;
                            }
                            if (name == "ftplogonname") {
                                project.FTPLogin = value;
                            }
                            if (name == "ftppassword") {
                                project.FTPPassword = value;
                            }
                            if (name == "ftpremotebasedir") {
                                project.FTPBaseUrl = value;
                            }
                            if (name == "httpurl") {
                                project.Url = value;
                            }
                            if (name == "ftpnopasv") {
                                // The stored flag means "no passive", so "0" turns passive mode
                                // on. Any other value, including null, turns it off.
                                project.FTPPassive = (value == "0");
                            }
                            if (name == "mysqlserver") {
                                project.DatabaseHost = value;
                            }
                            if (name == "mysqldatabase") {
                                project.DatabaseSchema = value;
                            }
                            if (name == "mysqlpassword") {
                                project.DatabasePassword = value;
                            }
                            if (name == "mysqluser") {
                                project.DatabaseUser = value;
                            }
                        }
                    }
                }
            } catch (Exception exception) {
                // Errors from opening or reading the database are reported here, and OK then
                // leaves the dialog open.
                NGUI.HandleException(exception);
                return false;
            }

            return true;
        }
    }
}
