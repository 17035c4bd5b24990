/*
 * Drives the main window of a desktop tool that installs, updates, wipes, resets, backs up,
 * restores and clones web projects on remote servers. Each user action builds an InstallSettings,
 * BackupSettings or CloneSettings job. The job either goes straight to InstallProject,
 * BackupProject or CloneProject, or is queued in BatchQueue and started by RunQueue. Each starter
 * method sets up the progress tab on the UI thread and runs the work on a new thread. That
 * thread's progress callbacks post UI updates through the Dispatcher and read the shared
 * cancelRequested flag under lock(this). The success, cancel and error handlers run back on the UI
 * thread and clear OperationIsRunning; in batch mode the success handlers call RunQueue to start
 * the next job.
 */
using Microsoft.Win32;
using NGBackup;
using NGBackup.ConnectorFile;
using NGBackup.ConnectorServer;
using NGUpload;
using NGUpload.ConnectorFile;
using NGUpload.ConnectorFTP;
using NGUpload.ConnectorSFTP;
using ZalvaRo;
using ZalvaRo.UI;
using ZalvaRo.UI.Project;
using System;
using System.Collections;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Threading;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Shell;

namespace ProjectCentralNS
{
    public partial class WindowMain : Window
    {
        /// <summary>
        /// Carries one install, update, wipe or system-reset job from the starter methods to
        /// RunInstallAsync and its completion handlers. The constructor creates a new upload
        /// controller and template importer for every job, so progress subscriptions made for one
        /// job are on objects no other job uses.
        /// </summary>
        private class InstallSettings
        {
            /// <summary>
            /// NoUpload skips the whole upload section in both InstallProject and RunInstallAsync.
            /// ForceUpload sets the controller's ForceUpload flag to true, while UploadIfNewer
            /// leaves it false.
            /// </summary>
            public enum UploadModes
            {
                NoUpload,
                UploadIfNewer,
                ForceUpload
            }

            /// <summary>
            /// Chooses the step after the upload in RunInstallAsync. InstallTemplate imports the
            /// project template. ForceInstall calls NGRestInstall.Install with both flags true, and
            /// InstallIfNecessary calls it with both flags false. NeverInstall falls into the
            /// default case and does nothing.
            /// </summary>
            public enum InstallModes
            {
                InstallIfNecessary,
                ForceInstall,
                InstallTemplate,
                NeverInstall
            }

            /// <summary>
            /// Only picks the summary text in HandleInstallSuccess; the work itself is chosen by
            /// UploadMode and InstallMode.
            /// </summary>
            public enum InstallIntents
            {
                Install,
                ResetSystem,
                Wipe
            }

            public NGProject Project;
            public UploadModes UploadMode;
            public InstallModes InstallMode;
            public InstallIntents InstallIntent;
            public NGUploadController UploadController;
            public IUploadDestination UploadConnector;
            public NGProjectTemplateImporter ProjectTemplateImporter;
            public NGProjectTemplate ProjectTemplate;
            /// <summary>
            /// When true, the success handler stores the summary on the project's
            /// LastOperationResult and calls RunQueue, instead of opening the success tab.
            /// </summary>
            public bool BatchOperation;
            /// <summary>
            /// Passed to ShowSuccess, so it only matters for jobs that are not batch operations.
            /// </summary>
            public bool AskForEdit;
            /// <summary>
            /// Null by default and handed to the upload controller as PackageIdsToUpload. The
            /// system reset sets it to a single package id.
            /// </summary>
            public string[] PackageIdsToInstall;

            /// <summary>
            /// UploadMode is not set here, so a new job starts with NoUpload, the first member of
            /// the enum. Every caller in this window sets it explicitly.
            /// </summary>
            public InstallSettings()
            {
                UploadController = new NGUploadController();
                ProjectTemplateImporter = new NGProjectTemplateImporter();
                InstallMode = InstallModes.InstallIfNecessary;
                InstallIntent = InstallIntents.Install;
                PackageIdsToInstall = null;
                BatchOperation = false;
                AskForEdit = false;
            }
        }

        /// <summary>
        /// Job for one backup or restore. BackupIntent decides which connector BackupProject uses
        /// as the source and which as the destination, and also picks the summary text.
        /// </summary>
        private class BackupSettings
        {
            public enum BackupIntents
            {
                Backup,
                Restore
            }

            public NGProject Project;
            public BackupIntents BackupIntent;
            public NGBackupController BackupController;
            /// <summary>
            /// When true, HandleBackupSuccess records the result on the project and continues the
            /// queue instead of showing the success tab.
            /// </summary>
            public bool BatchOperation;

            public BackupSettings()
            {
                BackupIntent = BackupIntents.Backup;
                BackupController = new NGBackupController();
                BatchOperation = false;
            }
        }

        /// <summary>
        /// Job for copying one server project onto another. Both ends use server connectors, and
        /// IncludeShopData is passed as the second argument to BackupController.Run in
        /// RunCloneOperationAsync.
        /// </summary>
        private class CloneSettings
        {
            public NGProject SourceProject;
            public NGProject DestinationProject;
            public bool IncludeShopData;
            public NGBackupController BackupController;
            public CloneSettings()
            {
                BackupController = new NGBackupController();
            }
        }

        // MAIN WINDOW
        public bool PromptForUpdate;

        /// <summary>
        /// Subfolder next to the executing assembly from which InstallProject scans upload
        /// packages.
        /// </summary>
        const string FoldernamePackages = "Plugins";

        static internal string PackagesFolder
        {
            // Resolved from the assembly location on every access, so it does not depend on the
            // current working directory.
            get { return NG.CombinePathsWindows(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location), FoldernamePackages); }
        }

        //  Defaults and/or imported from install variables:
        const string ValueInstallationId = "InstallationId";
        /// <summary>
        /// These are keys into the upload controller's ParsedFileReplacements. InstallProject fills
        /// each key with a string taken from the project, the permissions controller,
        /// InstallationId or the folder defaults below.
        /// </summary>
        const string ValueDatabaseHost = "DatabaseHost";
        const string ValueDatabaseUser = "DatabaseUser";
        const string ValueDatabasePassword = "DatabasePassword";
        const string ValueDatabaseSchema = "DatabaseSchema";
        const string ValueDatabasePort = "DatabasePort";
        const string ValueDatabaseTablePrefix = "DatabaseTablePrefix";
        const string ValueDatabaseEngine = "DatabaseEngine";
        const string ValueDatabaseSqlBigSelects = "DatabaseSqlBigSelects";
        const string ValueDatabaseCharset = "DatabaseCharset";
        const string ValueDatabaseCollate = "DatabaseCollate";
        const string ValueAdminPassword = "AdminPassword";
        const string ValueUserPassword = "UserPassword";
        const string ValueSystemPassword = "SystemPassword";
        const string ValueVanityURLs = "VanityURLs";
        const string ValueAcceptPHPExtension = "AcceptPHPExtension";
        const string ValueDebugMode = "DebugMode";
        const string ValueRootURL = "RootURL";
        const string ValueServerHost = "ServerHost";
        const string ValueSSLURL = "SSLURL";
        const string ValueServerRoot = "ServerRoot";
        const string ValuePermissions = "Permissions";
        const string ValuePermissionsSignature = "PermissionsSignature";
        const string ValueCustomerName = "CustomerName";
        const string ValueCustomerEmail = "CustomerEmail";
        const string ValueCustomerId = "CustomerId";
        const string ValueFolderContent = "FolderContent";
        const string ValueFolderStore = "FolderStore";
        const string ValueFolderImages = "FolderImages";
        const string ValueFolderAssets = "FolderAssets";
        const string ValueFolderDownloads = "FolderDownloads";
        const string ValueFolderPictures = "FolderPictures";
        const string ValueFolderProducts = "FolderProducts";
        const string ValueRedirectSSL = "RedirectSSL";
        const string ValueSecureCookies = "SecureCookies";
        const string ValueForceURL = "ForceURL";
        const string ValueHtAccess = "HtAccess";
        const string ValueHSTS = "HSTS";
        const string ValueSameSite = "SameSite";
        const string ValueIsShop = "IsShop";
        const string ValueForwardMissingTrailingSlash = "ForwardMissingTrailingSlash";
        const string ValueMailUseSMTP = "MailUseSMTP";
        const string ValueMailSMTPHost = "MailSMTPHost";
        const string ValueMailSMTPPort = "MailSMTPPort";
        const string ValueMailSMTPAuth = "MailSMTPAuth";
        const string ValueMailSMTPUserName = "MailSMTPUserName";
        const string ValueMailSMTPPassword = "MailSMTPPassword";
        const string ValueMailSMTPSecure = "MailSMTPSecure";

        //  ---  Defaults  ---  //

        const string FolderContent = "content";
        /// <summary>
        /// Fixed folder names written into the replacements. FolderContent is only written when the
        /// project's UseContent is set; otherwise an empty string is written.
        /// </summary>
        const string FolderStore = "store";
        const string FolderImages = "images";
        const string FolderAssets = "assets";
        const string FolderDownloads = "downloads";
        const string FolderPictures = "pictures";
        const string FolderProducts = "products";

        /// <summary>
        /// Counts work for one phase of an install. ProgressA counts uploaded items and ProgressB
        /// counts imported template objects. UpdateCombinedProgress merges the two into a single
        /// bar.
        /// </summary>
        private class Progress
        {
            public int CurrentItem;
            public int TotalItems;
        }

        /// <summary>
        /// Permission keys looked up in App.AppPermissionsController. A maxprojects value above 0
        /// counts as a valid license, and an exportprojects value of exactly 1 turns on saving and
        /// loading projects.
        /// </summary>
        const string PermissionMaxProjects = "maxprojects";
        const string PermissionExportProjects = "exportprojects";

        /// <summary>
        /// Written by buttonCancel_Click on the UI thread and read by the progress callbacks on the
        /// worker thread, both under lock(this). Every starter method resets it to false before it
        /// starts its thread.
        /// </summary>
        bool cancelRequested = false;
        /// <summary>
        /// Backing field of OperationIsRunning. Go through the property so the cursor stays in step
        /// with it.
        /// </summary>
        bool operationIsRunning = false;
        /// <summary>
        /// Set by ResetETA when a job starts. UpdateETA measures elapsed time from it.
        /// </summary>
        DateTime startTime;
        /// <summary>
        /// Throttles UpdateETA. ResetETA sets it to -10, so the first estimate appears on the 14th
        /// progress update and later estimates on every 4th update.
        /// </summary>
        int etaUpdateCounter;
        /// <summary>
        /// Created fresh by UpdateTotalInstall at the start of each install. Only the install
        /// progress path reads these; backup progress does not use them.
        /// </summary>
        Progress ProgressA;
        Progress ProgressB;

        /// <summary>
        /// Holds pending InstallSettings, BackupSettings and CloneSettings objects. Jobs are
        /// dequeued one at a time by RunQueue.
        /// </summary>
        Queue BatchQueue;

        /// <summary>
        /// Set by ShowSuccess and read by buttonSuccess_Click when the user leaves the success tab.
        /// </summary>
        bool askForEdit;

        /// <summary>
        /// Besides storing the flag, shows the AppStarting cursor while a job runs; setting null
        /// removes the override. Window_Closing reads the flag to refuse closing. The shown code
        /// only sets it on the UI thread, either directly or inside Dispatcher callbacks.
        /// </summary>
        bool OperationIsRunning
        {
            get { return operationIsRunning; }
            set
            {
                operationIsRunning = value;
                Cursor = operationIsRunning ? Cursors.AppStarting : null;
            }
        }

        /// <summary>
        /// Returns the path part of a URL, always ending in a slash. For example, a project URL
        /// whose path is /shop becomes /shop/, and a URL with no path gives /. new Uri throws for a
        /// relative or malformed URL; that exception leaves InstallProject on the UI thread, before
        /// the worker starts.
        /// </summary>
        private string ExtractAbsolutRootPath(string path)
        {
            if (!path.EndsWith("/"))
                path += "/";
            
            return new Uri(path).AbsolutePath;
        }

        /// <summary>
        /// Returns only the host name of the project URL, with no scheme, port or path. It throws
        /// like ExtractAbsolutRootPath for a URL that Uri cannot parse.
        /// </summary>
        private string ExtractHost(string path)
        {
            return new Uri(path).Host;
        }

        public WindowMain()
        {
            InitializeComponent();

            // The queue is created once and reused; each batch starter clears it before enqueuing
            // new jobs.
            BatchQueue = new Queue();
        }

        private void projectPreview_Add(object sender, RoutedEventArgs e)
        {
            listBoxProjects.AddProject();
        }

        /// <summary>
        /// A license counts as valid when the maxprojects permission allows at least one project.
        /// </summary>
        private bool IsValidLicense()
        {
            return App.AppPermissionsController[PermissionMaxProjects].CurrentValue > 0;
        }

        /// <summary>
        /// Loads the projects, applies the permissions and reads the advanced-section flags, which
        /// are stored as 0/1 registry integers. The startup prompt is posted with BeginInvoke, so
        /// it shows only after this handler has returned.
        /// </summary>
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            NGProjectController.Instance.LoadProjects();
            tabControlMain.SelectedItem = tabItemConfig;


            UpdatePermissions();

            WindowProject.ShowCommonAdvanced = NGRegistry.GetValueInt("ProjectCentral", "ShowCommonAdvanced", 0) == 1;
            WindowProject.ShowDatabaseAdvanced = NGRegistry.GetValueInt("ProjectCentral", "ShowDatabaseAdvanced", 0) == 1;
            WindowProject.ShowFTPAdvanced = NGRegistry.GetValueInt("ProjectCentral", "ShowFTPAdvanced", 0) == 1;
            WindowProject.ShowUsersAdvanced = NGRegistry.GetValueInt("ProjectCentral", "ShowUsersAdvanced", 0) == 1;

            Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Normal, new Action(delegate ()
            {
                // Nothing is offered without a valid license or without PromptForUpdate. With no
                // projects, the user is offered to create one. Otherwise the user is offered to
                // select every project and update them all as one batch.
                if (IsValidLicense() && PromptForUpdate)
                {
                    if (NGProjectController.Instance.Projects.Count == 0)
                    {
                        if (MessageBox.Show((string)Resources["firstProject"], Title, MessageBoxButton.OKCancel, MessageBoxImage.Information) == MessageBoxResult.OK)
                            listBoxProjects.AddProject();
                    }
                    else
                    {
                        if (MessageBox.Show((string)Resources["promptforupdate"], Title, MessageBoxButton.OKCancel, MessageBoxImage.Information) == MessageBoxResult.OK)
                        {
                            listBoxProjects.SelectAll();
                            UpdateProjects();
                        }
                    }
                }
            }));
        }

        /// <summary>
        /// Reloads the license permissions and pushes them into the project list, the window title
        /// and the warning bar. Any exception while loading is swallowed, and the controller's
        /// current values are read below.
        /// </summary>
        private void UpdatePermissions()
        {
            try
            {
                App.AppPermissionsController.LoadFromStorage();
            }
            catch (Exception) { }

            listBoxProjects.MaxProjects = App.AppPermissionsController[PermissionMaxProjects].CurrentValue;
            listBoxProjects.SaveLoadEnabled = App.AppPermissionsController[PermissionExportProjects].CurrentValue == 1;

            // The title changes only when a customer name is present; otherwise it keeps its
            // current text.
            if (App.AppPermissionsController.CustomerName != "")
            {
                Title = string.Format((string)Resources["licenseTitle"], App.AppPermissionsController.CustomerName, App.AppPermissionsController.CustomerEmail);
            }

            // The no-license warning bar is visible exactly when IsValidLicense is false.
            warningBarNoLicense.Visibility = IsValidLicense() ? Visibility.Collapsed : Visibility.Visible;           
        }

        /// <summary>
        /// Saves every project, and writes the four advanced-section flags as 0/1 under the same
        /// registry keys Window_Loaded reads.
        /// </summary>
        private void Window_Closed(object sender, EventArgs e)
        {
            // save all projects
            NGProjectController.Instance.SaveProjects();

            NGRegistry.SetValueInt("ProjectCentral", "ShowCommonAdvanced", WindowProject.ShowCommonAdvanced ? 1 : 0);
            NGRegistry.SetValueInt("ProjectCentral", "ShowDatabaseAdvanced", WindowProject.ShowDatabaseAdvanced ? 1 : 0);
            NGRegistry.SetValueInt("ProjectCentral", "ShowFTPAdvanced", WindowProject.ShowFTPAdvanced ? 1 : 0);
            NGRegistry.SetValueInt("ProjectCentral", "ShowUsersAdvanced", WindowProject.ShowUsersAdvanced ? 1 : 0);
        }

        private void CommandBindingHelp_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            NGUI.ShowHelpForWindow(App.HelpFile, this);
        }

        /// <summary>
        /// Runs on the UI thread. It builds the upload connector and the replacement table from the
        /// project, prepares the template importer, switches to the progress tab and starts
        /// RunInstallAsync on a new thread. It returns without doing anything when no permissions
        /// are loaded.
        /// </summary>
        private void InstallProject(InstallSettings settings)
        {
            if (App.AppPermissionsController.Permissions.Count == 0)
                return;

            // Turned back on for every job, because buttonCancel_Click turns it off after a cancel
            // is confirmed.
            buttonCancel.IsEnabled = true;

            if (settings.UploadMode != InstallSettings.UploadModes.NoUpload)
            {
                // The project's connection type picks the connector. SSHFTP uses the SFTP
                // connector. FileSystem needs only the base URL. Every other type uses the FTP
                // connector, with its SSL mode mapped below.
                if (settings.Project.FTPConnectionType == NGProject.ConnectionModes.SSHFTP)
                {
                    UploadDestinationSFTP u = new UploadDestinationSFTP();
                    u.Hostname = settings.Project.FTPHostName;
                    u.Port = settings.Project.FTPPort;
                    u.Login = settings.Project.FTPLogin;
                    u.Password = settings.Project.FTPPassword;
                    u.BaseUrl = settings.Project.FTPBaseUrl;
                    settings.UploadConnector = u;
                }
                else if (settings.Project.FTPConnectionType == NGProject.ConnectionModes.FileSystem)
                {
                    UploadDestinationFile u = new UploadDestinationFile();
                    u.BaseUrl = settings.Project.FTPBaseUrl;
                    settings.UploadConnector = u;
                }
                else
                {
                    UploadDestinationFTP u = new UploadDestinationFTP();
                    u.Hostname = settings.Project.FTPHostName;
                    u.Port = settings.Project.FTPPort;
                    u.Login = settings.Project.FTPLogin;
                    u.Password = settings.Project.FTPPassword;
                    u.BaseUrl = settings.Project.FTPBaseUrl;
                    switch (settings.Project.FTPConnectionType)
                    {
                        case NGProject.ConnectionModes.SSLExplicit: u.ConnectionMode = UploadDestinationFTP.ConnectionModes.SSLExplicit; break;
                        case NGProject.ConnectionModes.SSLImplicit: u.ConnectionMode = UploadDestinationFTP.ConnectionModes.SSLImplicit; break;
                        // Any other project mode maps to the zero value of the FTP connector's
                        // ConnectionModes.
                        default: u.ConnectionMode = default(UploadDestinationFTP.ConnectionModes); break;
                    }
                    u.Passive = settings.Project.FTPPassive;
                    settings.UploadConnector = u;
                }

                // Settings from the project tune the controller. The controller's SkipHtaccess is
                // true exactly when vanity URLs are off, ForceUpload follows the job's upload
                // mode, and PackageIdsToInstall is passed through as PackageIdsToUpload, null
                // included.
                settings.UploadController.Destination = settings.UploadConnector;
                settings.UploadController.PerformChmod = settings.Project.FTPChmod;
                settings.UploadController.SkipHtaccess = !settings.Project.VanityUrls;
                settings.UploadController.ForceUpload = settings.UploadMode == InstallSettings.UploadModes.ForceUpload;
                settings.UploadController.PackageIdsToUpload = settings.PackageIdsToInstall;

                // Packages are scanned from PackagesFolder only when the controller has no
                // uploaders yet.
                if (settings.UploadController.Uploaders.Count == 0)
                    settings.UploadController.ScanFolder(PackagesFolder);

                // The skip list is stored as one semicolon-separated string. For example, "a;b"
                // gives two ids, and an empty string gives a single empty id.
                settings.UploadController.PackageIdsToSkip = settings.Project.PackageIdsToSkip.Split(new char[] { ';' });

                // From here on every placeholder for the parsed files is filled. Keys that are
                // written again overwrite the earlier value, so each job sends one value per key.
                settings.UploadController.ParsedFileReplacements[ValueInstallationId] = InstallationId;
                settings.UploadController.ParsedFileReplacements[ValueDatabaseHost] = settings.Project.DatabaseHost;
                settings.UploadController.ParsedFileReplacements[ValueDatabaseUser] = settings.Project.DatabaseUser;
                settings.UploadController.ParsedFileReplacements[ValueDatabasePassword] = settings.Project.DatabasePassword;
                settings.UploadController.ParsedFileReplacements[ValueDatabaseSchema] = settings.Project.DatabaseSchema;
                settings.UploadController.ParsedFileReplacements[ValueDatabasePort] = NG.IntToString(settings.Project.DatabasePort);
                settings.UploadController.ParsedFileReplacements[ValueDatabaseTablePrefix] = settings.Project.DatabaseTablePrefix;
                settings.UploadController.ParsedFileReplacements[ValueDatabaseEngine] = NG.EnumToString(settings.Project.DatabaseEngine);
                settings.UploadController.ParsedFileReplacements[ValueDatabaseSqlBigSelects] = NG.BoolToString(settings.Project.DatabaseSqlBigSelects);
                settings.UploadController.ParsedFileReplacements[ValueDatabaseCharset] = settings.Project.DatabaseCharset;
                // The collation is built from the charset, for example utf8mb4 gives
                // utf8mb4_unicode_ci.
                settings.UploadController.ParsedFileReplacements[ValueDatabaseCollate] = settings.Project.DatabaseCharset + "_unicode_ci";
                // The admin and system passwords are passed through NG.Hash, and the
                // license-related entries come from App.AppPermissionsController.
                settings.UploadController.ParsedFileReplacements[ValueAdminPassword] = NG.Hash(settings.Project.AdminPassword);
                settings.UploadController.ParsedFileReplacements[ValueRootURL] = settings.Project.Url;
                settings.UploadController.ParsedFileReplacements[ValueServerHost] = ExtractHost(settings.Project.Url);
                settings.UploadController.ParsedFileReplacements[ValueSSLURL] = settings.Project.SSLUrl;
                // ServerRoot is the URL path with a trailing slash, so a site in a subfolder gets
                // that subfolder as its root.
                settings.UploadController.ParsedFileReplacements[ValueServerRoot] = ExtractAbsolutRootPath(settings.Project.Url);
                settings.UploadController.ParsedFileReplacements[ValueHtAccess] = settings.Project.HtAccess;
                // An empty user password stays empty instead of being passed through NG.Hash.
                settings.UploadController.ParsedFileReplacements[ValueUserPassword] = settings.Project.UserPassword == "" ? "" : NG.Hash(settings.Project.UserPassword);
                settings.UploadController.ParsedFileReplacements[ValueFolderContent] = settings.Project.UseContent ? FolderContent : "";
                settings.UploadController.ParsedFileReplacements[ValueFolderStore] = FolderStore;
                settings.UploadController.ParsedFileReplacements[ValueFolderImages] = FolderImages;
                settings.UploadController.ParsedFileReplacements[ValueFolderAssets] = FolderAssets;
                settings.UploadController.ParsedFileReplacements[ValueFolderDownloads] = FolderDownloads;
                settings.UploadController.ParsedFileReplacements[ValueFolderPictures] = FolderPictures;
                settings.UploadController.ParsedFileReplacements[ValueFolderProducts] = FolderProducts;
                settings.UploadController.ParsedFileReplacements[ValueSystemPassword] = NG.Hash(settings.Project.SystemPassword);
                settings.UploadController.ParsedFileReplacements[ValueVanityURLs] = NG.BoolToString(settings.Project.VanityUrls);
                settings.UploadController.ParsedFileReplacements[ValueAcceptPHPExtension] = NG.BoolToString(settings.Project.AcceptPHPExtension);
                // DebugMode is always written as NG.BoolToString(false), whatever the project
                // says.
                settings.UploadController.ParsedFileReplacements[ValueDebugMode] = NG.BoolToString(false);
                settings.UploadController.ParsedFileReplacements[ValuePermissions] = App.AppPermissionsController.GetPermissionData();
                // The signature is computed for this machine's InstallationId, the same value
                // written to the InstallationId key above.
                settings.UploadController.ParsedFileReplacements[ValuePermissionsSignature] = App.AppPermissionsController.GetPermissionDataSignature(InstallationId);
                settings.UploadController.ParsedFileReplacements[ValueCustomerName] = App.AppPermissionsController.CustomerName;
                settings.UploadController.ParsedFileReplacements[ValueCustomerEmail] = App.AppPermissionsController.CustomerEmail;
                settings.UploadController.ParsedFileReplacements[ValueCustomerId] = App.AppPermissionsController.CustomerId;
                // RedirectSSL is written as "1" or "0" directly. SecureCookies is written through
                // NG.BoolToString from the same RedirectSSL flag.
                settings.UploadController.ParsedFileReplacements[ValueRedirectSSL] = settings.Project.RedirectSSL ? "1" : "0";
                settings.UploadController.ParsedFileReplacements[ValueSecureCookies] = NG.BoolToString(settings.Project.RedirectSSL);
                // ForceURL is also written as "1" or "0" directly, unlike the flags that use
                // NG.BoolToString.
                settings.UploadController.ParsedFileReplacements[ValueForceURL] = settings.Project.ForceURL ? "1" : "0";
                settings.UploadController.ParsedFileReplacements[ValueHSTS] = NG.IntToString(settings.Project.HSTS);
                settings.UploadController.ParsedFileReplacements[ValueSameSite] = NGProject.SameSiteModeToString(settings.Project.SameSite);
                settings.UploadController.ParsedFileReplacements[ValueForwardMissingTrailingSlash] = NG.BoolToString(settings.Project.ForwardMissingTrailingSlash);
                settings.UploadController.ParsedFileReplacements[ValueMailUseSMTP] = NG.BoolToString(settings.Project.MailUseSMTP);
                settings.UploadController.ParsedFileReplacements[ValueMailSMTPHost] = settings.Project.MailSMTPHost;
                settings.UploadController.ParsedFileReplacements[ValueMailSMTPPort] = NG.IntToString(settings.Project.MailSMTPPort);
                settings.UploadController.ParsedFileReplacements[ValueMailSMTPAuth] = NG.BoolToString(settings.Project.MailSMTPAuth);
                settings.UploadController.ParsedFileReplacements[ValueMailSMTPUserName] = settings.Project.MailSMTPUserName;
                settings.UploadController.ParsedFileReplacements[ValueMailSMTPPassword] = settings.Project.MailSMTPPassword;
                settings.UploadController.ParsedFileReplacements[ValueMailSMTPSecure] = NG.EnumToString(settings.Project.MailSMTPSecure);
                settings.UploadController.ParsedFileReplacements[ValueIsShop] = NG.BoolToString(App.IsShop);
            }

            // Template installs look up the template by the project's template Id. A match is
            // required, because its TemplateFilePath is read right away.
            if (settings.InstallMode == InstallSettings.InstallModes.InstallTemplate)
            {
                settings.ProjectTemplate = NGProjectTemplateController.Instance.Templates.Find(delegate (NGProjectTemplate t) { return t.Id == settings.Project.ProjectTemplate; });
                // The importer logs in as "admin" with the project's admin password, and also gets
                // the system password and the site URL.
                settings.ProjectTemplateImporter.LoginName = "admin";
                settings.ProjectTemplateImporter.Password = settings.Project.AdminPassword;
                settings.ProjectTemplateImporter.SystemPassword = settings.Project.SystemPassword;
                settings.ProjectTemplateImporter.ServerURL = settings.Project.Url;
                settings.ProjectTemplateImporter.ProjectTemplateFilename = settings.ProjectTemplate.TemplateFilePath;
            }

            // Resets the progress tab before the worker starts. The bar stays indeterminate until
            // the first progress update arrives.
            textBlockProgressHeader.Text = (string)FindResource("installProgress");
            labelBlockProgressFile.Text = (string)FindResource("module");
            labelBlockProgressPackage.Text = (string)FindResource("package");
            textBlockProgressFile.Text = "-/-";
            textBlockProgressPackage.Text = "-/-";
            textBlockProgress.Text = (string)FindResource("connecting");
            progressBar.IsIndeterminate = true;
            TaskbarItemInfo.ProgressState = TaskbarItemProgressState.Indeterminate;
            tabControlMain.SelectedItem = tabItemProgress;

            // cancelRequested and the ETA start time are reset before Start, so the worker's first
            // callback sees a fresh job.
            Thread tThread = new Thread(new ParameterizedThreadStart(RunInstallAsync));
            cancelRequested = false;
            ResetETA();
            tThread.Start(settings);

            // Setting this after Start is enough. The worker only clears the flag through
            // BeginInvoke, and that cannot run until this UI-thread method returns.
            OperationIsRunning = true;
        }

        /// <summary>
        /// Starts the ETA clock for a new job and shows the unknown-ETA text until UpdateETA has an
        /// estimate.
        /// </summary>
        private void ResetETA()
        {
            startTime = DateTime.Now;
            etaUpdateCounter = -10;
            textBlockETA.Text = (string)FindResource("etaUnknown");
        }

        /// <summary>
        /// Body of the install worker thread. It loads the template and packages, posts the totals,
        /// uploads, then runs the install step unless the upload was cancelled, and finally reports
        /// cancel, success or error. Every UI access here goes through the Dispatcher, because this
        /// thread may not touch controls.
        /// </summary>
        private void RunInstallAsync(object settings)
        {
            InstallSettings s = settings as InstallSettings;

            try
            {
                // The template is loaded first, so TotalObjects is known before UpdateTotalInstall
                // reads it.
                if (s.InstallMode == InstallSettings.InstallModes.InstallTemplate)
                    s.ProjectTemplateImporter.LoadProjectTemplate();

                if (s.UploadMode != InstallSettings.UploadModes.NoUpload)
                {
                    s.UploadController.LoadPackages();
                }

                // The totals are posted after the loads, because TotalItemsToUpload and
                // TotalObjects come from them. This call is queued before any progress callback,
                // so at the same priority ProgressA and ProgressB exist before the first progress
                // update runs on the UI thread.
                Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Normal, new Action(delegate ()
                {
                    UpdateTotalInstall(s);
                }));

                if (s.UploadMode != InstallSettings.UploadModes.NoUpload)
                {
                    // The handler is attached just before UploadAll, so every upload progress
                    // report reaches the UI and can pick up a cancel.
                    s.UploadController.Progress += uploadController_Progress;
                    s.UploadController.UploadAll();
                }

                // A cancelled upload skips the whole install step.
                if (!s.UploadController.IsCanceled)
                {
                    Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Normal, new Action(delegate ()
                    {
                        textBlockProgressPackage.Text = (string)FindResource("template");
                        textBlockProgressFile.Text = "-/-";
                        textBlockProgress.Text = (string)FindResource("preparingImport");
                    }));

                    // The template import reports progress through
                    // projectTemplateImporter_InstallProgress. The two NGRestInstall calls do not
                    // report progress, so the bar keeps its last state while they run.
                    switch (s.InstallMode)
                    {
                        case InstallSettings.InstallModes.InstallTemplate:
                        s.ProjectTemplateImporter.InstallProgress += projectTemplateImporter_InstallProgress;
                        
                        s.ProjectTemplateImporter.InstallProjectTemplate();

                        break;
                        case InstallSettings.InstallModes.ForceInstall:
                            NGRestInstall.Install(s.Project.SystemPassword, NGRestInstall.InstallLevels.BasicPages, true, true, s.Project.Url);
                            break;
                        case InstallSettings.InstallModes.InstallIfNecessary:
                            NGRestInstall.Install(s.Project.SystemPassword, NGRestInstall.InstallLevels.BasicPages, false, false, s.Project.Url);
                            break;
                        default:
                            break;
                    }
                }

                // A cancelled upload and a cancelled template import both end in the cancel
                // message instead of success.
                if (s.UploadController.IsCanceled || s.ProjectTemplateImporter.IsCanceled)
                {
                    HandleOperationCancelled();
                    return;
                }

                HandleInstallSuccess(s);  
            }
            catch (Exception ex)
            {                
                // Catches exceptions from loading, uploading, importing and installing alike, and
                // hands them to the UI thread.
                HandleInstallError(s, ex);
            }
            finally
            {
                // The template is closed and both handlers detached only for template installs.
                if (s.InstallMode == InstallSettings.InstallModes.InstallTemplate)
                {
                    s.ProjectTemplateImporter.CloseProjectTemplate();
                    s.UploadController.Progress -= uploadController_Progress;
                    s.ProjectTemplateImporter.InstallProgress -= projectTemplateImporter_InstallProgress;
                }
            }
        }

        /// <summary>
        /// Runs on the UI thread through BeginInvoke. It creates new counters for the job; a phase
        /// that does no work keeps a total of 0, so it adds nothing to the combined bar.
        /// </summary>
        private void UpdateTotalInstall(InstallSettings installSettings)
        {
            ProgressA = new Progress();
            ProgressB = new Progress();

            if (installSettings.UploadMode != InstallSettings.UploadModes.NoUpload)
                ProgressA.TotalItems = installSettings.UploadController.TotalItemsToUpload;

            if (installSettings.InstallMode == InstallSettings.InstallModes.InstallTemplate)
                ProgressB.TotalItems = installSettings.ProjectTemplateImporter.TotalObjects;
        }

        /// <summary>
        /// Called on the worker thread by the template importer. It forwards the progress to the
        /// UI, then sets the ref cancel flag when the user has asked to cancel.
        /// </summary>
        private void projectTemplateImporter_InstallProgress(int current, int total, string name, ref bool cancel)
        {
            HandleImportProgess(current, total, name);

            lock (this)
            {
                if (cancelRequested)
                    cancel = true;
            }
        }

        /// <summary>
        /// Moves template progress onto the UI thread. It updates ProgressB and the combined bar,
        /// and shows the object name and the current/total count.
        /// </summary>
        private void HandleImportProgess(int current, int total, string name)
        {
            Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Normal, new Action(delegate ()
            {
                ProgressB.CurrentItem = current;
                UpdateCombinedProgress();

                textBlockProgressPackage.Text = (string)FindResource("template");
                textBlockProgressFile.Text = name;
                textBlockProgress.Text = string.Format((string)FindResource("importing"), current, total);
            }));
        }

        /// <summary>
        /// Called on the worker thread by the upload controller for each progress step. It forwards
        /// everything to the UI and passes a pending cancel back through the ref flag.
        /// </summary>
        void uploadController_Progress(
            int totalItemsUploaded,
            int totalItemsToUpload,
            int packageUploaded,
            int packagesSkipped,
            int packagesToUpload,
            SoltaTia.DrabeTecInfo packageInfo,
            SoltaTia.DrabeTecItem item,
            int attempt,
            ref bool cancel)
        {
            HandleInstallProgess(totalItemsUploaded, totalItemsToUpload, packageUploaded, packagesSkipped, packagesToUpload, packageInfo, item, attempt);

            lock (this)
            {
                if (cancelRequested)
                    cancel = true;
            }
        }

        /// <summary>
        /// Runs the UI update on the dispatcher. A null item means no file is in progress. An
        /// attempt of 0 is the first try; retries are shown in dark red as attempt + 1, so attempt
        /// 1 appears as try 2.
        /// </summary>
        private void HandleInstallProgess(int totalItemsUploaded, int totalItemsToUpload, int packagesUploaded, int packagesSkipped, int packagesToUpload, SoltaTia.DrabeTecInfo packageInfo, SoltaTia.DrabeTecItem item, int attempt)
        {
            Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Normal, new Action(delegate ()
            {
                ProgressA.CurrentItem = totalItemsUploaded;
                UpdateCombinedProgress();

                textBlockProgressPackage.Text = packageInfo.Caption;

                if (item == null)
                {
                    textBlockProgressFile.Text = "-/-";
                    textBlockProgressFile.Foreground = Brushes.Black;
                }
                else
                {
                    if (attempt == 0)
                    {
                        textBlockProgressFile.Text = item.Url;
                        textBlockProgressFile.Foreground = Brushes.Black;
                    }
                    else
                    {
                        textBlockProgressFile.Foreground = Brushes.DarkRed;
                        textBlockProgressFile.Text = string.Format((string)FindResource("attempt"), item.Url, attempt + 1);
                    }
                }

                // The text that includes the skipped count is used only when at least one package
                // was skipped.
                if (packagesSkipped > 0)
                    textBlockProgress.Text = string.Format((string)FindResource("installingSkipped"), totalItemsUploaded, totalItemsToUpload, packagesUploaded, packagesToUpload, packagesSkipped);
                else
                    textBlockProgress.Text = string.Format((string)FindResource("installing"), totalItemsUploaded, totalItemsToUpload, packagesUploaded, packagesToUpload);
            }));
        }

        /// <summary>
        /// Merges both phases into one bar, where each template object counts as ten uploaded
        /// items. For example, 200 of 500 items plus 3 of 20 objects gives a value of 200 + 30 =
        /// 230 and a maximum of 500 + 200 = 700, about 33 %.
        /// </summary>
        private void UpdateCombinedProgress()
        {
            progressBar.IsIndeterminate = false;
            int value = ProgressA.CurrentItem + ProgressB.CurrentItem * 10;
            int max = ProgressA.TotalItems + ProgressB.TotalItems * 10;

            progressBar.Maximum = max;
            progressBar.Value = value;
            progressBar.IsIndeterminate = false;
            // The taskbar needs a fraction between 0 and 1, not the raw value used by the progress
            // bar.
            TaskbarItemInfo.ProgressValue = (double)value / (double)max;
            TaskbarItemInfo.ProgressState = TaskbarItemProgressState.Normal;
            UpdateETA(max, value);
        }

        /// <summary>
        /// Runs on the UI thread. When the upload destination could not be opened, the message
        /// names the connector's host; any other exception goes to NGUI.HandleException. RunQueue
        /// is not called, so the batch does not go past this job.
        /// </summary>
        private void HandleInstallError(InstallSettings installSettings, Exception ex)
        {
            Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Normal, new Action(delegate ()
            {
                OperationIsRunning = false;
                tabControlMain.SelectedItem = tabItemConfig;

                if (ex is NGUploadOpenException)
                    MessageBox.Show(string.Format((string)FindResource("errorOpen"), installSettings.UploadConnector.Hostname), Title, MessageBoxButton.OK, MessageBoxImage.Warning);
                else
                    NGUI.HandleException(ex);
            }));
        }

        /// <summary>
        /// Estimates the remaining time by straight-line extrapolation: elapsed time divided by
        /// finished items, times remaining items. For example, 30 s for 100 of 400 items gives 30 /
        /// 100 × 300 = 90 s, shown as one minute and 30 seconds.
        /// </summary>
        private void UpdateETA(int total, int current)
        {
            if (++etaUpdateCounter > 3)
            {
                etaUpdateCounter = 0;

                // No estimate is made before any work is done, which also avoids dividing by a
                // current value of zero.
                if (current != 0)
                {
                    long ticks = (long)((double)(DateTime.Now - startTime).Ticks / (double)current * (double)(total - current));
                    TimeSpan ts = new TimeSpan(ticks);
                    string eta = (string)FindResource("etaRemaining") + " ";

                    // Anything under two seconds is shown as almost finished, not as a count.
                    if (ts.TotalSeconds < 2)
                        eta += (string)FindResource("almostfinished");
                    else
                    {
                        if (ts.Minutes < 1)
                            eta += string.Format((string)FindResource("seconds"), ts.Seconds);
                        else
                        {
                            // A separate text is used for exactly one minute and exactly one
                            // second, to get the singular form.
                            if (ts.Minutes == 1)
                                eta += string.Format((string)FindResource("minute")) + " ";
                            else
                                eta += string.Format((string)FindResource("minutes"), ts.Minutes) + " ";

                            if (ts.Seconds == 1)
                                eta += string.Format((string)FindResource("second"));
                            else
                                eta += string.Format((string)FindResource("seconds"), ts.Seconds);
                        }
                    }

                    textBlockETA.Text = eta;
                }
            }
        }

        /// <summary>
        /// Runs on the UI thread. The summary depends on the intent and stays empty when either the
        /// upload or the template import was cancelled.
        /// </summary>
        private void HandleInstallSuccess(InstallSettings installSettings)
        {
            Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Normal, new Action(delegate ()
            {
                TaskbarItemInfo.ProgressState = TaskbarItemProgressState.None;
                string summary = "";
                tabControlMain.SelectedItem = tabItemConfig;
                OperationIsRunning = false;

                if (!installSettings.UploadController.IsCanceled && !installSettings.ProjectTemplateImporter.IsCanceled)
                {
                    switch (installSettings.InstallIntent)
                    {
                        case InstallSettings.InstallIntents.Install:
                            // The format gets the uploaded count, the uploaded count minus the
                            // skipped count, and the skipped count. For example, 12 uploaded with
                            // 3 skipped gives 12, 9 and 3.
                            summary = string.Format((string)FindResource("installSuccess"), installSettings.UploadController.PackagesUploaded, installSettings.UploadController.PackagesUploaded - installSettings.UploadController.PackagesSkipped, installSettings.UploadController.PackagesSkipped);
                            break;
                        case InstallSettings.InstallIntents.Wipe:
                            // A wipe with a template names the template from the job's
                            // ProjectTemplate, which InstallProject filled in.
                            if (installSettings.Project.ProjectTemplate == "")
                                summary = (string)FindResource("wipeSuccess");
                            else
                                summary = string.Format((string)FindResource("installTemplateSuccess"), installSettings.ProjectTemplate.Caption);
                            break;
                        case InstallSettings.InstallIntents.ResetSystem:
                            summary = (string)FindResource("resetSystemSuccess");
                            break;
                    }
                }

                // In a batch, the summary is stored on the project and the next queued job starts.
                // Otherwise the success tab opens.
                if (installSettings.BatchOperation)
                {
                    installSettings.Project.LastOperationResult = summary;
                    RunQueue();
                }
                else
                    ShowSuccess((string)FindResource("success"), summary, installSettings.AskForEdit);
            }));
        }

        /// <summary>
        /// Shows the success tab, stores askForEdit for buttonSuccess_Click and plays the system
        /// asterisk sound.
        /// </summary>
        private void ShowSuccess(string caption, string summary, bool askForEdit)
        {
            textBlockSuccessHeader.Text = caption;
            textBlockSuccessSummary.Text = summary;
            tabControlMain.SelectedItem = tabItemSuccess;
            this.askForEdit = askForEdit;
            System.Media.SystemSounds.Asterisk.Play();
        }

        /// <summary>
        /// The dialog returns true for a forced upload, false for upload-if-newer, and null to do
        /// nothing.
        /// </summary>
        private void projectPreview_InstallProject(object sender, RoutedEventArgs e)
        {
            bool? result = WindowInstallProject.ShowWindow(this);

            if (result != null)
            {
                listBoxProjects.ResetLastOperationResult();

                InstallSettings settings = new InstallSettings();
                settings.Project = projectPreview.Project;
                // The install step runs only if necessary, even when the upload is forced.
                settings.UploadMode = result == true ? InstallSettings.UploadModes.ForceUpload : InstallSettings.UploadModes.UploadIfNewer;
                settings.InstallMode = InstallSettings.InstallModes.InstallIfNecessary;
                settings.InstallIntent = InstallSettings.InstallIntents.Install;
                InstallProject(settings);
            }
        }

        /// <summary>
        /// Refuses to close the window while a job is running, so the worker thread never posts to
        /// a closed window.
        /// </summary>
        private void Window_Closing(object sender, CancelEventArgs e)
        {
            if (OperationIsRunning)
                e.Cancel = true;
        }

        private void projectPreview_BackupProject(object sender, RoutedEventArgs e)
        {
            // The backup runs only when the dialog returns true.
            if (WindowBackup.Show(projectPreview.Project))
            {
                listBoxProjects.ResetLastOperationResult();
                BackupSettings settings = new BackupSettings();
                settings.Project = projectPreview.Project;
                settings.BackupIntent = BackupSettings.BackupIntents.Backup;
                BackupProject(settings);
            }
        }

        /// <summary>
        /// The direction comes from BackupIntent: a backup reads from the server and writes to the
        /// backup folder, and a restore does the reverse. The package row shows the source and the
        /// file row shows the destination.
        /// </summary>
        private void BackupProject(BackupSettings settings)
        {
            buttonCancel.IsEnabled = true;

            NGBackupConnectorServer serverClient = new NGBackupConnectorServer();
            serverClient.ServerURL = settings.Project.Url;
            serverClient.SystemPassword = settings.Project.SystemPassword;

            NGBackupConnectorFile fileClient = new NGBackupConnectorFile();
            fileClient.Path = settings.Project.BackupFolder;

            switch (settings.BackupIntent)
            {
                case BackupSettings.BackupIntents.Backup:
                    settings.BackupController.Source = serverClient.GetSource();
                    settings.BackupController.Destination = fileClient.GetDestination();
                    textBlockProgressPackage.Text = serverClient.ServerURL;
                    textBlockProgressFile.Text = fileClient.Path;
                    textBlockProgressHeader.Text = (string)FindResource("backupprogress");
                    break;
                case BackupSettings.BackupIntents.Restore:
                    settings.BackupController.Source = fileClient.GetSource();
                    settings.BackupController.Destination = serverClient.GetDestination();
                    textBlockProgressPackage.Text = fileClient.Path;
                    textBlockProgressFile.Text = serverClient.ServerURL;
                    textBlockProgressHeader.Text = (string)FindResource("restoreprogress");
                    break;
            }

            labelBlockProgressFile.Text = (string)FindResource("destination");
            labelBlockProgressPackage.Text = (string)FindResource("source");

            tabControlMain.SelectedItem = tabItemProgress;

            // Same start order as InstallProject: clear the cancel flag, reset the ETA, start the
            // thread, then set OperationIsRunning.
            Thread tThread = new Thread(new ParameterizedThreadStart(RunBackupOperationAsync));
            cancelRequested = false;
            ResetETA();
            tThread.Start(settings);
            OperationIsRunning = true;
        }

        /// <summary>
        /// Body of the backup and restore worker thread. It runs the controller, always detaches
        /// the progress handler, then reports error, cancel or success, in that order.
        /// </summary>
        private void RunBackupOperationAsync(object settings)
        {
            BackupSettings s = settings as BackupSettings;
            Exception error = null;
            s.BackupController.Progress += backupController_Progress;
            // A first update with a total of 0 shows an indeterminate bar and the "connect" text
            // until the controller reports real progress.
            HandleBackupProgess(0, 0, "connect");

            // The same value is passed as both arguments of Run. For a backup it is the opposite
            // of the project's DifferentialBackup setting; a restore always passes true.
            bool skipExisting = true;

            switch (s.BackupIntent)
            {
                case BackupSettings.BackupIntents.Backup:
                    skipExisting = !s.Project.DifferentialBackup;
                    break;
                case BackupSettings.BackupIntents.Restore:
                    skipExisting = true;
                    break;
            }

            try
            {
                s.BackupController.Run(skipExisting, skipExisting);
            }
            catch (Exception e)
            {
                error = e;
            }
            finally
            {
                // The handler is removed whether Run returned or threw, so this controller sends
                // no more callbacks into the window.
                s.BackupController.Progress -= backupController_Progress;
                
            }

            // An exception takes priority over the cancel check; a job that was cancelled and also
            // threw is reported as an error.
            if (error == null)
            {
                if (s.BackupController.Cancelled)
                    HandleOperationCancelled();
                else
                    HandleBackupSuccess(s);
            }
            else
                HandleBackupError(error);
        }


        /// <summary>
        /// Same flow as RunBackupOperationAsync for clone jobs, but Run gets true and the job's
        /// IncludeShopData.
        /// </summary>
        private void RunCloneOperationAsync(object settings)
        {
            CloneSettings s = settings as CloneSettings;
            Exception error = null;
            s.BackupController.Progress += backupController_Progress;
            HandleBackupProgess(0, 0, "connect");

            try
            {
                s.BackupController.Run(true, s.IncludeShopData);
            }
            catch (Exception e)
            {
                error = e;
            }
            finally
            {
                s.BackupController.Progress -= backupController_Progress;

            }

            if (error == null)
            {
                if (s.BackupController.Cancelled)
                    HandleOperationCancelled();
                else
                    HandleCloneSuccess(s);
            }
            else
                HandleCloneError(error);
        }

        /// <summary>
        /// Shared by all three kinds of job. It does not call RunQueue, so a cancel ends a batch.
        /// </summary>
        private void HandleOperationCancelled()
        {
            Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Normal, new Action(delegate ()
            {
                TaskbarItemInfo.ProgressState = TaskbarItemProgressState.None;
                tabControlMain.SelectedItem = tabItemConfig;
                MessageBox.Show((string)FindResource("cancelled"), Title, MessageBoxButton.OK, MessageBoxImage.Warning);
                OperationIsRunning = false;
            }));
        }

        /// <summary>
        /// Runs on the UI thread. It picks the summary by intent; in a batch it records the summary
        /// on the project and moves on to the next job.
        /// </summary>
        private void HandleBackupSuccess(BackupSettings backupSettings)
        {
            Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Normal, new Action(delegate ()
            {
                string summary = "";

                TaskbarItemInfo.ProgressState = TaskbarItemProgressState.None;
                OperationIsRunning = false;

                switch (backupSettings.BackupIntent)
                {
                    case BackupSettings.BackupIntents.Backup:
                        summary = (string)FindResource("backupsuccess");
                        break;
                    case BackupSettings.BackupIntents.Restore:
                        summary = (string)FindResource("restoresuccess");
                        break;
                }

                if (backupSettings.BatchOperation)
                {
                    backupSettings.Project.LastOperationResult = summary;
                    RunQueue();
                }
                else
                {
                    tabControlMain.SelectedItem = tabItemConfig;
                    ShowSuccess((string)FindResource("success"), summary, false);
                }
            }));
        }

        /// <summary>
        /// Clone jobs have no batch flag, so success always opens the success tab, naming the
        /// source and destination projects.
        /// </summary>
        private void HandleCloneSuccess(CloneSettings cloneSettings)
        {
            Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Normal, new Action(delegate ()
            {
                TaskbarItemInfo.ProgressState = TaskbarItemProgressState.None;
                OperationIsRunning = false;
                ShowSuccess((string)FindResource("success"), string.Format((string)Resources["cloneSuccess"], cloneSettings.SourceProject.DisplayCaption, cloneSettings.DestinationProject.DisplayCaption), false);
            }));
        }

        /// <summary>
        /// A site id mismatch from the backup library gets its own warning; all other exceptions go
        /// to NGUI.HandleException.
        /// </summary>
        private void HandleBackupError(Exception ex)
        {
            Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Normal, new Action(delegate ()
            {
                TaskbarItemInfo.ProgressState = TaskbarItemProgressState.None;
                tabControlMain.SelectedItem = tabItemConfig;

                if (ex is NGBackupSiteIdMismatchException)
                    MessageBox.Show((string)FindResource("siteIdMismatch"), Title, MessageBoxButton.OK, MessageBoxImage.Warning);
                else
                    NGUI.HandleException(ex);

                OperationIsRunning = false;
            }));
        }

        /// <summary>
        /// Same handling as HandleBackupError, used for failed clone jobs.
        /// </summary>
        private void HandleCloneError(Exception ex)
        {
            Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Normal, new Action(delegate ()
            {
                TaskbarItemInfo.ProgressState = TaskbarItemProgressState.None;
                tabControlMain.SelectedItem = tabItemConfig;

                if (ex is NGBackupSiteIdMismatchException)
                    MessageBox.Show((string)FindResource("siteIdMismatch"), Title, MessageBoxButton.OK, MessageBoxImage.Warning);
                else
                    NGUI.HandleException(ex);

                OperationIsRunning = false;
            }));
        }

        /// <summary>
        /// Runs on the dispatcher. A total of 0 means the size is unknown yet, so the bar is
        /// indeterminate. The format for resourceId receives the total first and then the current
        /// value.
        /// </summary>
        private void HandleBackupProgess(int total, int current, string resourceId)
        {
            Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Normal, new Action(delegate ()
            {
                if (total != 0)
                {
                    progressBar.Maximum = total;
                    progressBar.Value = current;
                    progressBar.IsIndeterminate = false;
                    TaskbarItemInfo.ProgressState = TaskbarItemProgressState.Normal;
                    TaskbarItemInfo.ProgressValue = (double)current / (double)total;
                }
                else
                {
                    progressBar.IsIndeterminate = true;
                    TaskbarItemInfo.ProgressState = TaskbarItemProgressState.Indeterminate;
                }

                textBlockProgress.Text = string.Format((string)FindResource(resourceId), total, current);
                // With a total of 0 the current value is also 0 in the shown calls, so UpdateETA
                // makes no estimate then.
                UpdateETA(total, current);
            }));
        }

        /// <summary>
        /// Called on the worker thread by the backup controller for each step. It posts the
        /// progress and passes a pending cancel back through the ref flag.
        /// </summary>
        void backupController_Progress(int total, int current, ref bool cancel)
        {
            HandleBackupProgess(total, current, "progress");

            lock (this)
            {
                if (cancelRequested)
                    cancel = true;
            }
        }

        /// <summary>
        /// The confirmation defaults to No. Cancelling is cooperative: the flag only takes effect
        /// at the worker's next progress callback, which then sets its ref cancel.
        /// </summary>
        private void buttonCancel_Click(object sender, RoutedEventArgs e)
        {
            if (MessageBox.Show((string)FindResource("cancelMessage"), (string)FindResource("cancelTitle"), MessageBoxButton.YesNo, MessageBoxImage.Warning, MessageBoxResult.No) == MessageBoxResult.Yes)
            {
                lock (this)
                {
                    buttonCancel.IsEnabled = false;
                    cancelRequested = true;
                }
            }
        }

        /// <summary>
        /// A wipe uploads nothing. Without a template it forces the basic install; with a template
        /// it imports the template again.
        /// </summary>
        private void projectPreview_WipeProject(object sender, RoutedEventArgs e)
        {
            if (MessageBox.Show((string)Resources["confirmWipe"], Title, MessageBoxButton.OKCancel, MessageBoxImage.Warning, MessageBoxResult.Cancel) == MessageBoxResult.OK)
            {
                listBoxProjects.ResetLastOperationResult();

                InstallSettings settings = new InstallSettings();
                settings.Project = projectPreview.Project;
                settings.UploadMode = InstallSettings.UploadModes.NoUpload;
                settings.InstallMode = projectPreview.Project.ProjectTemplate == "" ? InstallSettings.InstallModes.ForceInstall : InstallSettings.InstallModes.InstallTemplate;
                settings.InstallIntent = InstallSettings.InstallIntents.Wipe;
                InstallProject(settings);
            }
        }

        private void projectPreview_RestoreProject(object sender, RoutedEventArgs e)
        {
            // The restore runs only when the dialog returns true.
            if (WindowRestore.Show(projectPreview.Project))
            {
                listBoxProjects.ResetLastOperationResult();
                BackupSettings settings = new BackupSettings();
                settings.Project = projectPreview.Project;
                settings.BackupIntent = BackupSettings.BackupIntents.Restore;
                BackupProject(settings);
            }
        }

        private void projectPreview_ResetAdmin(object sender, RoutedEventArgs e)
        {
            // The whole admin reset happens inside the dialog, so it does not use the progress tab
            // or the queue.
            WindowResetAdmin.Show(projectPreview.Project, this);
        }

        /// <summary>
        /// A system reset uploads only the ngservercoreconfig package, only if newer, and skips the
        /// install step.
        /// </summary>
        private void projectPreview_ResetSystem(object sender, RoutedEventArgs e)
        {
            if (WindowResetSystem.Show(projectPreview.Project, this))
            {
                listBoxProjects.ResetLastOperationResult();

                InstallSettings settings = new InstallSettings();
                settings.Project = projectPreview.Project;
                settings.UploadMode = InstallSettings.UploadModes.UploadIfNewer;
                settings.InstallMode = InstallSettings.InstallModes.NeverInstall;
                settings.PackageIdsToInstall = new string[] { "ngservercoreconfig" };
                settings.InstallIntent = InstallSettings.InstallIntents.ResetSystem;

                InstallProject(settings);
            }
        }

        /// <summary>
        /// The edit prompt uses the list's currently selected project, and only appears when the
        /// last job asked for it.
        /// </summary>
        private void buttonSuccess_Click(object sender, RoutedEventArgs e)
        {
            if (askForEdit && MessageBox.Show(string.Format((string)Resources["editProject"], listBoxProjects.SelectedProject.DisplayCaption), Title, MessageBoxButton.OKCancel, MessageBoxImage.Question) == MessageBoxResult.OK)
                projectPreview.EditProject();

            tabControlMain.SelectedItem = tabItemConfig;
        }

        /// <summary>
        /// Forces the upload, imports the template when the project has one, and offers to edit the
        /// project after success.
        /// </summary>
        private void listBoxProjects_InstallProject(object sender, RoutedEventArgs e)
        {
            listBoxProjects.ResetLastOperationResult();

            InstallSettings settings = new InstallSettings();
            settings.Project = listBoxProjects.SelectedProject;
            settings.UploadMode = InstallSettings.UploadModes.ForceUpload;
            settings.InstallMode = listBoxProjects.SelectedProject.ProjectTemplate == "" ? InstallSettings.InstallModes.InstallIfNecessary : InstallSettings.InstallModes.InstallTemplate;
            settings.InstallIntent = InstallSettings.InstallIntents.Install;
            settings.AskForEdit = true;

            InstallProject(settings);
        }

        private void listBoxProjects_BackupProjects(object sender, RoutedEventArgs e)
        {
            BackupProjects();
        }

        /// <summary>
        /// Builds a backup batch from the selection. If any project lacks server or backup
        /// settings, that project becomes the only selection and a warning is shown. RunQueue is
        /// then never reached, so no backup starts.
        /// </summary>
        private void BackupProjects()
        {
            listBoxProjects.ResetLastOperationResult();

            BatchQueue.Clear();

            foreach (NGProject project in listBoxProjects.SelectedProjects)
            {
                if (!project.ServerComplete || !project.BackupComplete)
                {
                    listBoxProjects.SelectedProjects.Clear();
                    listBoxProjects.SelectedProject = project;
                    MessageBox.Show(string.Format((string)FindResource("incompleteServer"), project.DisplayCaption), Title, MessageBoxButton.OK, MessageBoxImage.Warning);
                    return;
                }
                project.LastOperationResult = "";
                BackupSettings settings = new BackupSettings();
                settings.Project = project;
                settings.BackupIntent = BackupSettings.BackupIntents.Backup;
                settings.BatchOperation = true;
                BatchQueue.Enqueue(settings);
            }

            RunQueue();
        }

        /// <summary>
        /// Starts at most one job. The next one starts only when a batch success handler calls
        /// RunQueue again, so jobs never overlap. An empty queue returns to the config tab.
        /// </summary>
        private void RunQueue()
        {
            if (BatchQueue.Count > 0)
            {
                object o = BatchQueue.Dequeue();

                if (o is BackupSettings)
                    BackupProject(o as BackupSettings);

                if (o is InstallSettings)
                    InstallProject(o as InstallSettings);

                if (o is CloneSettings)
                    CloneProject(o as CloneSettings);
            }
            else
                tabControlMain.SelectedItem = tabItemConfig;
        }

        private void listBoxProjects_UpdateProjects(object sender, RoutedEventArgs e)
        {
            UpdateProjects();
        }

        /// <summary>
        /// Builds an update batch from the selection. Only complete server settings are required.
        /// As in BackupProjects, the first incomplete project stops the batch before anything runs.
        /// </summary>
        private void UpdateProjects()
        {
            if (App.AppPermissionsController.Permissions.Count == 0)
                return;

            listBoxProjects.ResetLastOperationResult();
            BatchQueue.Clear();

            foreach (NGProject project in listBoxProjects.SelectedProjects)
            {
                if (!project.ServerComplete)
                {
                    listBoxProjects.SelectedProjects.Clear();
                    listBoxProjects.SelectedProject = project;
                    MessageBox.Show(string.Format((string)FindResource("incompleteServer"), project.DisplayCaption), Title, MessageBoxButton.OK, MessageBoxImage.Warning);

                    return;
                }

                project.LastOperationResult = "";
                InstallSettings settings = new InstallSettings();
                settings.Project = project;
                settings.UploadMode = InstallSettings.UploadModes.UploadIfNewer;
                settings.InstallMode = InstallSettings.InstallModes.InstallIfNecessary;
                settings.InstallIntent = InstallSettings.InstallIntents.Install;
                settings.BatchOperation = true;
                BatchQueue.Enqueue(settings);
            }

            RunQueue();
        }

        /// <summary>
        /// Reads a 14-character id from a machine-wide registry value. The key path depends on
        /// whether the process is 64-bit, so the 32-bit registry view is read either way. A missing
        /// value, a value of another length, or any read or cast failure returns the same fixed
        /// 14-character fallback.
        /// </summary>
        public string InstallationId
        {
            get
            {
                try
                {
                    string value = (string)Registry.GetValue(Environment.Is64BitProcess ? @"HKEY_LOCAL_MACHINE\SOFTWARE\WOW6432Node\SIQUANDO\Pro 8" : @"HKEY_LOCAL_MACHINE\SOFTWARE\SIQUANDO\Pro 8", @"InstallationID", "");
                    
                    if (string.IsNullOrEmpty(value) || value.Length != 14)
                        return "00000000000001";
                    
                    return value;
                }
                catch (Exception)
                {
                    return "00000000000001";
                }
            }
        }

        /// <summary>
        /// Hides this window while the license tool runs and blocks the UI thread until the tool
        /// exits, then reloads the permissions. The finally block always shows the window again and
        /// offers to update every project, even when the tool failed to start.
        /// </summary>
        private void StartLicenseManager()
        {
            try
            {
                Process p = new Process();
                p.StartInfo = new ProcessStartInfo("LicenseManager.exe");
                p.Start();
                Hide();

                p.WaitForExit();

                UpdatePermissions();
            }
            catch (Exception) { }
            finally
            {
                Show();
                Activate();
                Focus();

                if (NGProjectController.Instance.Projects.Count > 0 && MessageBox.Show((string)Resources["promptforupdate"], Title, MessageBoxButton.OKCancel, MessageBoxImage.Information) == MessageBoxResult.OK)
                {
                    listBoxProjects.SelectAll();
                    UpdateProjects();
                }
            }
        }

        private void listBoxProjects_ManageLicense(object sender, RoutedEventArgs e)
        {
            StartLicenseManager();
        }

        private void warningBarNoLicense_Click(object sender, RoutedEventArgs e)
        {
            StartLicenseManager();
        }

        private void listBoxProjects_UpdateProject(object sender, RoutedEventArgs e)
        {
            UpdateProject();
        }

        /// <summary>
        /// Updates the selected project after a confirmation. It goes through the queue as a batch
        /// job, so the result is shown on the project's LastOperationResult rather than on the
        /// success tab.
        /// </summary>
        private void UpdateProject()
        {
            if (App.AppPermissionsController.Permissions.Count == 0)
                return;

            if (MessageBox.Show((string)Resources["updateProject"], (string)Resources["updateProjectCaption"], MessageBoxButton.OKCancel, MessageBoxImage.Question) == MessageBoxResult.Cancel)
                return;

            listBoxProjects.ResetLastOperationResult();
            BatchQueue.Clear();
            NGProject project = listBoxProjects.SelectedProject;
            project.LastOperationResult = "";
            InstallSettings settings = new InstallSettings();
            settings.Project = project;
            settings.UploadMode = InstallSettings.UploadModes.UploadIfNewer;
            settings.InstallMode = InstallSettings.InstallModes.InstallIfNecessary;
            settings.InstallIntent = InstallSettings.InstallIntents.Install;
            settings.BatchOperation = true;
            BatchQueue.Enqueue(settings);

            RunQueue();
        }

        private void projectPreview_UpdateProject(object sender, RoutedEventArgs e)
        {
            UpdateProject();
        }

        private void listBoxProjects_CloneProject(object sender, CloneProjectEventArgs e)
        {
            CloneProject(e.SourceProject, e.DestinationProject, e.IncludeShopData);
        }

        /// <summary>
        /// Resets the results, queues a single clone job and starts it at once. It returns without
        /// doing anything when no permissions are loaded.
        /// </summary>
        private void CloneProject(NGProject sourceProject, NGProject destinationProject, bool includeShopData)
        {
            if (App.AppPermissionsController.Permissions.Count == 0)
                return;

            listBoxProjects.ResetLastOperationResult();
            BatchQueue.Clear();
            NGProject project = listBoxProjects.SelectedProject;
            project.LastOperationResult = "";

            CloneSettings settings = new CloneSettings();
            settings.SourceProject = sourceProject;
            settings.DestinationProject = destinationProject;
            settings.IncludeShopData = includeShopData;
            BatchQueue.Enqueue(settings);

            RunQueue();
        }

        /// <summary>
        /// Both ends are server connectors, each with its own URL and system password. The source
        /// connector supplies the source and the destination connector supplies the destination.
        /// The start order matches BackupProject.
        /// </summary>
        private void CloneProject(CloneSettings settings)
        {
            buttonCancel.IsEnabled = true;

            NGBackupConnectorServer serverClientSource = new NGBackupConnectorServer();
            serverClientSource.ServerURL = settings.SourceProject.Url;
            serverClientSource.SystemPassword = settings.SourceProject.SystemPassword;

            NGBackupConnectorServer serverClientDestination = new NGBackupConnectorServer();
            serverClientDestination.ServerURL = settings.DestinationProject.Url;
            serverClientDestination.SystemPassword = settings.DestinationProject.SystemPassword;

            settings.BackupController.Source = serverClientSource.GetSource();
            settings.BackupController.Destination = serverClientDestination.GetDestination();
            textBlockProgressPackage.Text = serverClientSource.ServerURL;
            textBlockProgressFile.Text = serverClientDestination.ServerURL;
            textBlockProgressHeader.Text = (string)FindResource("cloning");

            labelBlockProgressFile.Text = (string)FindResource("destination");
            labelBlockProgressPackage.Text = (string)FindResource("source");

            tabControlMain.SelectedItem = tabItemProgress;

            Thread tThread = new Thread(new ParameterizedThreadStart(RunCloneOperationAsync));
            cancelRequested = false;
            ResetETA();
            tThread.Start(settings);
            OperationIsRunning = true;
        }
    }
}
