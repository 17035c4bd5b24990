/*
 * Shows the display name of a folder chosen by UID, and lets the user pick, clear, inherit or go
 * to it through four routed commands. Any change to Session or SelectedUID runs Load, which queues
 * an ancestor load on the session's folder controller and, when that finishes, writes the folder's
 * display name into FolderCaption. The private LoadState property is the one switch that decides
 * which status element is visible: the folder grid, the not-initialized text, the wait label or
 * one of the two error labels. SelectFolder opens the picker window and raises FolderChanged only
 * when the chosen UID differs from the current one.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace ZalvaRo.UI {

    /// <summary>A folder selector control. You should handle the FolderChanged event to know when the user changes the folder.</summary>
    public partial class FolderSelectorSmall : UserControl {

        #region Private members

        /// <summary>
        /// Backing value of LoadState. Assign through the property so that visibility and command
        /// states stay in step.
        /// </summary>
        private NGObject.LoadStates loadState;

        #endregion // Private members

        #region Events

        /// <summary>When the user asks to go to the selected folder.</summary>
        public event RoutedEventHandler GotoFolder { add { AddHandler(GotoFolderEvent, value); } remove { RemoveHandler(GotoFolderEvent, value); } }
        /// <summary>
        /// Bubbles up from this control, so a containing window can handle navigation for any
        /// selector inside it.
        /// </summary>
        public static readonly RoutedEvent GotoFolderEvent = EventManager.RegisterRoutedEvent("GotoFolder", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(FolderSelectorSmall));

        /// <summary>When the control's folder changes.</summary>
        public event RoutedEventHandler FolderChanged { add { AddHandler(FolderChangedEvent, value); } remove { RemoveHandler(FolderChangedEvent, value); } }
        /// <summary>
        /// Raised only by SelectFolder after a different folder is chosen. Setting SelectedUID
        /// directly, including through the Delete and Inherit commands, reloads the caption without
        /// raising it.
        /// </summary>
        public static readonly RoutedEvent FolderChangedEvent = EventManager.RegisterRoutedEvent("FolderChanged", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(FolderSelectorSmall));


        #endregion //Events

        #region Methods

        /// <summary>The constructor.</summary>
        public FolderSelectorSmall() {
            // Must run first, since the LoadState setter and the Set methods below write to
            // elements created here.
            InitializeComponent();
            LoadState = NGObject.LoadStates.NotInitialized;
            // Property-changed callbacks do not fire for default values, so the initial ShowGo and
            // ShowInherit visibility is applied here.
            SetShowGo();
            SetShowInherit();
        }

        #region Dependency properties

        /// <summary>Parent form of the control. Usually the current <see cref="NGSession"></see>.</summary>
        [System.ComponentModel.Category("Common Properties")]
        public NGSession Session {
            get { return (NGSession)GetValue(SessionProperty); }
            set { SetValue(SessionProperty, value); }
        }
        /// <summary>
        /// Changing the session starts a new caption load for the current SelectedUID.
        /// </summary>
        public static readonly DependencyProperty SessionProperty = DependencyProperty.Register("Session", typeof(NGSession), typeof(FolderSelectorSmall), new UIPropertyMetadata(null, (s, e) => { ((FolderSelectorSmall)s).Load(); }));

        /// <summary>UID of the object currently selected.</summary>
        [System.ComponentModel.Category("Common Properties")]
        public string SelectedUID {
            get { return (string)GetValue(SelectedUIDProperty); }
            set { SetValue(SelectedUIDProperty, value); }
        }
        /// <summary>
        /// Each change reloads. The empty default leaves the control NotInitialized until a UID
        /// arrives, and the inherit UID is shown as text rather than loaded.
        /// </summary>
        public static readonly DependencyProperty SelectedUIDProperty = DependencyProperty.Register("SelectedUID", typeof(string), typeof(FolderSelectorSmall), new UIPropertyMetadata("", (s, e) => { ((FolderSelectorSmall)s).Load(); }));

        /// <summary>The root folder UID. By default, the whole project (w0000000000000000000000000000004).</summary>
        public string RootUID {
            get { return (string)GetValue(RootUIDProperty); }
            set { SetValue(RootUIDProperty, value); }
        }
        /// <summary>
        /// SelectFolder passes this to the picker window as its root, and nothing else here reads
        /// it.
        /// </summary>
        public static readonly DependencyProperty RootUIDProperty = DependencyProperty.Register("RootUID", typeof(string), typeof(FolderSelectorSmall), new UIPropertyMetadata("w0000000000000000000000000000004"));

        /// <summary>The default folder UID. Folder that is initially shown or returned if the user tries to inherit the parent one.</summary>
        [System.ComponentModel.Category("Common Properties")]
        public string DefaultUID {
            get { return (string)GetValue(DefaultUIDProperty); }
            set { SetValue(DefaultUIDProperty, value); }
        }
        /// <summary>
        /// SelectFolder uses this as the picker's starting folder when SelectedUID is empty or is
        /// the inherit UID.
        /// </summary>
        public static readonly DependencyProperty DefaultUIDProperty = DependencyProperty.Register("DefaultUID", typeof(string), typeof(FolderSelectorSmall), new UIPropertyMetadata(""));

        /// <summary>Show button to go to the folder.</summary>
        [System.ComponentModel.Category("Common Properties")]
        public bool ShowGo {
            get { return (bool)GetValue(ShowGoProperty); }
            set { SetValue(ShowGoProperty, value); }
        }
        public static readonly DependencyProperty ShowGoProperty = DependencyProperty.Register("ShowGo", typeof(bool), typeof(FolderSelectorSmall), new UIPropertyMetadata(false, (s, e) => { ((FolderSelectorSmall)s).SetShowGo(); }));

        private void SetShowGo() {
            buttonGo.Visibility = NGUI.BoolToVisibilty(ShowGo);
        }

        /// <summary>Show button to inherit from parent folder.</summary>
        [System.ComponentModel.Category("Common Properties")]
        public bool ShowInherit {
            get { return (bool)GetValue(ShowInheritProperty); }
            set { SetValue(ShowInheritProperty, value); }
        }
        public static readonly DependencyProperty ShowInheritProperty = DependencyProperty.Register("ShowInherit", typeof(bool), typeof(FolderSelectorSmall), new UIPropertyMetadata(false, (s, e) => { ((FolderSelectorSmall)s).SetShowInherit(); }));

        private void SetShowInherit() {
            buttonInherit.Visibility = NGUI.BoolToVisibilty(ShowInherit);
        }

        /// <summary>Show button and menu to delete folder selection (inherits from parent).</summary>
        [System.ComponentModel.Category("Common Properties")]
        public bool ShowDelete {
            get { return (bool)GetValue(ShowDeleteProperty); }
            set { SetValue(ShowDeleteProperty, value); }
        }
        public static readonly DependencyProperty ShowDeleteProperty = DependencyProperty.Register("ShowDelete", typeof(bool), typeof(FolderSelectorSmall), new UIPropertyMetadata(true, (s, e) => { ((FolderSelectorSmall)s).SetShowDelete(); }));

        private void SetShowDelete() {
            buttonDelete.Visibility = NGUI.BoolToVisibilty(ShowDelete);
            // The one flag controls both the delete button and the delete menu entry.
            menuDelete.Visibility = NGUI.BoolToVisibilty(ShowDelete);
        }

        /// <summary>The name of the folder selected (for display only, not editable). If set as a binding, you must use "Mode=OneWayToSource".</summary>
        public string FolderCaption {
            get { return (string)GetValue(FolderCaptionProperty); }
            set { SetValue(FolderCaptionProperty, value); }
        }
        /// <summary>
        /// Written by Load: cleared when a load starts and filled with the folder's display name on
        /// success. It stays empty after a failure or when nothing is selected.
        /// </summary>
        public static readonly DependencyProperty FolderCaptionProperty = DependencyProperty.Register("FolderCaption", typeof(string), typeof(FolderSelectorSmall), new UIPropertyMetadata(""));

        #endregion //Dependency properties

        /// <summary>Set controls visibility.</summary>
        private NGObject.LoadStates LoadState {
            get { return loadState; }
            set {
                loadState = value;
                // Each listed state makes exactly one of the five status elements visible and
                // hides the other four. A value not listed leaves all of them as they were.
                switch (loadState) {
                    case NGObject.LoadStates.NotInitialized:
                        gridFolder.Visibility = Visibility.Hidden;
                        textBlockNotInitialized.Visibility = Visibility.Visible;
                        waitLabel.Visibility = Visibility.Hidden;
                        labelNotFound.Visibility = Visibility.Hidden;
                        labelError.Visibility = Visibility.Hidden;
                        break;
                    case NGObject.LoadStates.Normal:
                        gridFolder.Visibility = Visibility.Visible;
                        textBlockNotInitialized.Visibility = Visibility.Hidden;
                        waitLabel.Visibility = Visibility.Hidden;
                        labelNotFound.Visibility = Visibility.Hidden;
                        labelError.Visibility = Visibility.Hidden;
                        break;
                    case NGObject.LoadStates.Loading:
                        gridFolder.Visibility = Visibility.Hidden;
                        textBlockNotInitialized.Visibility = Visibility.Hidden;
                        waitLabel.Visibility = Visibility.Visible;
                        labelNotFound.Visibility = Visibility.Hidden;
                        labelError.Visibility = Visibility.Hidden;
                        break;
                    case NGObject.LoadStates.NotFound:
                        gridFolder.Visibility = Visibility.Hidden;
                        textBlockNotInitialized.Visibility = Visibility.Hidden;
                        waitLabel.Visibility = Visibility.Hidden;
                        labelNotFound.Visibility = Visibility.Visible;
                        labelError.Visibility = Visibility.Hidden;
                        break;
                    case NGObject.LoadStates.Error:
                        gridFolder.Visibility = Visibility.Hidden;
                        textBlockNotInitialized.Visibility = Visibility.Hidden;
                        waitLabel.Visibility = Visibility.Hidden;
                        labelNotFound.Visibility = Visibility.Hidden;
                        labelError.Visibility = Visibility.Visible;
                        break;
                }
                // Makes WPF re-query CanExecute, so the command-bound buttons and menu refresh for
                // the new state.
                CommandManager.InvalidateRequerySuggested();
            }
        }

        /// <summary>Executed when the user clic on GO button.</summary>
        private void HandleGotoFolder() {
            RaiseEvent(new RoutedEventArgs(GotoFolderEvent, this));
        }

        /// <summary>Load the name of the folder</summary>
        private void Load() {
            // Loads only when a session exists and a real folder UID is selected; the empty UID
            // and the inherit UID fall to the else branch. Example: a SelectedUID of "" gives
            // NotInitialized with the notSelected resource text.
            if (Session != null && SelectedUID != "" && SelectedUID != "w1111111111111111111111111111111") {
                FolderCaption = "";
                LoadState = NGObject.LoadStates.Loading;
                // The UID is captured when the load is queued. A load whose UID is no longer the
                // selection when it completes is ignored, so it cannot overwrite a newer one.
                var uid = SelectedUID;
                // The success callback reads the folder from the controller by UID, so it relies
                // on the ancestor load having made that folder available there. Errors reach
                // HandleError only if the selection has not changed meanwhile.
                Session.FolderController.QueueLoadAncestors(uid, (obj) => {
                    if (uid != SelectedUID) return;
                    FolderCaption = Session.FolderController.GetFolder(uid).DisplayName;
                    LoadState = NGObject.LoadStates.Normal;
                },
                (loadException) => { if (uid == SelectedUID) HandleError(loadException); });
            }
            else {
                // The state is set before the text; both outcomes reuse the not-initialized text
                // block with a resource string.
                LoadState = NGObject.LoadStates.NotInitialized;
                if (SelectedUID == "w1111111111111111111111111111111") {
                    textBlockNotInitialized.Text = (string)FindResource("inherit");
                }
                else {
                    textBlockNotInitialized.Text = (string)FindResource("notSelected");
                }
            }
        }

        /// <summary>Handle exception while loading.</summary>
        /// <param name="loadException"></param>
        private void HandleError(System.Exception loadException) {
            // A missing folder and a folder in the trash both show the not-found label. Every
            // other exception shows the generic error label.
            if (loadException is NGRestNotFoundException || loadException is NGRestInTrashException) {
                LoadState = NGObject.LoadStates.NotFound;
            }
            else {
                LoadState = NGObject.LoadStates.Error;
            }
        }

        #region Commands

        /// <summary>Select a new folder.</summary>
        /// <returns>True if user selected folder.</returns>
        public bool SelectFolder() {
            // Chooses where the picker starts: the current selection, or DefaultUID when nothing
            // real is selected. Example: a SelectedUID of "" and the inherit UID both start the
            // picker at DefaultUID.
            var defaultUID = SelectedUID;
            if (defaultUID == "") {
                defaultUID = DefaultUID;
            }
            if (defaultUID == "w1111111111111111111111111111111") {
                defaultUID = DefaultUID;
            }

            var folder = WindowSelectFolder.SelectFolder(Session, defaultUID, RootUID, this);
            // Choosing the folder that is already selected changes nothing and raises no event,
            // yet the method still returns true.
            if (folder != null && SelectedUID != folder.ObjectUID) {
                // Assigning SelectedUID runs Load first, so the caption load is already queued
                // when FolderChanged handlers run.
                SelectedUID = folder.ObjectUID;
                RaiseEvent(new RoutedEventArgs(FolderChangedEvent, this));
            }
            return folder != null;
        }

        /// <summary>Delete folder selection (inherits from parent).</summary>
        private void DeleteFolder() {
            // The empty UID sends Load to the not-selected branch, which shows the notSelected
            // text.
            SelectedUID = "";
        }

        private void CommandBindingSelect_Executed(object sender, ExecutedRoutedEventArgs e) {
            SelectFolder();
        }

        private void CommandBindingDelete_Executed(object sender, ExecutedRoutedEventArgs e) {
            DeleteFolder();
        }

        private void CommandBindingDelete_CanExecute(object sender, CanExecuteRoutedEventArgs e) {
            // Enabled whenever any UID is set, including the inherit UID.
            e.CanExecute = false;
            if (SelectedUID == "") {
                return;
            }
            e.CanExecute = true;
        }

        private void CommandBindingGo_CanExecute(object sender, CanExecuteRoutedEventArgs e) {
            // Same rule as Delete: only the empty UID disables Go.
            e.CanExecute = false;
            if (SelectedUID == "") {
                return;
            }
            e.CanExecute = true;
        }

        private void CommandBindingGo_Executed(object sender, ExecutedRoutedEventArgs e) {
            HandleGotoFolder();
        }

        private void CommandBindingInherit_Executed(object sender, ExecutedRoutedEventArgs e) {
            // Load sees this UID and shows the inherit text instead of loading a folder.
            SelectedUID = "w1111111111111111111111111111111";
        }

        private void CommandBindingInherit_CanExecute(object sender, CanExecuteRoutedEventArgs e) {
            // Disabled while the selection is already the inherit UID.
            e.CanExecute = SelectedUID != "w1111111111111111111111111111111";
        }

        #endregion // Commands

        #endregion //Methods
    }

    /// <summary>Contains commands for <see cref="FolderSelectorSmall"/> control.</summary>
    public static class FolderSelectorSmallCommands {

        /// <summary>Select button pressed, usually open a folder selector window.</summary>
        public static readonly RoutedUICommand Select = new RoutedUICommand("Select", "Select", typeof(FolderSelectorSmallCommands));

        /// <summary>Delete menu item pressed, reset control selection and inherit from parent.</summary>
        public static readonly RoutedUICommand Delete = new RoutedUICommand("Delete", "Delete", typeof(FolderSelectorSmallCommands));
        
        /// <summary>Go button pressed, navigate to folder.</summary>
        public static readonly RoutedUICommand Go = new RoutedUICommand("Go", "Go", typeof(FolderSelectorSmallCommands));

        /// <summary>Set folder to Inherited.</summary>
        public static readonly RoutedUICommand Inherit = new RoutedUICommand("Inherit", "Inherit", typeof(FolderSelectorSmallCommands));
    }
}
