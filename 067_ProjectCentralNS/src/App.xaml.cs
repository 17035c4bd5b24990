/*
 * Starts the application by creating the shared permissions controller and loading its stored
 * state. It then runs a named single-instance check, which either opens the main window or warns
 * and shuts down. IsShop and HelpFile are static lookups used after startup. IsShop depends on the
 * controller that Application_Startup assigns.
 */
using System;
using System.IO;
using System.Reflection;
using System.Windows;
using ZalvaRo.AppPermissions;

namespace ProjectCentralNS {
    /// <summary>
    /// Interaction logic for App.xaml
    /// </summary>
    public partial class App : Application {

        private const string saltClient = "CLIENT_SALT_PLACEHOLDER";
        private const string saltServer = "SERVER_SALT_PLACEHOLDER";
        private const string storageFolder = @"RALTAVIK\Pro 8";

        private const string PermissionShop = "shop";


        internal static NGAppPermissionsController AppPermissionsController;

        private SingleInstance singleInstance;

        /// <summary>
        /// True only when the permission set has the shop key and its current value is positive. A
        /// missing key yields false instead of a lookup exception.
        /// </summary>
        public static bool IsShop {
            get {
                return AppPermissionsController.Permissions.ContainsKey(PermissionShop) && AppPermissionsController.Permissions[PermissionShop].CurrentValue > 0;
            }
        }


        public static string HelpFile {
            get {
                // Builds the path from the executing assembly's folder and name, so an assembly
                // named Foo in C:\App gives C:\App\Foo.chm.
                var folder = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
                var app = Assembly.GetExecutingAssembly().GetName().Name;
                return Path.Combine(folder, app + ".chm"); ;
            }
        }

        private void Application_Startup(object sender, StartupEventArgs e) {

            App.AppPermissionsController = new NGAppPermissionsController(App.storageFolder, App.saltClient, App.saltServer);
            try {
                App.AppPermissionsController.LoadFromStorage();
            }
            catch (Exception) {
                // ignored
            }

            this.singleInstance = new SingleInstance("ZalvaRo.ProjectCentral");

            if (this.singleInstance.IsFirstInstance) {
                WindowMain windowMain = new WindowMain();

                // Notify the mainwindow to run a background check for updates
                if (e.Args.Length == 1) {
                    // The flag is set only when there is exactly one argument and it equals
                    // promptforupdate; any other count or value leaves it unset.
                    if (e.Args[0] == "promptforupdate") {
                        windowMain.PromptForUpdate = true;
                    }
                }

                windowMain.Show();
                this.MainWindow = windowMain;

            } else {
                MessageBox.Show((string)LanguageResources.Instance["singleInstance"], (string)LanguageResources.Instance["title"], MessageBoxButton.OK, MessageBoxImage.Warning);
                this.Shutdown();
            }
        }
    }
}
