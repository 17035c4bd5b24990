/*
 * A modal login dialog that takes a server URL, login and password and passes them to
 * NGSessionController.BeginLogin. It closes with DialogResult true once the success callback
 * stores the session, which StartSession then returns. The URL combo box lists the recent projects
 * loaded in the constructor, and choosing an entry fills in its stored credentials. While a login
 * is pending, LockedForUpdate disables the inputs and blocks closing; the failure callback unlocks
 * them and reacts by exception type, which may mean retrying with session capture or launching the
 * project manager. When the three-argument constructor gets a non-empty URL, login and password,
 * Window_Loaded starts the login by itself and the success path skips recording the URL and
 * credentials.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Diagnostics;
using System.Windows;
using System.Windows.Controls;
using ZalvaRo.UI.Project;
using System.ComponentModel;
using System.Collections.ObjectModel;
using System.IO;
using System.Windows.Input;
using System.Media;

namespace ZalvaRo.UI
{
    public partial class WindowLogin : Window
    {
        /// <summary>
        /// Set from the constructor argument; the login itself reads the combo box text, not this
        /// field.
        /// </summary>
        string serverURL;
        NGSession session;
        /// <summary>
        /// True only when the constructor got a non-empty URL, login and password; it makes
        /// Window_Loaded log in at once and makes LoginDoneCallback skip the recent-URL and
        /// credential updates.
        /// </summary>
        bool autologin;
        /// <summary>
        /// Built once in the constructor as a new collection from the controller's recent list and
        /// bound to the combo box, so later changes to the controller's list do not appear in it.
        /// </summary>
        ObservableCollection<NGRecentProject> recentProjects;

        #region Event handler
        private void CommandBindingHelp_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            NGUI.ShowHelpForWindow(this, false);
        }
        #endregion

        #region Properties
        /// <summary>
        /// Null until LoginDoneCallback runs, so it holds a session only after the dialog closed
        /// with true.
        /// </summary>
        public NGSession Session { get { return session; } }

        /// <summary>
        /// The project manager executable, looked up beside this assembly; the build makes one
        /// program of that name for 32 and 64 bit alike.
        /// </summary>
        private string PathToProjectCentral
        {
            get
            {
                return Path.Combine(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location), "ProjectCentral.exe");
            }
        }
        #endregion

        #region Logic
        /// <summary>
        /// The getter reads the locked state from textBoxLogin alone, so the setter must keep that
        /// box in step with the other controls. Setting true shows the wait label and hides both
        /// error labels; setting false only hides the wait label, so an error label shown after
        /// unlocking stays visible.
        /// </summary>
        bool LockedForUpdate
        {
            get { return !textBoxLogin.IsEnabled; }
            set
            {
                textBoxLogin.IsEnabled = !value;
                passwordBoxPassword.IsEnabled = !value;
                buttonCancel.IsEnabled = !value;
                buttonLogin.IsEnabled = !value;
                buttonNew.IsEnabled = !value;
                comboBoxPreviousServerURLs.IsEnabled = !value;
                if (value)
                {
                    waitLabel.Visibility = Visibility.Visible;
                    wrongCredentialsLabel.Visibility = Visibility.Collapsed;
                    missingServerURLLabel.Visibility = Visibility.Collapsed;
                }
                else
                    waitLabel.Visibility = Visibility.Collapsed;
            }
        }
        #endregion

        #region Construction
        /// <summary>
        /// Holds the setup shared by the public constructors, which chain through this(), so
        /// InitializeComponent runs before any control is touched.
        /// </summary>
        WindowLogin()
        {
            InitializeComponent();
            // Uses the "versionexp" resource format when an expiration date exists and "version"
            // otherwise; arguments {0} to {3} are the assembly version parts and {4} is the
            // expiration date.
            textBlockVersion.Text = string.Format((string)FindResource(NGSessionController.ExpirationDate == null ? "version" : "versionexp"),
                Assembly.GetExecutingAssembly().GetName().Version.Major,
                Assembly.GetExecutingAssembly().GetName().Version.Minor,
                Assembly.GetExecutingAssembly().GetName().Version.Build.ToString(),
                Assembly.GetExecutingAssembly().GetName().Version.Revision.ToString(),
                NGSessionController.ExpirationDate);
            if (Environment.Is64BitProcess) textBlockVersion.Text += " (64 Bit)";

            // Projects and recent projects are loaded before the combo box is bound, so the list
            // shows the stored URLs and SetStoredCredentials can find them later.
            NGProjectController.Instance.LoadProjects();
            NGProjectController.Instance.LoadRecentProjects();
            recentProjects = new ObservableCollection<NGRecentProject>(NGProjectController.Instance.RecentProjects);
            comboBoxPreviousServerURLs.ItemsSource = recentProjects;

            // The create-new button is shown only if the project manager executable exists next to
            // this assembly; otherwise the span that mentions it is removed from the welcome text.
            if (File.Exists(PathToProjectCentral))
            {
                buttonNew.Visibility = Visibility.Visible;
            }
            else
            {
                textBlockWelcome.Inlines.Remove(spanNew);
            }
        }

        /// <summary>
        /// Empty login and password keep autologin false, so the dialog waits for the user.
        /// </summary>
        public WindowLogin(string serverURL) : this(serverURL, "", "")
        {
        }

        public WindowLogin(string serverURL, string defaultLogin, string defaultPassword)
            : this()
        {
            this.serverURL = serverURL;

            textBoxLogin.Text = defaultLogin;
            passwordBoxPassword.Password = defaultPassword;
            comboBoxPreviousServerURLs.Text = serverURL;

            if (!string.IsNullOrEmpty(serverURL) && !string.IsNullOrEmpty(defaultLogin) && !string.IsNullOrEmpty(defaultPassword))
            {
                autologin = true;
            }
        }
        #endregion

        #region Public methods
        /// <summary>
        /// Opens the login modal window and waits for a new connection to the serverURL.
        /// </summary>
        /// <param name="serverURL">The URL of the server to log in</param>
        /// <returns>the session or null if the user cancelled the login window</returns>
        public static NGSession StartSession(string serverURL, string defaultLogin, string defaultPassword)
        {
            WindowLogin wlogin = new WindowLogin(serverURL, defaultLogin, defaultPassword);
            // ShowDialog returns true only after DialogResult was set true, which here happens
            // only in LoginDoneCallback; any other way of closing yields null.
            if (wlogin.ShowDialog() == true)
                return wlogin.Session;
            return null;
        }

        /// <summary>
        /// Opens the login modal window and waits for a new connection to the serverURL.
        /// </summary>
        /// <param name="serverURL">The URL of the server to log in</param>
        /// <returns>the session or null if the user cancelled the login window</returns>
        public static NGSession StartSession(string serverURL)
        {
            // Empty credentials mean autologin stays off.
            return StartSession(serverURL, "", "");
        }
        #endregion

        #region Private methods
        private void buttonLogin_Click(object sender, RoutedEventArgs e)
        {
            DoLogin(false);
        }

        /// <summary>
        /// captureSession is false on a normal attempt and true only on the retry after the user
        /// agrees to take over an existing login. The URL is normalized before the empty check, so
        /// the result of ValidateURL decides whether it counts as missing. BeginLogin reports back
        /// through LoginDoneCallback on success or through the lambda on failure.
        /// </summary>
        void DoLogin(bool captureSession)
        {
            missingServerURLLabel.Visibility = Visibility.Collapsed;
            wrongCredentialsLabel.Visibility = Visibility.Collapsed;
            ValidateUrlBox();

            if (comboBoxPreviousServerURLs.Text == string.Empty)
            {
                missingServerURLLabel.Visibility = Visibility.Visible;
                return;
            }

            // Locking disables the inputs and blocks closing until one of the two callbacks
            // unlocks again.
            LockedForUpdate = true;
            NGSessionController.BeginLogin(comboBoxPreviousServerURLs.Text, textBoxLogin.Text, passwordBoxPassword.Password, captureSession, LoginDoneCallback, ex =>
            {
                // Unlocking first leaves the form usable in every failure branch; the recursive
                // DoLogin below locks it again.
                LockedForUpdate = false;
                // On wrong credentials the login text is selected so the user can retype it at
                // once.
                if (ex is NGRestIllegalCredentialsException)
                {
                    SystemSounds.Exclamation.Play();
                    wrongCredentialsLabel.Visibility = Visibility.Visible;
                    textBoxLogin.Focus();
                    textBoxLogin.SelectAll();
                }
                else if (ex is NGRestAlreadyLoggedInException)
                {
                    // Asks whether to take over the other session; the default is No, and Yes
                    // retries with captureSession true.
                    var x = ex as NGRestAlreadyLoggedInException;
                    if (MessageBox.Show(string.Format((string)FindResource("alreadyLoggedIn"), x.Login), Title, MessageBoxButton.YesNo, MessageBoxImage.Error, MessageBoxResult.No) == MessageBoxResult.Yes)
                        DoLogin(true);
                }
                else if (ex is NGRestServerVersionException && buttonNew.Visibility == Visibility.Visible)
                {
                    // The version mismatch is handled here only when the project manager exists
                    // (buttonNew visible); otherwise it falls through to the generic handler. OK
                    // launches the manager with the update prompt, which closes this dialog with
                    // false.
                    if (MessageBox.Show(string.Format((string)(Resources["textObsolete"]), comboBoxPreviousServerURLs.Text), this.Title, MessageBoxButton.OKCancel, MessageBoxImage.Exclamation) == MessageBoxResult.OK)
                        StartProjectCentral(true);
                }
                else
                {
                    // Any other failure goes to the shared handler with this window as owner.
                    NGUI.HandleException(ex, this);
                }

            });

        }

        /// <summary>
        /// The session is stored before DialogResult is set, because setting it closes the dialog
        /// and StartSession reads Session right after. The URL is pushed and the credentials prompt
        /// shown only for manual logins, and SaveRecentProjects runs after both so that both end up
        /// persisted.
        /// </summary>
        void LoginDoneCallback(NGSession s)
        {
            LockedForUpdate = false;
            session = s;

            if (!autologin)
            {
                NGProjectController.Instance.PushRecentUrl(comboBoxPreviousServerURLs.Text);
                AskToSaveCredentials();
                NGProjectController.Instance.SaveRecentProjects();
            }

            this.DialogResult = true;
        }

        /// <summary>
        /// Prompts only when the URL has no recent entry, or when its stored login or password
        /// differs and DontSave is not set; identical credentials never prompt. Save stores the
        /// typed values with the flag false, DontAsk stores empty strings with the flag true, and
        /// any other answer changes nothing.
        /// </summary>
        void AskToSaveCredentials()
        {
            bool ask = false;
            var recentPorject = NGProjectController.Instance.RecentProjects.FirstOrDefault(r => r.Url == comboBoxPreviousServerURLs.Text);

            if (recentPorject == null)
            {
                ask = true;
            }
            else if (recentPorject.Login != textBoxLogin.Text || recentPorject.Password != passwordBoxPassword.Password)
            {
                if (!recentPorject.DontSave)
                {
                    ask = true;
                }
            }

            if (ask)
            {
                switch (WindowAskToSaveCredentials.Show(comboBoxPreviousServerURLs.Text))
                {
                    case WindowAskToSaveCredentials.WindowAskToSaveCredentialsResults.Save:
                        NGProjectController.Instance.SaveCredentials(comboBoxPreviousServerURLs.Text, textBoxLogin.Text, passwordBoxPassword.Password, false);
                        break;
                    case WindowAskToSaveCredentials.WindowAskToSaveCredentialsResults.DontAsk:
                        NGProjectController.Instance.SaveCredentials(comboBoxPreviousServerURLs.Text, "", "", true);
                        break;
                }
            }
        }

        void ValidateUrlBox()
        {
            comboBoxPreviousServerURLs.Text = NGUI.ValidateURL(comboBoxPreviousServerURLs.Text);

            if (comboBoxPreviousServerURLs.Text != "" && !comboBoxPreviousServerURLs.Text.EndsWith("/"))
                comboBoxPreviousServerURLs.Text += "/";
        }
        #endregion

        #region GUI event handler
        private void textBoxLogin_GotFocus(object sender, RoutedEventArgs e)
        {
            ((TextBox)sender).SelectAll();
        }

        /// <summary>
        /// Closing is refused while a login is pending, so the dialog stays open until BeginLogin
        /// reports back through one of its callbacks.
        /// </summary>
        private void Window_Closing(object sender, CancelEventArgs e)
        {
            if (LockedForUpdate)
                e.Cancel = true;
        }

        private void passwordBoxPassword_GotFocus(object sender, RoutedEventArgs e)
        {
            ((PasswordBox)sender).SelectAll();
        }

        private void comboBoxPreviousServerURLs_LostFocus(object sender, RoutedEventArgs e)
        {
            ValidateUrlBox();
        }

        /// <summary>
        /// Fills the URL from the first recent entry if it is empty, then loads stored credentials
        /// only if both fields are empty, so values from the constructor take precedence. An empty
        /// login then gets "admin" with focus on the password. Autologin runs last so it uses the
        /// final field values.
        /// </summary>
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            if (comboBoxPreviousServerURLs.Text == "" && NGProjectController.Instance.RecentProjects.Count > 0)
                comboBoxPreviousServerURLs.Text = NGProjectController.Instance.RecentProjects[0].Url;

            if (textBoxLogin.Text == "" && passwordBoxPassword.Password == "")
                SetStoredCredentials(comboBoxPreviousServerURLs.Text);

            if (textBoxLogin.Text == "")
            {
                textBoxLogin.Text = "admin";
                passwordBoxPassword.Focus();
            }

            if (autologin)
            {
                DoLogin(false);
            }
        }

        /// <summary>
        /// Selecting a recent entry replaces the login and password with its stored pair; typed
        /// text that matches no list item gives no selected item.
        /// </summary>
        private void comboBoxPreviousServerURLs_SelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            var proj = comboBoxPreviousServerURLs.SelectedItem as Project.NGRecentProject;
            if (proj != null)
            {
                SetStoredCredentials(proj.Url);
            }
        }

        /// <summary>
        /// The fields stay untouched when no entry has exactly this URL or when either stored value
        /// is empty, as after a DontAsk answer stored empty strings.
        /// </summary>
        void SetStoredCredentials(string url)
        {
            var proj = NGProjectController.Instance.RecentProjects.FirstOrDefault(r => r.Url == url);
            if (proj != null && proj.Login != "" && proj.Password != "")
            {
                textBoxLogin.Text = proj.Login;
                passwordBoxPassword.Password = proj.Password;
            }
        }
        #endregion

        private void buttonNew_Click(object sender, RoutedEventArgs e)
        {
            StartProjectCentral(false);
        }

        /// <summary>
        /// Passes "promptforupdate" only from the obsolete-server branch, then closes the dialog
        /// with false so StartSession returns null. If Process.Start throws, the dialog stays open
        /// and the exception goes to NGUI.HandleException.
        /// </summary>
        private void StartProjectCentral(bool promptForUpdate)
        {
            try
            {
                if (promptForUpdate)
                {
                    System.Diagnostics.Process.Start(PathToProjectCentral, "promptforupdate");
                }
                else
                {
                    System.Diagnostics.Process.Start(PathToProjectCentral);
                }
                this.DialogResult = false;
            }
            catch (Exception ex)
            {
                NGUI.HandleException(ex);
            }
        }

        private void comboBoxPreviousServerURLs_TextChanged(object sender, System.Windows.Controls.TextChangedEventArgs e)
        {
            this.imageSSL.Visibility = comboBoxPreviousServerURLs.Text.ToLower().StartsWith("https://") ? System.Windows.Visibility.Visible : System.Windows.Visibility.Hidden;
        }
    }
}
