/*
 * Lets the user change the system password stored in a project, after proving knowledge of its FTP
 * password. Validate compares the typed FTP password with the project's stored one and checks that
 * the new system password is filled in and entered twice the same. ReadFromControls then writes it
 * directly into the passed project, with no clone, and the dialog contacts no server itself.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using ZalvaRo;
using ZalvaRo.UI;
using ZalvaRo.UI.Project;

namespace ProjectCentralNS
{
    /// <summary>
    /// Interaction logic for WindowResetSystem.xaml
    /// </summary>
    public partial class WindowResetSystem : Window
    {

        private NGProject project;


        public WindowResetSystem(NGProject project)
        {
            this.project = project;

            InitializeComponent();
        }

        public static bool Show(NGProject project)
        {
            WindowResetSystem w = new WindowResetSystem(project);
            w.WindowStartupLocation = WindowStartupLocation.CenterScreen;
            // True only when validation passed and the project's system password was replaced.
            return w.ShowDialog() == true;
        }

        public static bool Show(NGProject project, Window owner)
        {
            WindowResetSystem w = new WindowResetSystem(project);
            w.Owner = owner;
            w.WindowStartupLocation = WindowStartupLocation.CenterOwner;
            return w.ShowDialog() == true;
        }

        public static bool Show(NGProject project, Control owner)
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
            // The FTP password box gets the initial focus because it is the first field Validate
            // checks.
            this.passwordBoxFTP.Focus();
        }

        private void ReadFromControls()
        {
            // Changes the caller's object directly, so it runs only after Validate succeeds.
            this.project.SystemPassword = this.passwordBoxSystem.Password;
        }

        private bool Validate()
        {
            // The typed FTP password must equal the stored one exactly; an empty box passes only
            // when the stored password is also empty.
            if (this.passwordBoxFTP.Password != this.project.FTPPassword)
            {
                this.passwordBoxFTP.Focus();
                this.passwordBoxFTP.SelectAll();
                MessageBox.Show((string)FindResource("illegalFTP"), Title, MessageBoxButton.OK, MessageBoxImage.Warning);
                return false;
            }
            if (this.passwordBoxSystem.Password == "")
            {
                this.passwordBoxSystem.Focus();
                this.passwordBoxSystem.SelectAll();
                MessageBox.Show((string)FindResource("missingSystem"), Title, MessageBoxButton.OK, MessageBoxImage.Warning);
                return false;
            }
            // The repeat box must match, so a mistyped password is not stored.
            if (this.passwordBoxSystem.Password != this.passwordBoxSystemRepeat.Password)
            {
                this.passwordBoxSystem.Focus();
                this.passwordBoxSystem.SelectAll();
                MessageBox.Show((string)FindResource("systemMismatch"), Title, MessageBoxButton.OK, MessageBoxImage.Warning);
                return false;
            }
            return true;
        }

        private void buttonCancel_Click(object sender, RoutedEventArgs e)
        {
        }

        private void buttonOK_Click(object sender, RoutedEventArgs e)
        {
            if (Accept())
            {
                this.DialogResult = true;
            }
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
