/*
 * Modal folder picker that shows a folder tree under rootUID and marks the folder given by
 * objectUID once its ancestors have been queued for loading. SelectFolder returns the chosen
 * NGFolder object, while SelectFolderOrNone returns its UID string, or an empty string when None
 * is pressed; both return null when the dialog does not close with a true result. OK is accepted
 * only while the tree has a selected folder. The tree root, the None button and the ancestor load
 * are all set up when the window loads, after the static helpers have set showNone and the owner.
 */
using System.Windows;
using System.Windows.Controls;

namespace ZalvaRo.UI {
    public partial class WindowSelectFolder : Window {
        string objectUID;
        /// <summary>
        /// Passed to the tree as its root on load, which limits what the user can pick.
        /// </summary>
        string rootUID;
        bool showNone = false;
        /// <summary>
        /// Filled only by ReadFromControls on OK; after None it stays null, but only the OrNone
        /// helpers reach None and they return objectUID instead.
        /// </summary>
        NGFolder selectedObject;

        [System.ComponentModel.Category("Common Properties")]
        public NGSession Session {
            set { SetValue(SessionProperty, value); }
            get { return (NGSession)GetValue(SessionProperty); }
        }
        public static readonly DependencyProperty SessionProperty =
            DependencyProperty.Register("Session", typeof(NGSession), typeof(WindowSelectFolder), new UIPropertyMetadata(null));

        public WindowSelectFolder(NGSession session, string objectUID, string rootUID) {
            this.Session = session;
            this.objectUID = objectUID;
            this.rootUID = rootUID;
            InitializeComponent();
        }

        public static NGFolder SelectFolder(NGSession session, string objectUID, string rootUID) {
            WindowSelectFolder window = new WindowSelectFolder(session, objectUID, rootUID) 
                { WindowStartupLocation = WindowStartupLocation.CenterScreen };
            bool? result = window.ShowDialog();
            // Returns the folder object itself, not its UID; null means the dialog was closed
            // without OK.
            if(result == true) { return window.selectedObject; }
            else { return null; }
        }
        public static NGFolder SelectFolder(NGSession session, string objectUID, string rootUID, Window owner) {
            WindowSelectFolder window = new WindowSelectFolder(session, objectUID, rootUID) 
                { Owner = owner, WindowStartupLocation = WindowStartupLocation.CenterOwner };
            bool? result = window.ShowDialog();
            if (result == true) { return window.selectedObject; }
            else { return null; }
        }
        public static NGFolder SelectFolder(NGSession session, string objectUID, string rootUID, Control owner) {
            return SelectFolder(session, objectUID, rootUID, NGUI.GetParentWindow(owner));
        }

        public static string SelectFolderOrNone(NGSession session, string objectUID, string rootUID) {
            WindowSelectFolder window = new WindowSelectFolder(session, objectUID, rootUID) {
                showNone = true, WindowStartupLocation = WindowStartupLocation.CenterScreen
            };
            bool? result = window.ShowDialog();
            // Returns "" after None, the chosen folder's UID after OK, and null otherwise.
            if (result == true) { return window.objectUID; }
            else { return null; }
        }
        public static string SelectFolderOrNone(NGSession session, string objectUID, string rootUID, Window owner) {
            WindowSelectFolder window = new WindowSelectFolder(session, objectUID, rootUID) {
                showNone = true, Owner = owner, WindowStartupLocation = WindowStartupLocation.CenterOwner
            };
            bool? result = window.ShowDialog();
            if (result == true) { return window.objectUID; }
            else { return null; }
        }
        public static string SelectFolderOrNone(NGSession session, string objectUID, string rootUID, Control owner) {
            return SelectFolderOrNone(session, objectUID, rootUID, NGUI.GetParentWindow(owner));
        }


        /// <summary>
        /// ReadFromControls reads SelectedFolder directly, so OK is rejected while nothing is
        /// selected.
        /// </summary>
        bool Accept() {
            if (treeViewFolder.SelectedFolder == null) { return false; }
            ReadFromControls();
            return true;
        }
        void WriteToControls() {
            treeViewFolder.RootUID = this.rootUID;
            buttonNone.Visibility = showNone ? Visibility.Visible : Visibility.Collapsed;

            // The folder is marked in the callback of QueueLoadAncestors rather than straight
            // away, so the lookup by UID and MarkItem run only after that queued load reports
            // back.
            Session.FolderController.QueueLoadAncestors(objectUID, (ho) => {
                treeViewFolder.MarkItem(Session.FolderController.GetFolder(objectUID));
            }, null);
        }
        void ReadFromControls() {
            selectedObject = treeViewFolder.SelectedFolder;
            // Both fields are set from the same selected folder, so the object and UID returned by
            // the two helper families always agree.
            objectUID = selectedObject.ObjectUID;
        }


        void CommandBindingHelp_Executed(object sender, System.Windows.Input.ExecutedRoutedEventArgs e) {
            NGUI.ShowHelpForWindow(this);
        }
        private void buttonOK_Click(object sender, RoutedEventArgs e) {
            if (Accept()) { this.DialogResult = true; }
        }
        private void Window_Loaded(object sender, RoutedEventArgs e) {
            WriteToControls();
        }
        private void buttonNone_Click(object sender, RoutedEventArgs e) {
            // An empty UID marks that no folder was chosen, and DialogResult true closes the
            // window so the helper returns it.
            objectUID = "";
            this.DialogResult = true;
        }
    }
}
