/*
 * Starts the license manager either as a one-shot importer or as an interactive window. With
 * exactly one command-line argument, it imports that file through a permissions controller built
 * from the storage folder and salt below, reports the outcome in a message box and shuts down.
 * Otherwise it opens the main window and hands it the same salt and folder, so both paths work on
 * the same license storage.
 */
using System;
using System.Windows;

namespace LicenseManager
{
    /// <summary>
    /// Interaktionslogik für "App.xaml"
    /// </summary>
    public partial class App : Application
    {
        private SingleInstance singleInstance;
        private const string saltClient = @"CLIENT_SALT_PLACEHOLDER";
        private const string storageFolder = @"RALTAVIK\Pro 8";

        private void Application_Startup(object sender, StartupEventArgs e)
        {
            singleInstance = new SingleInstance("ZalvaRo.LicenseManager");

            // Exactly one argument is taken as a license file path: with one path the app imports
            // that file and exits, while no arguments or two arguments show the window instead.
            if (e.Args.Length == 1)
            {
                LanguageResources languageResources = new LanguageResources();

                ZalvaRo.AppPermissions.NGAppPermissionsController permissionController = new ZalvaRo.AppPermissions.NGAppPermissionsController(storageFolder, saltClient, "");
                try
                {
                    permissionController.ImportFile(e.Args[0]);
                    MessageBox.Show(String.Format(languageResources["licenseImportedOne"].ToString(), System.IO.Path.GetFileName(e.Args[0])), languageResources["title"].ToString(), MessageBoxButton.OK, MessageBoxImage.Information);
                }
                catch (Exception)
                {
                    MessageBox.Show(String.Format(languageResources["exceptionOpenLicense"].ToString(), System.IO.Path.GetFileName(e.Args[0])), languageResources["title"].ToString(), MessageBoxButton.OK, MessageBoxImage.Information);
                }
                finally
                {
                    // Runs after either dialog, so this mode exits without ever showing a window.
                    Shutdown();
                }
            }
            else
            {
                // Create main application window

                WindowMain mainWindow = new WindowMain(saltClient, storageFolder);
                mainWindow.Show();
                this.MainWindow = mainWindow;
            }
        }
    }
}
