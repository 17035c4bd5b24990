/*
 * Modal page picker with two modes: single selection through SelectPage and SelectPageOrNone,
 * which return a page UID string, and multi-selection through SelectPages, which returns the list
 * of NGPluginPage objects the user picked. The mode flag is given to the constructor, and on load
 * the starting UID, a parent UID in the SelectPages case, is passed to pageSelectorBig. OK runs
 * Validate, which keeps the dialog open with a warning when nothing is selected, then copies both
 * the UID and the selection list from the selector. As in the other pickers, None closes
 * successfully with an empty UID, and a dialog closed any other way yields null.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;

namespace ZalvaRo.UI {
    public partial class WindowSelectPage : Window {
        string objectUID;
        /// <summary>
        /// Set only by ReadFromControls on OK; SelectPages never shows the None button, so its
        /// callers get either this list or null.
        /// </summary>
        List<NGPluginPage> selectedObjects;
        bool multiSelect;
        /// <summary>
        /// Turned on only by the OrNone helpers through their object initializers, before Loaded
        /// reads it.
        /// </summary>
        bool showNone = false;

        [System.ComponentModel.Category("Common Properties")]
        public NGSession Session {
            set { SetValue(SessionProperty, value); }
            get { return (NGSession)GetValue(SessionProperty); }
        }
        public static readonly DependencyProperty SessionProperty =
            DependencyProperty.Register("Session", typeof(NGSession), typeof(WindowSelectPage), new UIPropertyMetadata(null));

        public WindowSelectPage(NGSession session, string objectUID, bool multiSelect) {
            this.Session = session;
            this.objectUID = objectUID;
            // Single-selection helpers always pass false here and SelectPages passes true.
            this.multiSelect = multiSelect;
            InitializeComponent();
        }

        public static string SelectPage(NGSession session, string objectUID) {
            WindowSelectPage window = new WindowSelectPage(session, objectUID, false)
                { WindowStartupLocation = WindowStartupLocation.CenterScreen };
            bool? result = window.ShowDialog();
            if(result == true) { return window.objectUID; }
            else { return null; }
        }
        public static string SelectPage(NGSession session, string objectUID, Window owner) {
            WindowSelectPage window = new WindowSelectPage(session, objectUID, false)
                { Owner = owner, WindowStartupLocation = WindowStartupLocation.CenterOwner };
            bool? result = window.ShowDialog();
            if (result == true) { return window.objectUID; }
            else { return null; }
        }
        public static string SelectPage(NGSession session, string objectUID, Control owner) {
            return SelectPage(session, objectUID, NGUI.GetParentWindow(owner));
        }

        public static string SelectPageOrNone(NGSession session, string objectUID) {
            WindowSelectPage window = new WindowSelectPage(session, objectUID, false) {
                showNone = true, WindowStartupLocation = WindowStartupLocation.CenterScreen
            };
            bool? result = window.ShowDialog();
            if (result == true) { return window.objectUID; }
            else { return null; }
        }
        public static string SelectPageOrNone(NGSession session, string objectUID, Window owner) {
            WindowSelectPage window = new WindowSelectPage(session, objectUID, false) {
                showNone = true, Owner = owner, WindowStartupLocation = WindowStartupLocation.CenterOwner
            };
            bool? result = window.ShowDialog();
            if (result == true) { return window.objectUID; }
            else { return null; }
        }
        public static string SelectPageOrNone(NGSession session, string objectUID, Control owner) {
            return SelectPageOrNone(session, objectUID, NGUI.GetParentWindow(owner));
        }

        public static List<NGPluginPage> SelectPages(NGSession session, string parentUID) {
            // The UID argument is a parent UID here, passed to the selector the same way as a
            // starting selection.
            WindowSelectPage window = new WindowSelectPage(session, parentUID, true)
                { WindowStartupLocation = WindowStartupLocation.CenterScreen };
            bool? result = window.ShowDialog();
            // Returns the selection list on OK; because Validate rejects an empty selection, a
            // non-null result has at least one page.
            if (result == true) { return window.selectedObjects; }
            else { return null; }
        }
        public static List<NGPluginPage> SelectPages(NGSession session, string parentUID, Window owner) {
            WindowSelectPage window = new WindowSelectPage(session, parentUID, true) { Owner = owner, WindowStartupLocation = WindowStartupLocation.CenterOwner };
            bool? result = window.ShowDialog();
            if (result == true) { return window.selectedObjects; }
            else { return null; }
        }
        public static List<NGPluginPage> SelectPages(NGSession session, string parentUID, Control owner) {
            return SelectPages(session, parentUID, NGUI.GetParentWindow(owner));
        }


        bool Accept() {
            if(Validate()) { ReadFromControls(); return true; }
            else { return false; }
        }
        void WriteToControls() {
            // Sets the selector's starting UID before the None button is shown or hidden, both on
            // the first Loaded event.
            pageSelectorBig.ObjectUID = objectUID;
            buttonNone.Visibility = showNone ? Visibility.Visible : Visibility.Collapsed;
        }
        void ReadFromControls() {
            objectUID = pageSelectorBig.ObjectUID;
            // Both values come from the selector at the moment OK passes Validate, so the UID and
            // the list are read together.
            selectedObjects = pageSelectorBig.SelectedObjects;
        }
        bool Validate() {
            // An empty selection shows the selectionEmpty resource text under the window title and
            // returns false, so DialogResult stays unset and the dialog stays open for another
            // try.
            if(pageSelectorBig.SelectedObjects.Count == 0) {
                MessageBox.Show((string)this.FindResource("selectionEmpty"), Title, MessageBoxButton.OK, MessageBoxImage.Warning);
                return false;
            }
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
        private void buttonNone_Click(object sender, RoutedEventArgs e) {
            // The empty string marks that no page was chosen; DialogResult true closes the dialog
            // without running Validate.
            objectUID = "";
            this.DialogResult = true;
        }
        private void Window_Loaded(object sender, RoutedEventArgs e) {
            WriteToControls();
        }
    }
}
