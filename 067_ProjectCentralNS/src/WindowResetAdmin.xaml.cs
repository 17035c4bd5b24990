/*
 * Resets a project's admin account on its server, using the system password the user enters.
 * Entries go into a clone of the passed project; after validation a background thread logs in as
 * system, saves a hashed admin password and sets the user's login to "admin", then logs out. The
 * thread returns to the UI thread through the Dispatcher, to the success handler or the error
 * handler, and only the success path writes the two passwords back into the caller's project and
 * closes with a true result.
 */
using System;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using ZalvaRo;
using ZalvaRo.UI;
using ZalvaRo.UI.Project;

namespace ProjectCentralNS
{
    /// <summary>
    /// Interaction logic for WindowResetAdmin.xaml
    /// </summary>
    public partial class WindowResetAdmin : Window
    {

        /// <summary>
        /// The project passed in receives only the new passwords after a successful reset;
        /// everything else works on editedProject.
        /// </summary>
        private NGProject originalProject;
        /// <summary>
        /// Clone that receives the typed passwords, so a failed reset leaves the caller's project
        /// unchanged.
        /// </summary>
        private NGProject editedProject;

        /// <summary>
        /// Backing field for Busy; the setter acts only when the value changes.
        /// </summary>
        private bool busy;


        public WindowResetAdmin(NGProject project)
        {
            this.originalProject = project;
            this.editedProject = project.Clone();

            InitializeComponent();
        }

        public static bool Show(NGProject project)
        {
            WindowResetAdmin w = new WindowResetAdmin(project);
            w.WindowStartupLocation = WindowStartupLocation.CenterScreen;
            // True only after a completed reset, since only HandleResetSuccess sets DialogResult.
            return w.ShowDialog() == true;
        }

        public static bool Show(NGProject project, Window owner)
        {
            WindowResetAdmin w = new WindowResetAdmin(project);
            w.Owner = owner;
            w.WindowStartupLocation = WindowStartupLocation.CenterOwner;
            return w.ShowDialog() == true;
        }

        public static bool Show(NGProject project, Control owner)
        {
            return Show(project, NGUI.GetParentWindow(owner));
        }

        /// <summary>
        /// While busy, the load indicator is shown and the accept panel is disabled, so OK cannot
        /// start a second reset thread before the first one reports back.
        /// </summary>
        private bool Busy
        {
            set
            {
                if (value != this.busy)
                {
                    this.busy = value;
                    if (this.busy)
                    {
                        this.loadStateChrome.LoadState = NGObject.LoadStates.Loading;
                        this.loadStateChrome.Visibility = Visibility.Visible;
                        this.stackPanelAccept.IsEnabled = false;
                    }
                    else
                    {
                        this.loadStateChrome.LoadState = NGObject.LoadStates.Normal;
                        this.loadStateChrome.Visibility = Visibility.Hidden;
                        this.stackPanelAccept.IsEnabled = true;
                    }
                }
            }
        }

        private void Accept()
        {
            if (Validate())
            {
                ReadFromControls();
                // Busy is set on the UI thread before the thread starts, so the UI is locked
                // before any server work begins.
                Thread t = new Thread(this.RunReset);
                this.Busy = true;
                t.Start();
            }
        }

        /// <summary>
        /// Runs on the worker thread and touches no controls; each result is queued back to the UI
        /// thread through the Dispatcher. A failure in any step skips the steps after it.
        /// </summary>
        private void RunReset()
        {
            try
            {
                // STEP 1: Login as system

                NGSession session = NGSessionController.LoginAsSystem(this.editedProject.Url, this.editedProject.SystemPassword);

                // STEP 2: Set admin password

                NGUserCredetialsPassword pass = new NGUserCredetialsPassword();
                // The same fixed object UID is used for the credential here and for the user
                // loaded in step 3.
                pass.ObjectUID = "w0000000000000000000000000000008";
                // Only the hash of the admin password is sent to the server.
                pass.Password = NG.Hash(this.editedProject.AdminPassword);
                NGObjectController<NGUserCredetialsPassword> passController = new NGObjectController<NGUserCredetialsPassword>(session);
                passController.Save(pass, true, false, false, false, false);

                // STEP 3: Set admin login

                NGObjectController<NGUser> userController = new NGObjectController<NGUser>(session);
                NGUser user = userController.Load("w0000000000000000000000000000008", "", true, false, false);
                // The login is always set to "admin", whatever it was before.
                user.Login = "admin";
                userController.Save(user, true, false, false, false, false);

                // STEP 4: Logout

                NGSessionController.Logout(session);

                // Go back to main thread

                this.Dispatcher.BeginInvoke(new Action(this.HandleResetSuccess));
            }
            catch (Exception ex)
            {
                // The exception is passed as an argument so that HandleResetError receives it on
                // the UI thread.
                this.Dispatcher.BeginInvoke(new Action<Exception>(HandleResetError), ex);
            }
        }

        private void HandleResetSuccess()
        {
            this.Busy = false;
            MessageBox.Show((string)FindResource("success"), Title, MessageBoxButton.OK, MessageBoxImage.Information);
            // Writing the values back into the caller's project is the last thing done before
            // closing with a result of true.
            this.originalProject.SystemPassword = this.editedProject.SystemPassword;
            this.originalProject.AdminPassword = this.editedProject.AdminPassword;
            // Setting DialogResult closes the dialog, so Show returns true.
            DialogResult = true;
        }

        private void HandleResetError(Exception ex)
        {
            this.Busy = false;
            // Rejected system credentials return focus to the system password box for another try;
            // other errors go to the shared handler, and in both cases the dialog stays open.
            if (ex is NGRestIllegalCredentialsException)
            {
                this.passwordBoxSystem.Focus();
                this.passwordBoxSystem.SelectAll();
                MessageBox.Show((string)FindResource("illegalCredentials"), Title, MessageBoxButton.OK, MessageBoxImage.Warning);
            }
            else
            {
                NGUI.HandleException(ex, this);
            }
        }

        private void WriteToControls()
        {
            this.passwordBoxSystem.Focus();
        }

        private void ReadFromControls()
        {
            this.editedProject.SystemPassword = this.passwordBoxSystem.Password;
            this.editedProject.AdminPassword = this.passwordBoxAdmin.Password;
        }

        private bool Validate()
        {
            // Checks, in order, that the system password is filled in, that the admin password is
            // filled in, and that it matches the repeat box; the first failure focuses the field
            // concerned and stops.
            if (this.passwordBoxSystem.Password == "")
            {
                this.passwordBoxSystem.Focus();
                this.passwordBoxSystem.SelectAll();
                MessageBox.Show((string)FindResource("missingSystem"), Title, MessageBoxButton.OK, MessageBoxImage.Warning);
                return false;
            }
            if (this.passwordBoxAdmin.Password == "")
            {
                this.passwordBoxAdmin.Focus();
                this.passwordBoxAdmin.SelectAll();
                MessageBox.Show((string)FindResource("missingAdmin"), Title, MessageBoxButton.OK, MessageBoxImage.Warning);
                return false;
            }
            if (this.passwordBoxAdmin.Password != this.passwordBoxAdminRepeat.Password)
            {
                this.passwordBoxAdmin.Focus();
                this.passwordBoxAdmin.SelectAll();
                MessageBox.Show((string)FindResource("adminMismatch"), Title, MessageBoxButton.OK, MessageBoxImage.Warning);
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

        private void CommandBindingHelp_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            NGUI.ShowHelpForWindow(App.HelpFile, this);
        }

    }
}
