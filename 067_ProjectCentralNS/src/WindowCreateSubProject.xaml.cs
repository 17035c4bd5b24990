/*
 * Lets the user derive a sub-project from an existing project: it pre-fills URL, upload base URL,
 * database schema and table prefix from the parent, checks the edited values, and builds a
 * modified clone. Window_Loaded fills the controls, the OK button runs Accept, which validates and
 * then builds the clone, and the static Show methods return that clone only when the dialog closes
 * with a true result. Validate compares the entries against every project held by
 * NGProjectController, and the connector from GetFtpConnector lets the user browse for an upload
 * base URL with the parent's connection settings.
 */
using System;
using System.IO;
using System.Security.Cryptography.X509Certificates;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using NGUpload.ConnectorFTP;
using NGUpload.ConnectorSFTP;
using NGUpload.ConnectorFile;
using ZalvaRo;
using ZalvaRo.UI;
using ZalvaRo.UI.Project;

namespace ProjectCentralNS
{
    /// <summary>
    /// Interaction logic for WindowCreateSubProject.xaml
    /// </summary>
    public partial class WindowCreateSubProject : Window
    {

        /// <summary>
        /// Parent project supplied by the caller; it is read here and never assigned to.
        /// </summary>
        private NGProject project;
        /// <summary>
        /// Stays null until ReadFromControls runs after a successful validation, which is why Show
        /// returns null on cancel.
        /// </summary>
        private NGProject subProject;


        public WindowCreateSubProject(NGProject project)
        {
            this.project = project;

            InitializeComponent();
        }

        /// <summary>
        /// Returns the new sub-project, or null if the dialog was closed any other way than through
        /// a successful OK.
        /// </summary>
        public static NGProject Show(NGProject project)
        {
            WindowCreateSubProject w = new WindowCreateSubProject(project);
            w.WindowStartupLocation = WindowStartupLocation.CenterScreen;
            if (w.ShowDialog() == true)
            {
                return w.subProject;
            }
            return null;
        }

        public static NGProject Show(NGProject project, Window owner)
        {
            WindowCreateSubProject w = new WindowCreateSubProject(project);
            w.Owner = owner;
            w.WindowStartupLocation = WindowStartupLocation.CenterOwner;
            if (w.ShowDialog() == true)
            {
                return w.subProject;
            }
            return null;
        }

        /// <summary>
        /// Finds the window that contains the control and uses it as owner, so the dialog centres
        /// on that window.
        /// </summary>
        public static NGProject ShowWindow(NGProject project, Control owner)
        {
            return Show(project, NGUI.GetParentWindow(owner));
        }

        private bool Accept()
        {
            if (Validate())
            {
                ReadFromControls();
                return true;
            }
            return false;
        }

        private void WriteToControls()
        {
            // The controls start out with the parent's values, so if the parent is in the project
            // list the user must change the URL, the database pair and the upload target before
            // Validate accepts them.
            this.textBoxURL.Text = project.Url;
            this.textBoxFTPBaseURL.Text = project.FTPBaseUrl;
            this.textBoxDatabase.Text = project.DatabaseSchema;
            this.textBoxTablePrefix.Text = project.DatabaseTablePrefix;
            // The current text of the description and of the title is used as the format string
            // and the parent's caption is filled in, so this must run only once, on Loaded.
            this.textBlockDescription.Text = string.Format(textBlockDescription.Text, project.DisplayCaption);
            this.Title = string.Format(this.Title, project.DisplayCaption);
        }

        private void ReadFromControls()
        {
            this.subProject = project.Clone(); // * IMPORTANT * we must work on a copy of the original project !!
            this.subProject.Url = this.textBoxURL.Text;
            this.subProject.FTPBaseUrl = this.textBoxFTPBaseURL.Text;
            this.subProject.DatabaseSchema = this.textBoxDatabase.Text;
            this.subProject.DatabaseTablePrefix = this.textBoxTablePrefix.Text;
            // The clone gets an empty backup folder and a fresh local id, so it does not share
            // either with the parent.
            this.subProject.BackupFolder = "";
            this.subProject.Id = NG.CreateLocalUIDLong();
            // When the parent caption is empty, the clone keeps the empty caption it inherited
            // instead of getting the formatted resource text.
            if (project.Caption != "")
            {
                this.subProject.Caption = string.Format((string)FindResource("caption"), project.Caption);
            }
            // The summary records the moment OK was accepted, formatted through the "summary"
            // resource.
            this.subProject.Summary = string.Format((string)FindResource("summary"), DateTime.Now);
            // The preview image is copied under a new short UID name, so each project owns its own
            // file in the store; if the source file is missing, the clone keeps the parent's
            // preview name.
            if (project.Preview != "")
            {
                string sourcePath = NG.CombinePathsWindows(NGProjectController.Instance.ProjectStoreFolder, project.Preview);
                if (File.Exists(sourcePath))
                {
                    subProject.Preview = NG.CreateLocalUIDShort() + ".jpg";
                    string destPath = NG.CombinePathsWindows(NGProjectController.Instance.ProjectStoreFolder, subProject.Preview);
                    // Overwrite is allowed, and an I/O error here propagates out of the OK handler
                    // before DialogResult is set.
                    File.Copy(sourcePath, destPath, true);
                }
            }
        }

        private bool Validate()
        {
            // ValidateUrl also normalises the text box, so the duplicate check below compares the
            // normalised URL.
            if (!ValidateUrl())
            {
                this.textBoxURL.Focus();
                MessageBox.Show((string)FindResource("emptyURL"), Title, MessageBoxButton.OK, MessageBoxImage.Warning);
                return false;
            }
            // An empty table prefix is allowed; only the schema is required.
            if (textBoxDatabase.Text == "")
            {
                this.textBoxDatabase.Focus();
                MessageBox.Show((string)FindResource("emptyDatabase"), Title, MessageBoxButton.OK, MessageBoxImage.Warning);
                return false;
            }
            // The first conflict found ends validation: that field is focused and selected, a
            // warning names the conflicting project, and false is returned.
            foreach (NGProject p in NGProjectController.Instance.Projects)
            {
                if (p.Url == this.textBoxURL.Text)
                {
                    this.textBoxURL.Focus();
                    this.textBoxURL.SelectAll();
                    MessageBox.Show(string.Format((string)FindResource("duplicateURL"), this.textBoxURL.Text, p.DisplayCaption), Title, MessageBoxButton.OK, MessageBoxImage.Warning);
                    return false;
                }
                // Two projects clash only when the schema and the table prefix are both equal, so
                // one schema can hold several projects with different prefixes.
                if (p.DatabaseSchema == this.textBoxDatabase.Text && p.DatabaseTablePrefix == this.textBoxTablePrefix.Text)
                {
                    this.textBoxDatabase.Focus();
                    this.textBoxDatabase.SelectAll();
                    MessageBox.Show(string.Format((string)FindResource("duplicateDatabase"), p.DisplayCaption), Title, MessageBoxButton.OK, MessageBoxImage.Warning);
                    return false;
                }
                // An upload target counts as a duplicate when the base URL, host and login all
                // match, using the parent's host and login because only the base URL can be edited
                // here.
                if (p.FTPBaseUrl == this.textBoxFTPBaseURL.Text && p.FTPHostName == this.project.FTPHostName && p.FTPLogin == this.project.FTPLogin)
                {
                    this.textBoxFTPBaseURL.Focus();
                    this.textBoxFTPBaseURL.SelectAll();
                    MessageBox.Show(string.Format((string)FindResource("duplicateFTP"), p.DisplayCaption), Title, MessageBoxButton.OK, MessageBoxImage.Warning);
                    return false;
                }
            }
            return true;
        }

        private void SelectBaseURL()
        {
            // A null result from the connector leaves the current base URL unchanged.
            string selected = GetFtpConnector().SelectBaseURL(this);
            if (selected != null)
            {
                this.textBoxFTPBaseURL.Text = selected;
            }
        }

        private bool ValidateUrl()
        {
            // After NGUI.ValidateURL, a non-empty result without a trailing slash gets one
            // appended, so "abc" becomes "abc/"; an empty result makes the method return false.
            this.textBoxURL.Text = NGUI.ValidateURL(this.textBoxURL.Text);
            if (this.textBoxURL.Text != "" && this.textBoxURL.Text.EndsWith("/") == false)
            {
                this.textBoxURL.Text += "/";
            }
            return this.textBoxURL.Text != "";
        }

        private NGUpload.IUploadDestination GetFtpConnector()
        {
            // Picks the connector type from the parent's connection mode and seeds it with the
            // base URL currently typed, so browsing starts from that location.
            if (this.project.FTPConnectionType == NGProject.ConnectionModes.SSHFTP)
            {
                var connector = new UploadDestinationSFTP();
                connector.Hostname = this.project.FTPHostName;
                connector.Port = this.project.FTPPort;
                connector.Login = this.project.FTPLogin;
                connector.Password = this.project.FTPPassword;
                connector.BaseUrl = this.textBoxFTPBaseURL.Text;
                return connector;
            }
            // The file-system connector needs only the base URL, since host, port and credentials
            // do not apply.
            if (this.project.FTPConnectionType == NGProject.ConnectionModes.FileSystem)
            {
                var connector = new UploadDestinationFile();
                connector.BaseUrl = this.textBoxFTPBaseURL.Text;
                return connector;
            }
            else
            {
                var connector = new UploadDestinationFTP();
                connector.Hostname = this.project.FTPHostName;
                connector.Port = this.project.FTPPort;
                connector.Login = this.project.FTPLogin;
                connector.Password = this.project.FTPPassword;
                connector.BaseUrl = this.textBoxFTPBaseURL.Text;
                // SSL implicit and explicit are mapped one to one; any other mode uses a standard
                // FTP connection.
                switch (this.project.FTPConnectionType)
                {
                    case NGProject.ConnectionModes.SSLImplicit:
                        connector.ConnectionMode = UploadDestinationFTP.ConnectionModes.SSLImplicit;
                        break;
                    case NGProject.ConnectionModes.SSLExplicit:
                        connector.ConnectionMode = UploadDestinationFTP.ConnectionModes.SSLExplicit;
                        break;
                    default:
                        connector.ConnectionMode = UploadDestinationFTP.ConnectionModes.Standard;
                        break;
                }
                connector.Passive = this.project.FTPPassive;
                return connector;
            }
        }

        private void CommandBindingHelp_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            NGUI.ShowHelpForWindow(App.HelpFile, this);
        }

        private void buttonSelectBaseURL_Click(object sender, RoutedEventArgs e)
        {
            SelectBaseURL();
        }

        private void textBoxURL_LostFocus(object sender, RoutedEventArgs e)
        {
            ValidateUrl();
        }

        private void textBoxURL_Click(object sender, RoutedEventArgs e)
        {
            // The URL is opened only when it is not empty after normalising.
            if (ValidateUrl())
            {
                NGUI.OpenUrl(this.textBoxURL.Text);
            }
        }

        private void buttonCancel_Click(object sender, RoutedEventArgs e)
        {
        }

        private void buttonOK_Click(object sender, RoutedEventArgs e)
        {
            if (Accept())
            {
                // Setting DialogResult closes the modal dialog, and Show then returns subProject.
                this.DialogResult = true;
            }
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            WriteToControls();
        }

    }
}
