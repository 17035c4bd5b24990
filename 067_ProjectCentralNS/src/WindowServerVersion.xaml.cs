/*
 * Modal dialog that shows a server version and the host of a URL, and reports whether the user
 * confirmed. The static Show overloads build the window, center it on the screen or on the owner,
 * and return true only when ShowDialog returns true. Controls are filled on Loaded, and OK sets
 * DialogResult once Accept succeeds.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using ZalvaRo.UI;

namespace ProjectCentralNS
{
    public partial class WindowServerVersion : Window
    {
        private Version version;
        private string url;

        public WindowServerVersion(Version version, string url) {
            this.version = version;
            this.url = url;
            this.InitializeComponent();
        }

        public static bool Show(Version version, string url) {
            var window = new WindowServerVersion(version, url);
            window.WindowStartupLocation = WindowStartupLocation.CenterScreen;
            return window.ShowDialog() == true;
        }

        public static bool Show(Version version, string url, Window owner) {
            var window = new WindowServerVersion(version, url);
            window.Owner = owner;
            window.WindowStartupLocation = WindowStartupLocation.CenterOwner;
            return window.ShowDialog() == true;
        }

        /// <summary>
        /// Finds the control's parent window through NGUI and passes it to the owner-window
        /// overload.
        /// </summary>
        public static bool Show(Version version, string url, Control owner) {
            return Show(version, url, NGUI.GetParentWindow(owner));
        }

        private bool Accept() {
            if (this.Validate()) {
                this.ReadFromControls();
                return true;
            }
            return false;
        }

        private void WriteToControls() {
            this.runUrl.Text = new Uri(this.url).Host;
            this.runMajor.Text = this.version.Major.ToString();
            this.runVersion.Text = this.version.ToString();
        }

        private void ReadFromControls() {
         
        }        

        private bool Validate() {
            return true;
        }

        private void buttonCancel_Click(object sender, RoutedEventArgs e) {

        }

        private void buttonOK_Click(object sender, RoutedEventArgs e) {
            if (this.Accept()) {
                this.DialogResult = true;
            }
        }

        private void Window_Loaded(object sender, RoutedEventArgs e) {
            this.WriteToControls();
        }
    }
}
