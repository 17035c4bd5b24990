/*
 * Shows mail settings in a modal dialog and hands back an edited copy only when OK passes
 * validation. The constructor stores the incoming struct and fills the combo box sources, and
 * Window_Loaded pushes the values into the controls. The radio buttons and the auth check box all
 * call UpdateIsEnabled, so which inputs are editable follows the current choices. On OK, Validate
 * runs before ReadFromControls rebuilds the struct, and only then is DialogResult set, which lets
 * the static Show overloads return the new settings instead of null.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using ZalvaRo.UI;
using ZalvaRo.UI.Project;

namespace ProjectCentralNS
{
    /// <summary>
    /// Interaction logic for WindowMail.xaml
    /// 
    /// Shows a window to edit the mail settings for the whole application.
    /// </summary>
    public partial class WindowMail : Window
    {
        /// <summary>
        /// Struct to save the mail settings.
        /// </summary>
        public struct MailSettings
        {            
            /// <summary>
            /// Plain value type, so every Show call and return hands over a copy, and the caller's
            /// struct is never changed by the dialog.
            /// </summary>
            public bool UseSMTP;
            public String SMTPHost;
            public int SMTPPort;
            public bool SMTPAuth;
            public String SMTPUserName;
            public String SMTPPassword;
            public NGProject.SmtpSecureModes SMTPSecure;
        }

        // The settings for show and return.
        MailSettings settings;

        /// <summary>
        /// Init.
        /// </summary>
        /// <param name="settings"></param>
        public WindowMail(MailSettings settings) {
            // Only stored here; the controls are not filled until Window_Loaded calls
            // WriteToControls.
            this.settings = settings;
            InitializeComponent();
            // These are suggestions only: WriteToControls sets and ReadFromControls parses
            // comboBoxPort.Text, so a port not in this list, such as 2525, still passes through
            // the dialog.
            comboBoxPort.ItemsSource = new String[] { "25", "465", "587" };
            // Each mode is paired with a display text from the window resources; ReadFromControls
            // casts SelectedValue straight back to the mode.
            comboBoxSecure.ItemsSource = new KeyValuePair<NGProject.SmtpSecureModes, String>[] {
                new KeyValuePair<NGProject.SmtpSecureModes, string>(NGProject.SmtpSecureModes.None, (String)Resources["none"]),
                new KeyValuePair<NGProject.SmtpSecureModes, string>(NGProject.SmtpSecureModes.SSL, (String)Resources["ssl"]),
                new KeyValuePair<NGProject.SmtpSecureModes, string>(NGProject.SmtpSecureModes.TLS, (String)Resources["tls"]) };
        }

        /// <summary>
        /// Show the dialog and receive settings.
        /// </summary>
        /// <param name="settings"></param>
        /// <returns></returns>
        static public MailSettings? Show(MailSettings settings) {
            WindowMail window = new WindowMail(settings) { WindowStartupLocation = WindowStartupLocation.CenterScreen };
            // ShowDialog returns true only after buttonOK_Click set DialogResult following a
            // successful Accept; any other way of closing gives the caller null.
            if (window.ShowDialog() == true) {
                return window.settings;
            } else {
                return null;
            }
        }

        /// <summary>
        /// Show the dialog and receive settings.
        /// </summary>
        /// <param name="settings"></param>
        /// <param name="owner"></param>
        /// <returns></returns>
        static public MailSettings? Show(MailSettings settings, Window owner) {
            WindowMail window = new WindowMail(settings) { Owner = owner, WindowStartupLocation = WindowStartupLocation.CenterOwner };
            if (window.ShowDialog() == true) {
                return window.settings;
            } else {
                return null;
            }
        }

        /// <summary>
        /// Show the dialog and receive settings.
        /// </summary>
        /// <param name="settings"></param>
        /// <param name="owner"></param>
        /// <returns></returns>
        static public MailSettings? Show(MailSettings settings, Control owner) {
            // Resolves the control's window and reuses the owner-centred overload.
            return WindowMail.Show(settings, NGUI.GetParentWindow(owner));
        }

        /// <summary>
        /// Read the values and update this.settings.
        /// </summary>
        private bool Accept() {
            // Validating first means a rejected input leaves this.settings exactly as it was.
            if (Validate()) {
                ReadFromControls();
                return true;
            } else {
                return false;
            }
        }

        /// <summary>
        /// Write the settings into the controls.
        /// </summary>
        private void WriteToControls() {
            if (settings.UseSMTP) {
                radioButtonUse.IsChecked = true;
            } else {
                radioButtonDontUse.IsChecked = true;
            }
            textBoxHost.Text = settings.SMTPHost;
            comboBoxPort.Text = settings.SMTPPort.ToString();
            checkBoxAuth.IsChecked = settings.SMTPAuth;
            textBoxUsername.Text = settings.SMTPUserName;
            passwordBoxPassword.Password = settings.SMTPPassword;
            comboBoxSecure.SelectedValue = settings.SMTPSecure;

            // Must run after the radio buttons and the auth check box are set, because it reads
            // their state.
            UpdateIsEnabled();
        }

        /// <summary>
        /// Read the settigns from the controls.
        /// </summary>
        private void ReadFromControls() {
            // Replaces the whole struct, disabled fields included. The port falls back to the
            // previous value only when the text doesn't parse, which can get past Validate only
            // while SMTP is switched off; for example, text "abc" with a stored 587 keeps 587.
            settings = new MailSettings() {
                UseSMTP = radioButtonUse.IsChecked == true,
                SMTPHost = textBoxHost.Text,
                SMTPPort = Int32.TryParse(comboBoxPort.Text, out int port) ? port : settings.SMTPPort,
                SMTPAuth = checkBoxAuth.IsChecked == true,
                SMTPUserName = textBoxUsername.Text,
                SMTPPassword = passwordBoxPassword.Password,
                SMTPSecure = (NGProject.SmtpSecureModes)comboBoxSecure.SelectedValue
            };
        }

        /// <summary>
        /// Validate the input and show warnings and messages.
        /// </summary>
        private bool Validate() {
            // Checks apply only when SMTP is used, so settings for a disabled SMTP are accepted
            // unchecked.
            if (radioButtonUse.IsChecked == true) {
                if (textBoxHost.Text == "") {
                    MessageBox.Show((String)Resources["invalidHost"], Title, MessageBoxButton.OK, MessageBoxImage.Warning);
                    textBoxHost.Focus();
                    return false;
                }
                // Accepts 1 to 65535; for example "0", "70000" or "abc" show the warning and move
                // focus to the port box.
                if (!Int32.TryParse(comboBoxPort.Text, out int port) || port <= 0 || port > 65535) {
                    MessageBox.Show((String)Resources["invalidPort"], Title, MessageBoxButton.OK, MessageBoxImage.Warning);
                    comboBoxPort.Focus();
                    return false;
                }
            }

            return true;
        }

        private void buttonCancel_Click(object sender, RoutedEventArgs e) {
        }

        /// <summary>
        /// On failure the window stays open so the user can correct the field that was focused.
        /// </summary>
        private void buttonOK_Click(object sender, RoutedEventArgs e) {
            if (Accept()) {
                DialogResult = true;
            }
        }

        private void Window_Loaded(object sender, RoutedEventArgs e) {
            WriteToControls();
        }

        private void CommandBindingHelp_Executed(object sender, ExecutedRoutedEventArgs e) {
            NGUI.ShowHelpForWindow(App.HelpFile, this);
        }

        private void radioButtonDontUse_Click(object sender, RoutedEventArgs e) {
            UpdateIsEnabled();
        }

        /// <summary>
        /// Set IsEnabled according to the selected state.
        /// </summary>
        private void UpdateIsEnabled() {
            // Rules kept: "don't use" disables every input; "use" enables host, port, security and
            // auth, while user name and password also need auth to be checked.
            if (radioButtonDontUse.IsChecked == true) {
                textBoxHost.IsEnabled = false;
                comboBoxPort.IsEnabled = false;
                comboBoxSecure.IsEnabled = false;
                checkBoxAuth.IsEnabled = false;
                textBoxUsername.IsEnabled = false;
                passwordBoxPassword.IsEnabled = false;
            } else {
                textBoxHost.IsEnabled = true;
                comboBoxPort.IsEnabled = true;
                comboBoxSecure.IsEnabled = true;
                checkBoxAuth.IsEnabled = true;
                if (checkBoxAuth.IsChecked == true) {
                    textBoxUsername.IsEnabled = true;
                    passwordBoxPassword.IsEnabled = true;
                } else {
                    textBoxUsername.IsEnabled = false;
                    passwordBoxPassword.IsEnabled = false;
                }
            }
        }

        private void radioButtonUse_Click(object sender, RoutedEventArgs e) {
            UpdateIsEnabled();
        }

        private void checkBoxAuth_Click(object sender, RoutedEventArgs e) {
            UpdateIsEnabled();
        }
    }
}
