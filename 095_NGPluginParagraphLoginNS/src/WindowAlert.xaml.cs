/*
 * Edits the login e-mail settings of an NGPluginParagraphLogin object in a modal dialog: recipient
 * address, sender address and name, subject and body. A Show overload builds the window and runs
 * ShowDialog. On load, WriteToControls copies the settings into the text boxes. On OK, Accept runs
 * Validate and only then ReadFromControls, so the settings object changes only when every check
 * passes. The body is stored with <br/> markers and shown with real line breaks, converted in both
 * directions.
 */
using ZalvaRo.UI;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;

namespace NGPluginParagraphLoginNS
{
    /// <summary>
    /// Interaction logic for WindowAlert.xaml
    /// </summary>

    public partial class WindowAlert : Window
    {
        /// <summary>
        /// The object the dialog fills its boxes from on load and writes back to after a successful
        /// OK.
        /// </summary>
        private NGPluginParagraphLogin settings;

        public WindowAlert(NGPluginParagraphLogin settings)
        {
            this.settings = settings;
            this.InitializeComponent();
        }

        // public static methods

        public static bool Show(NGPluginParagraphLogin settings)
        {
            // ShowDialog returns true only after buttonOK_Click sets DialogResult. Closing the
            // window any other way yields false or null, and both are reported as false.
            WindowAlert windowAlert = new WindowAlert(settings);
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

        /// <summary>
        /// Same as the overload without an owner, but the dialog is tied to owner and centered over
        /// it.
        /// </summary>
        public static bool Show(NGPluginParagraphLogin settings, Window owner)
        {
            WindowAlert windowAlert = new WindowAlert(settings);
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
        /// Finds the window that contains the control and delegates to the Window overload.
        /// </summary>
        public static bool Show(NGPluginParagraphLogin settings, Control owner)
        {
            return Show(settings, NGUI.GetParentWindow(owner));
        }

        /// <summary>
        /// Validation runs before the copy, so a form that fails a check leaves the settings
        /// exactly as they were.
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
            this.textBoxRecipientAddress.Text = settings.AlertRecipientAddress;
            this.textBoxSenderAddress.Text = settings.AlertSenderAddress;
            this.textBoxSenderName.Text = settings.AlertSenderName;
            this.textBoxSubject.Text = settings.AlertSubject;
            // The stored body uses <br/> as its line separator. For example, "Hello<br/>Please log
            // in" appears as two lines in the box.
            this.textBoxText.Text = settings.AlertText.Replace("<br/>", "\r\n");
        }

        private void ReadFromControls()
        {
            this.settings.AlertRecipientAddress = this.textBoxRecipientAddress.Text;
            this.settings.AlertSenderAddress = this.textBoxSenderAddress.Text;
            this.settings.AlertSenderName = this.textBoxSenderName.Text;
            this.settings.AlertSubject = this.textBoxSubject.Text;
            // Reverses WriteToControls: each CR LF pair becomes <br/>, so a two-line body is
            // stored as one line with a marker.
            this.settings.AlertText = this.textBoxText.Text.Replace("\r\n", "<br/>");
        }

        /// <summary>
        /// Checks the boxes from top to bottom and stops at the first failure, focusing that box
        /// and showing its warning text from the window resources. The name, subject and body
        /// checks reject only an exact empty string, so a single space passes.
        /// </summary>
        private bool Validate()
        {
            if (NGUI.CheckEmailAddress(this.textBoxRecipientAddress.Text) == false)
            {
                this.textBoxRecipientAddress.Focus();
                MessageBox.Show((string)this.Resources["errorRecipient"], this.Title, MessageBoxButton.OK, MessageBoxImage.Warning);
                return false;
            }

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
        /// When validation fails, DialogResult stays unset and the dialog remains open for
        /// correction.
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
        /// Resets only the subject and body, and only in the text boxes. The settings object is
        /// written later, and only if OK is accepted.
        /// </summary>
        private void buttonDefault_Click(object sender, RoutedEventArgs e)
        {
            if (MessageBox.Show((string)this.Resources["defaultWarning"], this.Title, MessageBoxButton.OKCancel, MessageBoxImage.Question) == MessageBoxResult.OK)
            {
                this.textBoxSubject.Text = (string)LanguageResources.Instance["AlertSubject"];
                this.textBoxText.Text = ((string)LanguageResources.Instance["AlertText"]).Replace("<br/>", "\r\n");
            }
        }
    }
}
