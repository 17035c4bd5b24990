/*
 * Shows a modal warning about a file in a bad format, but only while the caller's ResolveInfo has
 * KeepWarning set; otherwise the Show overloads return true at once and open nothing. The window
 * reads ResolveInfo when it loads and writes the checkbox state back into that same object on OK,
 * so after the call the caller's ResolveInfo tells whether the warning should be shown again. Show
 * returns true only when the dialog closes through OK.
 */
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Shapes;

namespace ZalvaRo.UI {
    public partial class WindowResolveBadFormat : Window {

        /// <summary>
        /// Shared in and out between caller and dialog: FileName is only read, KeepWarning is read
        /// on load and overwritten on OK.
        /// </summary>
        public class ResolveInfo {
            public string FileName;
            public bool KeepWarning;
        }

        ResolveInfo resolveInfo;

        public WindowResolveBadFormat(ResolveInfo resolveInfo) {
            this.resolveInfo = resolveInfo;
            InitializeComponent();
        }

        public static bool Show(ResolveInfo resolveInfo) {
            if(resolveInfo.KeepWarning) {
                WindowResolveBadFormat window = new WindowResolveBadFormat(resolveInfo) 
                    { WindowStartupLocation = WindowStartupLocation.CenterScreen };
                bool? result = window.ShowDialog();
                // ShowDialog yields a nullable bool, and anything but true, including null, counts
                // as declined.
                return result == true;
            } else return true;

        }
        public static bool Show(ResolveInfo resolveInfo, Window owner) {
            if (resolveInfo.KeepWarning) {
                WindowResolveBadFormat window = new WindowResolveBadFormat(resolveInfo) { Owner = owner, WindowStartupLocation = WindowStartupLocation.CenterOwner };
                bool? result = window.ShowDialog();
                return result == true;
            } else return true;
        }
        public static bool Show(ResolveInfo resolveInfo, Control owner) {
            // Looks up the window that contains the control through NGUI and uses it as the owner,
            // so the dialog is centered on it.
            return Show(resolveInfo, NGUI.GetParentWindow(owner));
        }


        bool Accept() {
            ReadFromControls();
            return true;
        }
        void WriteToControls() {
            // The resource string is a format pattern that receives only the file name without its
            // folder, e.g. a full path ending in a.xml gives a.xml.
            textBlockDetails.Text = string.Format((string)FindResource("badFormatDetails"), System.IO.Path.GetFileName(resolveInfo.FileName));
            checkBoxKeepWarning.IsChecked = resolveInfo.KeepWarning;
        }
        void ReadFromControls() {
            // An indeterminate checkbox (null) counts as unchecked, so KeepWarning becomes false.
            resolveInfo.KeepWarning = checkBoxKeepWarning.IsChecked == true;
        }


        void CommandBindingHelp_Executed(object sender, System.Windows.Input.ExecutedRoutedEventArgs e) {
            NGUI.ShowHelpForWindow(this);
        }
        private void buttonCancel_Click(object sender, RoutedEventArgs e) {
        }
        private void buttonOK_Click(object sender, RoutedEventArgs e) {
            if(Accept()) { this.DialogResult = true; }
        }
        private void Window_Loaded(object sender, RoutedEventArgs e) {
            WriteToControls();
        }
    }
}
