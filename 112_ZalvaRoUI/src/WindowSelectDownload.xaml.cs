/*
 * Modal picker for a download object. The SelectDownload and SelectDownloadOrNone overloads create
 * the window with a starting objectUID and filter, show it, and return the UID the window holds
 * when it closes with a true result, or null otherwise. On load, objectUID is pushed into
 * downloadSelectorBig, and OK copies the selector's UID back into that field before closing. The
 * OrNone variants also show a None button that closes successfully with an empty string, so
 * callers can tell "no download" ("") apart from a cancelled dialog (null).
 */
using System.Windows;
using System.Windows.Controls;

namespace ZalvaRo.UI {
    public partial class WindowSelectDownload : Window {
        /// <summary>
        /// Holds the starting UID until OK or None replaces it; the static helpers read it after
        /// ShowDialog has returned.
        /// </summary>
        string objectUID;
        /// <summary>
        /// Set through object initializers in the OrNone helpers, which run after the constructor
        /// and before Loaded, so WriteToControls sees the final value.
        /// </summary>
        bool showNone = false;

        [System.ComponentModel.Category("Common Properties")]
        public NGSession Session {
            set { SetValue(SessionProperty, value); }
            get { return (NGSession)GetValue(SessionProperty); }
        }
        public static readonly DependencyProperty SessionProperty =
            DependencyProperty.Register("Session", typeof(NGSession), typeof(WindowSelectDownload), new UIPropertyMetadata(null));

        [System.ComponentModel.Category("Common Properties")]
        public string Filter {
            set { SetValue(FilterProperty, value); }
            get { return (string)GetValue(FilterProperty); }
        }
        /// <summary>
        /// The default is an empty string, but the constructor always overwrites it with the
        /// caller's value, which may be null.
        /// </summary>
        public static readonly DependencyProperty FilterProperty =
            DependencyProperty.Register("Filter", typeof(string), typeof(WindowSelectDownload), new UIPropertyMetadata(""));

        public WindowSelectDownload(NGSession session, string objectUID, string filter) {
            this.Session = session;
            this.objectUID = objectUID;
            this.Filter = filter;
            // Session and Filter are assigned before InitializeComponent, so they already hold the
            // caller's values when the controls declared in XAML are created.
            InitializeComponent();
        }

        public static string SelectDownload(NGSession session, string objectUID, string filter) {
            WindowSelectDownload window = new WindowSelectDownload(session, objectUID, filter)
                { WindowStartupLocation = WindowStartupLocation.CenterScreen };
            bool? result = window.ShowDialog();
            // A false or null result returns null, so callers must treat null as cancelled and ""
            // as the None choice.
            if(result == true) { return window.objectUID; }
            else { return null; }
        }
        public static string SelectDownload(NGSession session, string objectUID, string filter, Window owner) {
            WindowSelectDownload window = new WindowSelectDownload(session, objectUID, filter) { Owner = owner, WindowStartupLocation = WindowStartupLocation.CenterOwner };
            bool? result = window.ShowDialog();
            if (result == true) { return window.objectUID; }
            else { return null; }
        }
        public static string SelectDownload(NGSession session, string objectUID, string filter, Control owner) {
            // Finds the control's parent window through NGUI and uses it as owner for centering.
            return SelectDownload(session, objectUID, filter, NGUI.GetParentWindow(owner));
        }

        public static string SelectDownloadOrNone(NGSession session, string objectUID, string filter) {
            WindowSelectDownload window = new WindowSelectDownload(session, objectUID, filter) {
                showNone = true, WindowStartupLocation = WindowStartupLocation.CenterScreen
            };
            bool? result = window.ShowDialog();
            if (result == true) { return window.objectUID; }
            else { return null; }
        }
        public static string SelectDownloadOrNone(NGSession session, string objectUID, string filter, Window owner) {
            WindowSelectDownload window = new WindowSelectDownload(session, objectUID, filter) {
                showNone = true, Owner = owner, WindowStartupLocation = WindowStartupLocation.CenterOwner
            };
            bool? result = window.ShowDialog();
            if (result == true) { return window.objectUID; }
            else { return null; }
        }
        public static string SelectDownloadOrNone(NGSession session, string objectUID, string filter, Control owner) {
            return SelectDownloadOrNone(session, objectUID, filter, NGUI.GetParentWindow(owner));
        }


        bool Accept() {
            // Validate always returns true, so OK always reads the selector back and closes the
            // dialog.
            if (Validate()) { ReadFromControls(); return true; }
            else { return false; }
        }
        void WriteToControls() {
            // Collapsed rather than Hidden, so the None button takes no layout space in plain
            // selection mode.
            buttonNone.Visibility = showNone ? Visibility.Visible : Visibility.Collapsed;
            downloadSelectorBig.ObjectUID = this.objectUID;
        }
        void ReadFromControls() {
            objectUID = downloadSelectorBig.ObjectUID;
        }
        bool Validate() {
            return true;
        }

        void CommandBindingHelp_Executed(object sender, System.Windows.Input.ExecutedRoutedEventArgs e) {
            NGUI.ShowHelpForWindow(this);
        }
        private void buttonCancel_Click(object sender, RoutedEventArgs e) {
        }
        private void buttonOK_Click(object sender, RoutedEventArgs e) {
            if (Accept()) { this.DialogResult = true; }
        }
        private void Window_Loaded(object sender, RoutedEventArgs e) {
            WriteToControls();
        }
        private void buttonNone_Click(object sender, RoutedEventArgs e) {
            // The empty string marks that no download was chosen; setting DialogResult ends
            // ShowDialog with true, so the helper returns "" rather than null.
            objectUID = "";
            this.DialogResult = true;
        }
    }
}
