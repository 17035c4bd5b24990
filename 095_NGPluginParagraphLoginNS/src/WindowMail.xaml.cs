/*
 * Edits the sender address, sender name, subject and body of the login e-mail held in an
 * NGPluginParagraphLogin object, in a modal dialog. A Show overload creates the window and waits
 * on ShowDialog. Window_Loaded fills the boxes through WriteToControls. OK passes through Accept,
 * which writes back through ReadFromControls only if Validate succeeds. Line breaks in the body
 * are kept as <br/> markers in the settings and as CR LF in the text box.
 */
using ZalvaRo.UI;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace NGPluginParagraphLoginNS
{
    /// <summary>
    /// Interaction logic for WindowMail.xaml
    /// </summary>

    public partial class WindowMail : Window
    {
        /// <summary>
        /// Source of the values shown on load and target of the values written back after a
        /// validated OK.
        /// </summary>
        private NGPluginParagraphLogin settings;

        public WindowMail(NGPluginParagraphLogin settings)
        {
            this.settings = settings;
            this.InitializeComponent();
        }

        // public static methods

        public static bool Show(NGPluginParagraphLogin settings)
        {
            // Returns true only if OK passed validation and set DialogResult; any other way of
            // closing gives false.
            WindowMail windowAlert = new WindowMail(settings);
            windowAlert.WindowStartupLocation = WindowStartupLocation.CenterScreen;

            if (windowAlert.ShowDialog() == true)
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        public static bool Show(NGPluginParagraphLogin settings, Window owner)
        {
            WindowMail windowAlert = new WindowMail(settings);
            windowAlert.Owner = owner;
            windowAlert.WindowStartupLocation = WindowStartupLocation.CenterOwner;

            if (windowAlert.ShowDialog() == true)
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Resolves the control's parent window and delegates to the Window overload.
        /// </summary>
        public static bool Show(NGPluginParagraphLogin settings, Control owner)
        {
            return Show(settings, NGUI.GetParentWindow(owner));
        }

        /// <summary>
        /// Validate must run first; ReadFromControls is reached only with valid input, so the
        /// settings never hold a half-checked form.
        /// </summary>
        private bool Accept()
        {
            if (this.Validate())
            {
                this.ReadFromControls();
                return true;
            }

            return false;
        }

        private void WriteToControls()
        {
            this.textBoxSenderAddress.Text = settings.EmailSenderAddress;
            this.textBoxSenderName.Text = settings.EmailSenderName;
            this.textBoxSubject.Text = settings.EmailSubject;
            // For example, "Welcome<br/>Your login" becomes two lines in the box.
            this.textBoxText.Text = settings.EmailText.Replace("<br/>", "\r\n");
        }

        private void ReadFromControls()
        {
            this.settings.EmailSenderAddress = this.textBoxSenderAddress.Text;
            this.settings.EmailSenderName = this.textBoxSenderName.Text;
            this.settings.EmailSubject = this.textBoxSubject.Text;
            // Each CR LF becomes <br/> again, so the stored body matches the format
            // WriteToControls expects.
            this.settings.EmailText = this.textBoxText.Text.Replace("\r\n", "<br/>");
        }

        /// <summary>
        /// Unlike the alert dialog, there is no recipient field to check. The first failing box
        /// gets focus and a warning, and the later checks are skipped.
        /// </summary>
        private bool Validate()
        {
            if (NGUI.CheckEmailAddress(this.textBoxSenderAddress.Text) == false)
            {
                this.textBoxSenderAddress.Focus();
                MessageBox.Show((string)this.Resources["errorEmail"], this.Title, MessageBoxButton.OK, MessageBoxImage.Warning);
                return false;
            }

            if (this.textBoxSenderName.Text == "")
            {
                this.textBoxSenderName.Focus();
                MessageBox.Show((string)this.Resources["errorName"], this.Title, MessageBoxButton.OK, MessageBoxImage.Warning);
                return false;
            }

            if (this.textBoxSubject.Text == "")
            {
                MessageBox.Show((string)this.Resources["errorSubject"], this.Title, MessageBoxButton.OK, MessageBoxImage.Warning);
                this.textBoxSubject.Focus();
                return false;
            }

            if (this.textBoxText.Text == "")
            {
                MessageBox.Show((string)this.Resources["errorText"], this.Title, MessageBoxButton.OK, MessageBoxImage.Warning);
                this.textBoxText.Focus();
                return false;
            }

            return true;
        }

        // event handlers

        private void buttonCancel_Click(object sender, RoutedEventArgs e)
        {
        }

        /// <summary>
        /// If Accept fails, DialogResult is left unset and the window stays open.
        /// </summary>
        private void buttonOK_Click(object sender, RoutedEventArgs e)
        {
            if (this.Accept())
            {
                this.DialogResult = true;
            }
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            this.WriteToControls();
        }

        private void CommandBindingHelp_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            NGUI.ShowHelpForWindow(NGPluginParagraphFactoryLogin.HelpFileHelper, this);
        }

        /// <summary>
        /// After confirmation, only the subject and body boxes get the language resource defaults.
        /// The settings are untouched until OK is accepted.
        /// </summary>
        private void buttonDefault_Click(object sender, RoutedEventArgs e)
        {
            if (MessageBox.Show((string)this.Resources["defaultWarning"], this.Title, MessageBoxButton.OKCancel, MessageBoxImage.Question) == MessageBoxResult.OK)
            {
                this.textBoxSubject.Text = (string)LanguageResources.Instance["EmailSubject"];
                this.textBoxText.Text = ((string)LanguageResources.Instance["EmailText"]).Replace("<br/>", "\r\n");
            }
        }
    }
}
