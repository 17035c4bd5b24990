/*
 * Shows an exception in a modal dialog that picks a header and explanation from window resources
 * according to the exception's type and message prefix. The static ShowException overloads create
 * the window, and Window_Loaded fills the texts and plays the system Hand sound. The exception's
 * own message, and the message of one level of inner exception, appear below the chosen
 * explanation.
 */
using System;
using System.Media;
using System.Net;
using System.Windows;
using System.Windows.Controls;
using System.Xml;
using NGUpload;
using ZalvaRo.UI;

namespace ProjectCentralNS
{
    /// <summary>
    /// Interaction logic for WindowException.xaml
    /// </summary>
    public partial class WindowException : Window
    {

        private Exception ex;


        public WindowException(Exception ex)
        {
            this.ex = ex;

            InitializeComponent();
        }

        public static void ShowException(Exception ex)
        {
            WindowException w = new WindowException(ex);
            w.WindowStartupLocation = WindowStartupLocation.CenterScreen;
            w.ShowDialog();
        }

        public static void ShowException(Exception ex, Window owner)
        {
            WindowException w = new WindowException(ex);
            w.WindowStartupLocation = WindowStartupLocation.CenterOwner;
            w.Owner = owner;
            w.ShowDialog();
        }

        /// <summary>
        /// Uses the window that contains the control as the owner.
        /// </summary>
        public static void ShowException(Exception ex, Control ownerControl)
        {
            ShowException(ex, NGUI.GetParentWindow(ownerControl));
        }

        private void WriteToControls()
        {
            // The checks are independent ifs, not else-ifs, so when several match, the last
            // SetMessage call wins; when none match, the header and message keep whatever the XAML
            // defines.
            if (ex is NGUploadOpenException)
            {
                SetMessage("UploadOpenExceptionHeader", "UploadOpenExceptionMessage");
            }
            if (ex is NGGotoBaseURLException)
            {
                SetMessage("GotoBaseURLExceptionHeader", "GotoBaseURLExceptionMessage");
            }
            if (ex is WebException)
            {
                SetMessage("WebExceptionHeader", "WebExceptionMessage");
            }
            if (ex is NGProbeMismatchException)
            {
                SetMessage("WebExceptionHeader", "WebExceptionMessage");
            }
            if (ex is NGSSLProbeMismatchException)
            {
                SetMessage("SSLExceptionHeader", "SSLExceptionMessage");
            }
            if (ex is System.Xml.XmlException)
            {
                SetMessage("WebExceptionHeader", "WebExceptionMessage");
            }
            if (ex is NGProblemException && ex.Message.StartsWith("NGPHPVERSION"))
            {
                SetMessage("PHPOutdatedExceptionHeader", "PHPOutdatedExceptionMessage");
            }
            // This check comes after the NGPHPVERSION check on purpose: a message starting with
            // "NGPHPVERSIONNOTSUPPORTED" also matches that shorter prefix, so the not-supported
            // text overwrites the outdated text.
            if (ex is NGProblemException && ex.Message.StartsWith("NGPHPVERSIONNOTSUPPORTED"))
            {
                SetMessage("PHPNotSupportedExceptionHeader", "PHPNotSupportedExceptionMessage");
            }
            if (ex is NGProblemException && ex.Message.StartsWith("NGDB"))
            {
                SetMessage("DatabaseExceptionHeader", "DatabaseExceptionMessage");
            }
            // A null exception leaves the detail texts unset; only the directly wrapped inner
            // exception is shown, and deeper ones are not.
            if (ex != null)
            {
                this.textBlockDetails.Text = ex.Message;
                if (ex.InnerException != null)
                {
                    this.textBlockInnerDetails.Text = ex.InnerException.Message;
                    this.textBlockInnerDetails.Visibility = Visibility.Visible;
                }
            }
        }

        private void SetMessage(string headerResource, string messageResource)
        {
            this.headerException.Text = (string)FindResource(headerResource);
            // The window title follows the chosen header.
            this.Title = this.headerException.Text;
            this.textBlockException.Text = (string)FindResource(messageResource);
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            WriteToControls();
            SystemSounds.Hand.Play();
        }

        private void buttonOK_Click(object sender, RoutedEventArgs e)
        {
            this.DialogResult = true;
        }

    }
}
