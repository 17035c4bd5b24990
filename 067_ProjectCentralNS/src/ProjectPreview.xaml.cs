/*
 * Shows either a prompt to add a project or, once a project is set, a panel with that project's
 * actions, and switches between the two whenever the Project property changes. Most buttons do no
 * work themselves. They check the project's completeness flags and, when settings are missing,
 * send the user through WindowAskForSystem and WindowProject; otherwise they raise one of the
 * bubbling routed events so that an ancestor does the work. Editing and conversion instead start
 * external programs that sit next to this assembly, passing the project URL as one quoted
 * argument. The version button loads a receipt file from the server off the UI thread.
 */
using ZalvaRo.UI.Project;
using System;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using System.Windows.Controls;

namespace ProjectCentralNS
{
    using System;
    using System.Linq;
    using System.Text;
    using System.Windows;
    using System.Windows.Controls;
    using System.IO;
    using System.Diagnostics;
    using System.Reflection;
    
    /// <summary>
    /// Preview of a project with its actions.
    /// </summary>
    public partial class ProjectPreview : UserControl
    {
        /// <summary>
        /// Editor and converter executables are looked up next to this assembly; the build makes
        /// one program of each name for 32 and 64 bit alike.
        /// </summary>
        private const string AppFilename = "TalnoLin.exe";
        /// <summary>
        /// Looked up the same way as AppFilename, but only ConvertProject uses it.
        /// </summary>
        private const string ConverterAppFilename = "LegacyImporterApp.exe";

        #region Routed events

        /// <summary>
        /// Constructor.
        /// </summary>
        public ProjectPreview()
        {
            // DataContext is the control itself, so XAML bindings resolve against its own
            // properties. UpdateProjectDisplay is called here because the Project callback does
            // not run for the default null value; without this call, both panels would keep
            // whatever visibility the XAML gives them.
            InitializeComponent();
            DataContext = this;

            UpdateProjectDisplay();
        }

        /// <summary>
        /// Identifies the <see cref="AddProject"/> routed event.
        /// </summary>
        public static readonly RoutedEvent AddProjectRoutedEvent = EventManager.RegisterRoutedEvent("AddProject", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(ProjectPreview));

        /// <summary>
        /// Identifies the <see cref="InstallProject"/> routed event.
        /// </summary>
        public static readonly RoutedEvent InstallProjectRoutedEvent = EventManager.RegisterRoutedEvent("InstallProject", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(ProjectPreview));

        /// <summary>
        /// Identifies the <see cref="WipeProject"/> routed event.
        /// </summary>
        public static readonly RoutedEvent WipeProjectRoutedEvent = EventManager.RegisterRoutedEvent("WipeProject", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(ProjectPreview));

        /// <summary>
        /// Identifies the <see cref="BackupProject"/> routed event.
        /// </summary>
        public static readonly RoutedEvent BackupProjectRoutedEvent = EventManager.RegisterRoutedEvent("BackupProject", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(ProjectPreview));

        /// <summary>
        /// Identifies the <see cref="RestoreProject"/> routed event.
        /// </summary>
        public static readonly RoutedEvent RestoreProjectRoutedEvent = EventManager.RegisterRoutedEvent("RestoreProject", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(ProjectPreview));

        /// <summary>
        /// Identifies the <see cref="ResetAdmin"/> routed event.
        /// </summary>
        public static readonly RoutedEvent ResetAdminRoutedEvent = EventManager.RegisterRoutedEvent("ResetAdmin", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(ProjectPreview));

        /// <summary>
        /// Identifies the <see cref="ResetSystem"/> routed event.
        /// </summary>
        public static readonly RoutedEvent ResetSystemRoutedEvent = EventManager.RegisterRoutedEvent("ResetSystem", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(ProjectPreview));

        /// <summary>
        /// Identifies the <see cref="UpdateProject"/> routed event.
        /// </summary>
        public static readonly RoutedEvent UpdateProjectRoutedEvent = EventManager.RegisterRoutedEvent("UpdateProject", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(ProjectPreview));


        /// <summary>
        /// Occurs when clicked on the add project button.
        /// </summary>
        public event RoutedEventHandler AddProject
        {
            // Each accessor pair forwards to the routed event system, so handlers can be attached
            // here or on any ancestor, since all these events bubble.
            add { AddHandler(AddProjectRoutedEvent, value); }
            remove { RemoveHandler(AddProjectRoutedEvent, value); }
        }

        /// <summary>
        /// Occurs when clicked to install the project.
        /// </summary>
        public event RoutedEventHandler InstallProject
        {
            add { AddHandler(InstallProjectRoutedEvent, value); }
            remove { RemoveHandler(InstallProjectRoutedEvent, value); }
        }

        /// <summary>
        /// Occurs when clicked to wipe the project.
        /// </summary>
        public event RoutedEventHandler WipeProject
        {
            add { AddHandler(WipeProjectRoutedEvent, value); }
            remove { RemoveHandler(WipeProjectRoutedEvent, value); }
        }

        /// <summary>
        /// Occurs when clicked to back up the project.
        /// </summary>
        public event RoutedEventHandler BackupProject
        {
            add { AddHandler(BackupProjectRoutedEvent, value); }
            remove { RemoveHandler(BackupProjectRoutedEvent, value); }
        }

        /// <summary>
        /// Occurs when clicked to restore the project.
        /// </summary>
        public event RoutedEventHandler RestoreProject
        {
            add { AddHandler(RestoreProjectRoutedEvent, value); }
            remove { RemoveHandler(RestoreProjectRoutedEvent, value); }
        }

        /// <summary>
        /// Occurs when users reset the admin password.
        /// </summary>
        public event RoutedEventHandler ResetAdmin
        {
            add { AddHandler(ResetAdminRoutedEvent, value); }
            remove { RemoveHandler(ResetAdminRoutedEvent, value); }
        }

        /// <summary>
        /// Occurs when the system should be erased completely.
        /// </summary>
        public event RoutedEventHandler ResetSystem
        {
            add { AddHandler(ResetSystemRoutedEvent, value); }
            remove { RemoveHandler(ResetSystemRoutedEvent, value); }
        }

        /// <summary>
        /// Occurs when the project settings have been changed and should be updated in the backend.
        /// </summary>
        public event RoutedEventHandler UpdateProject
        {
            add { AddHandler(UpdateProjectRoutedEvent, value); }
            remove { RemoveHandler(UpdateProjectRoutedEvent, value); }
        }
        #endregion // Routed events

        #region Properties

        #region Common Properties

        /// <summary>
        /// Gets or sets the displayed project.
        /// </summary>
        [System.ComponentModel.Category("Common Properties")]
        public NGProject Project
        {
            // Setting a new value runs the registered callback, which calls UpdateProjectDisplay;
            // setting the same value again does not.
            get { return (NGProject)GetValue(ProjectProperty); }
            set { SetValue(ProjectProperty, value); }
        }

        // Using a DependencyProperty as the backing store for Project.  This enables animation, styling, binding, etc...
        public static readonly DependencyProperty ProjectProperty =
            DependencyProperty.Register("Project", typeof(NGProject), typeof(ProjectPreview), new UIPropertyMetadata(null, (s, e) =>
            {
                (s as ProjectPreview).UpdateProjectDisplay();
            }));

        #endregion // Common Properties

        #endregion // Properties

        #region Event handling

        #region GUI event handling

        /// <summary>
        /// Updates the display properties to show the current project.
        /// </summary>
        private void UpdateProjectDisplay()
        {
            // Exactly one of the two panels is visible: null shows stackPanelNew and collapses
            // gridEdit, and any project does the reverse.
            if (Project == null)
            {
                stackPanelNew.Visibility = Visibility.Visible;
                gridEdit.Visibility = Visibility.Collapsed;
            }
            else
            {
                stackPanelNew.Visibility = Visibility.Collapsed;
                gridEdit.Visibility = Visibility.Visible;
            }
        }

        private void ViewProjectInBrowser()
        {
            // With no project set, the click does nothing.
            if (Project != null)
            {
                ZalvaRo.UI.NGUI.OpenUrl(Project.Url);
            }
        }


        private void buttonAdd_Click(object sender, RoutedEventArgs e)
        {
            RaiseEvent(new RoutedEventArgs(AddProjectRoutedEvent));
        }

        private void buttonViewInBrowser_Click(object sender, RoutedEventArgs e)
        {
            ViewProjectInBrowser();
        }

        private void buttonCommonSettings_Click(object sender, RoutedEventArgs e)
        {
            // The system prompt must return true before the settings window opens. UpdateProject
            // is raised only when the Common tab dialog also returns true, so the backend hears
            // only of accepted changes.
            if (WindowAskForSystem.Show(Project, this))
            {
                if (WindowProject.Show(Project, WindowProject.Tabs.Common, this))
                {
                    RaiseEvent(new RoutedEventArgs(UpdateProjectRoutedEvent, this));
                }
            }
        }

        private void PreviewImage_CreatePreview(object sender, RoutedEventArgs e)
        {
            WindowCreatePreview.Show(Project, this);
        }

        private void buttonServerSettings_Click(object sender, RoutedEventArgs e)
        {
            if (WindowAskForSystem.Show(Project, this))
            {
                if (WindowProject.Show(Project, WindowProject.Tabs.FTP, this))
                {
                    RaiseEvent(new RoutedEventArgs(UpdateProjectRoutedEvent, this));
                }
            }
        }

        private void buttonBackupSettings_Click(object sender, RoutedEventArgs e)
        {
            if (WindowAskForSystem.Show(Project, this))
            {
                // Unlike the common and server settings, this dialog's result is ignored and no
                // UpdateProject event is raised.
                WindowProject.Show(Project, WindowProject.Tabs.Backup, this);
            }
        }

        private void Backup()
        {
            // A backup needs both server and backup settings. If either is missing, the user sees
            // the missingConfig text titled with the backup button's caption. OK leads through
            // WindowAskForSystem to the first incomplete settings tab, while Cancel or a failed
            // system prompt ends without raising BackupProject.
            if (!Project.ServerComplete || !Project.BackupComplete)
            {
                MessageBoxResult messageBoxResult = MessageBox.Show((string)FindResource("missingConfig"), buttonBackup.Content.ToString(), MessageBoxButton.OKCancel, MessageBoxImage.Exclamation);
                if (messageBoxResult == MessageBoxResult.OK)
                {
                    if (WindowAskForSystem.Show(Project, this))
                    {
                        CompleteServerSettings();
                    }
                }
            }
            else
            {
                RaiseEvent(new RoutedEventArgs(BackupProjectRoutedEvent, this));
            }
        }

        private void CompleteServerSettings()
        {
            // Picks the first incomplete section in the order FTP, Database, Users, Backup, and
            // falls back to Common when all are complete. For example, with FTP done and Database
            // missing, the Database tab opens. The dialog's result is ignored, so completing
            // settings here starts no action and the user has to click the original button again.
            WindowProject.Tabs selectedTab = WindowProject.Tabs.Common;
            if (!Project.FTPComplete)
            {
                selectedTab = WindowProject.Tabs.FTP;
            }
            else if (!Project.DatabaseComplete)
            {
                selectedTab = WindowProject.Tabs.Database;
            }
            else if (!Project.UsersComplete)
            {
                selectedTab = WindowProject.Tabs.Users;
            }
            else if (!Project.BackupComplete)
            {
                selectedTab = WindowProject.Tabs.Backup;
            }
            WindowProject.Show(Project, selectedTab, this);
        }

        private void buttonBackup_Click(object sender, RoutedEventArgs e)
        {
            Backup();
        }

        private void Restore()
        {
            // Same completeness check as Backup, but even with complete settings the system prompt
            // must succeed before RestoreProject is raised; this event is raised without passing
            // this as source.
            if (!Project.ServerComplete || !Project.BackupComplete)
            {
                MessageBoxResult messageBoxResult = MessageBox.Show((string)FindResource("missingConfig"), buttonBackup.Content.ToString(), MessageBoxButton.OKCancel, MessageBoxImage.Exclamation);
                if (messageBoxResult == MessageBoxResult.OK)
                {
                    if (WindowAskForSystem.Show(Project, this))
                    {
                        CompleteServerSettings();
                    }
                }
            }
            else
            {
                if (WindowAskForSystem.Show(Project, this))
                {
                    RaiseEvent(new RoutedEventArgs(RestoreProjectRoutedEvent));
                }
            }
        }
        private void buttonRestore_Click(object sender, RoutedEventArgs e)
        {
            Restore();
        }

        private void Install()
        {
            // Install needs only the server settings, not the backup ones, and raises
            // InstallProject without a further system prompt.
            if (!Project.ServerComplete)
            {
                MessageBoxResult messageBoxResult = MessageBox.Show((string)FindResource("missingConfig"), buttonBackup.Content.ToString(), MessageBoxButton.OKCancel, MessageBoxImage.Exclamation);
                if (messageBoxResult == MessageBoxResult.OK)
                {
                    if (WindowAskForSystem.Show(Project, this))
                    {
                        CompleteServerSettings();
                    }
                }
            }
            else {
                RaiseEvent(new RoutedEventArgs(InstallProjectRoutedEvent, this));
            }
        }

        private void buttonInstall_Click(object sender, RoutedEventArgs e)
        {
            Install();
        }

        private void Wipe()
        {
            // Wipe makes the same check as Install but, like Restore, asks for the system once
            // more before raising WipeProject.
            if (!Project.ServerComplete)
            {
                MessageBoxResult messageBoxResult = MessageBox.Show((string)FindResource("missingConfig"), buttonBackup.Content.ToString(), MessageBoxButton.OKCancel, MessageBoxImage.Exclamation);
                if (messageBoxResult == MessageBoxResult.OK)
                {
                    if (WindowAskForSystem.Show(Project, this))
                    {
                        CompleteServerSettings();
                    }
                }
            }
            else
            {
                if (WindowAskForSystem.Show(Project, this))
                {
                    RaiseEvent(new RoutedEventArgs(WipeProjectRoutedEvent, this));
                }
            }
        }

        private void buttonWipe_Click(object sender, RoutedEventArgs e)
        {
            Wipe();
        }    

        private void buttonResetAdmin_Click(object sender, RoutedEventArgs e)
        {
            // Raised directly, with no completeness check or system prompt in this control.
            RaiseEvent(new RoutedEventArgs(ResetAdminRoutedEvent, this));
        }

        private void buttonResetSystem_Click(object sender, RoutedEventArgs e)
        {
            RaiseEvent(new RoutedEventArgs(ResetSystemRoutedEvent, this));
        }

        public void EditProject()
        {
            // The executable is looked up in the directory of the assembly containing this code,
            // not in the working directory. If it is absent, nothing happens and no message is
            // shown.
            string filename = Path.Combine(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location), AppFilename);
            if (File.Exists(filename))
            {
                Process.Start(filename, QuoteArgument(Project.Url));
            }

        }

        public void ConvertProject()
        {
            // All projects are saved before the converter is looked up, so the save happens even
            // when the converter file is missing.
            NGProjectController.Instance.SaveProjects();
            string filename = Path.Combine(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location), ConverterAppFilename);
            if (File.Exists(filename))
            {
                // pass the url as a command line argument
                Process.Start(filename, QuoteArgument(Project.Url));
            }

        }

        /// <summary>
        /// Quotes a value so that it is passed as a single command line argument.
        /// </summary>
        private static string QuoteArgument(string argument)
        {
            // Null or empty values are returned as they are, without quotes.
            if (string.IsNullOrEmpty(argument))
            {
                return argument;
            }
            // Follows the usual Windows command line rules, under which backslashes are special
            // only right before a quote. A run of n backslashes before a quote becomes 2n+1
            // backslashes and then the quote, so a\"b is written as a\\\"b inside the surrounding
            // quotes; elsewhere, runs of backslashes pass through unchanged.
            StringBuilder builder = new StringBuilder("\"");
            int backslashes = 0;
            foreach (char c in argument)
            {
                if (c == '\\')
                {
                    // Backslashes are held back until the next character shows whether they stand
                    // before a quote.
                    backslashes++;
                    continue;
                }
                if (c == '"')
                {
                    builder.Append('\\', backslashes * 2 + 1);
                }
                else
                {
                    builder.Append('\\', backslashes);
                }
                builder.Append(c);
                backslashes = 0;
            }
            // Trailing backslashes are doubled so the closing quote is not escaped: C:\dir\
            // becomes "C:\dir\\", which parses back to C:\dir\.
            builder.Append('\\', backslashes * 2);
            builder.Append('"');
            return builder.ToString();
        }

        private void buttonEdit_Click(object sender, RoutedEventArgs e)
        {
            EditProject();
        }

        private void buttonConvert_Click(object sender, RoutedEventArgs e)
        {
            ConvertProject();
        }

        private async void buttonVersion_Click(object sender, RoutedEventArgs e)
        {
            // Disabled during the request so a second click cannot start another load; it is
            // re-enabled on both success and failure.
            buttonVersion.IsEnabled = false;

            // The receipt path is appended to the project URL with forward slashes.
            string url = ZalvaRo.NG.CombinePathsUnix(Project.Url, "receipts/ngservercore.xml");
            try
            {
                // Loading and parsing run on a worker thread, and the await resumes on the UI
                // thread, so the button and window can be touched afterwards. A missing version
                // element causes a NullReferenceException and an unparsable value makes
                // Version.Parse throw; both end in the catch.
                Version version = await Task<Version>.Run(() => Version.Parse(ZalvaRo.NG.LoadDocumentFromServer(url).Root.Element("version").Value));
                buttonVersion.IsEnabled = true;
                WindowServerVersion.Show(version, url, this);
            }
            catch (Exception ex)
            {
                // Any failure, whether from the network, the XML or the parse, goes to the shared
                // exception handler after the button is re-enabled.
                buttonVersion.IsEnabled = true;
                ZalvaRo.UI.NGUI.HandleException(ex);
            }
        }

        #endregion // GUI event handling


        #endregion // Event handling
    }
}
