namespace ZalvaRo.UI {
    /// <summary>
    /// Window that allows the folder to be moved.
    /// </summary>
    public partial class WindowMoveFolder : System.Windows.Window {
        /// <summary>
        /// Folder that will be moved.
        /// </summary>
        private NGFolder folderToMove;

        /// <summary>
        /// Folder that the folder is moved into.
        /// </summary>
        private NGFolder parentFolder;

        /// <summary>
        /// Preselected target folder, if any.
        /// </summary>
        private NGFolder newParentFolder;

        /// <summary>
        /// Root of the folder tree.
        /// </summary>
        private string rootUID;

        /// <summary>
        /// Current load state.
        /// </summary>
        private NGObject.LoadStates loadState;

        /// <summary>
        /// Whether manual sorting was chosen instead of moving.
        /// </summary>
        private bool sortManualClicked;

        /// <summary>
        /// Session used for the move.
        /// </summary>
        private NGSession session { get; set; }

        /// <summary>
        /// Constructor that will open a new dialog window.
        /// </summary>
        public WindowMoveFolder(NGSession session) {
            this.session = session;
            this.InitializeComponent();
        }

        /// <summary>
        /// Components of the load state of the control.
        /// </summary>
        private NGObject.LoadStates LoadState {
            get {
                return this.loadState;
            }
            set {
                this.loadState = value;
                switch(this.loadState) {
                    case NGObject.LoadStates.Moving:
                    this.waitMatte.Visibility = System.Windows.Visibility.Visible;
                    this.buttonCancel.IsEnabled = false;
                    this.buttonOK.IsEnabled = false;
                    break;

                    default:
                    this.waitMatte.Visibility = System.Windows.Visibility.Hidden;
                    this.buttonCancel.IsEnabled = true;
                    this.buttonOK.IsEnabled = true;
                    break;
                }
            }
        }

        /// <summary>
        /// Controller class to create a new instance of the dialog and to process any results.
        /// </summary>
        public static bool MoveFolder(NGSession session, string rootUID, NGFolder folderToMove, NGFolder newParentFolder) {
            WindowMoveFolder window = new WindowMoveFolder(session);
            window.WindowStartupLocation = System.Windows.WindowStartupLocation.CenterScreen;

            // These fields are set after construction but before ShowDialog, because
            // WriteToControls reads them in the Loaded handler.
            window.rootUID = rootUID;
            window.folderToMove = folderToMove;
            window.newParentFolder = newParentFolder;

            // True is returned only after OnMoveSuccess has run.
            if(window.ShowDialog() == true) {
                return true;
            }
            
            // Manual sorting opens after this dialog has closed, using the folder's current
            // parent. The cast relies on the Sort Manually controls being shown only when that
            // parent is an NGTopic.
            if(window.sortManualClicked) {
                WindowSortManualTopics.SortTopics(session, (NGTopic)session.FolderController.GetFolder(folderToMove.ParentUID));
            }

            return false;
        }

        /// <summary>
        /// Controller class to create a new instance of the dialog and to process any results.
        /// </summary>
        public static bool MoveFolder(NGSession session, string rootUID, NGFolder folderToMove, NGFolder newParentFolder, System.Windows.Window owner) {
            WindowMoveFolder window = new WindowMoveFolder(session);
            window.Owner = owner;
            window.WindowStartupLocation = System.Windows.WindowStartupLocation.CenterOwner;

            window.rootUID = rootUID;
            window.folderToMove = folderToMove;
            window.newParentFolder = newParentFolder;

            if(window.ShowDialog() == true) {
                return true;
            }

            // Same flow as the overload without an owner: manual sorting runs only after this
            // dialog has closed.
            if(window.sortManualClicked) {
                WindowSortManualTopics.SortTopics(session, (NGTopic)session.FolderController.GetFolder(folderToMove.ParentUID));
            }

            return false;
        }

        /// <summary>
        /// Controller class to create a new instance of the dialog and to process any results.
        /// </summary>
        public static bool MoveFolder(NGSession session, string rootUID, NGFolder folderToMove, NGFolder newParentFolder, System.Windows.Controls.Control owner) {
            return WindowMoveFolder.MoveFolder(session, rootUID, folderToMove, newParentFolder, NGUI.GetParentWindow(owner));
        }

        /// <summary>
        /// Save the settings.
        /// </summary>
        private void Accept() {
            // A preselected target takes precedence. In that mode the tree is hidden, so its
            // selection is not used.
            if(this.newParentFolder != null) {
                this.parentFolder = this.newParentFolder;
            }
            else {
                this.parentFolder = (NGFolder)this.treeViewFolder.InnerTreeView.SelectedItem;
            }

            // Moving shows the wait matte and disables both buttons. Window_Closing refuses to
            // close while the move runs.
            this.LoadState = NGObject.LoadStates.Moving;
            this.session.FolderController.QueueMove(this.folderToMove, this.parentFolder,

                                                    /* SUCCESS  */
                                                    this.OnMoveSuccess,

                                                    /* ERROR    */
                                                    this.OnMoveError
                                                );
        }

        /// <summary>
        /// Close the window after a successful move.
        /// </summary>
        private void OnMoveSuccess(System.Collections.Generic.List<NGObjectChange> result) {
            // The state is reset before DialogResult is set, otherwise Window_Closing would cancel
            // the close while still in Moving.
            this.LoadState = NGObject.LoadStates.Normal;
            this.DialogResult = true;
        }

        /// <summary>
        /// Report a failed move.
        /// </summary>
        private void OnMoveError(System.Exception ex) {
            // Error re-enables the buttons, so the user can pick another folder in the tree
            // and try again.
            this.LoadState = NGObject.LoadStates.Error;

            // A recursion error means the target lies inside the folder being moved. The message
            // names both folders.
            if(ex is NGRestRecursionException) {
                System.Windows.MessageBox.Show(
                string.Format((string)FindResource("errorRecursive"),
                folderToMove.DisplayName, parentFolder.DisplayName),
                this.Title,
                System.Windows.MessageBoxButton.OK,
                System.Windows.MessageBoxImage.Exclamation
                );
                // In confirmation mode there is no tree to choose another target, so the dialog
                // closes as cancelled. In tree mode it stays open.
                if(newParentFolder != null) {
                    this.DialogResult = false;
                }
            }
            else {
                // Any other error is reported without closing the dialog.
                NGUI.HandleException(ex);
            }
        }

        /// <summary>
        /// Load the controls with initial values.
        /// </summary>
        private void WriteToControls() {
            // The tree needs its session and root before it can show folders, so these are set
            // first.
            this.treeViewFolder.Session = this.session;
            this.treeViewFolder.RootUID = this.rootUID;

            if(this.newParentFolder == null) {
                this.textBlockDescription.Text = string.Format((string)FindResource("selectFolder"), folderToMove.DisplayName);
                this.treeViewFolder.MarkItem(folderToMove);
            }
            else {
                this.textBlockDescription.Text = string.Format((string)FindResource("confirmMoveFolder"), folderToMove.DisplayName, newParentFolder.DisplayName);
                // Confirmation mode needs no tree, so it is collapsed and the window is made
                // shorter to fit the text.
                this.treeViewFolder.Visibility = System.Windows.Visibility.Collapsed;
                this.Height = 300;

                // Manual sorting is offered only when the target has the same parent as the folder
                // being moved and that parent is an NGTopic. In that case the request is really a
                // reorder within one topic.
                if(this.session.FolderController.GetFolder(folderToMove.ParentUID) is NGTopic && this.newParentFolder.ParentUID == this.folderToMove.ParentUID) {
                    this.buttonManualSort.Visibility = System.Windows.Visibility.Visible;
                    this.textBlockManualSort.Visibility = System.Windows.Visibility.Visible;
                }
            }
            // Normal enables OK and Cancel and hides the wait matte.
            this.LoadState = NGObject.LoadStates.Normal;
        }

        /// <summary>
        /// Show Help window.
        /// </summary>
        private void CommandBindingHelp_Executed(object sender, System.Windows.Input.ExecutedRoutedEventArgs e) {
            NGUI.ShowHelpForWindow(this, false);
        }

        /// <summary>
        /// Close the window.
        /// </summary>
        private void buttonCancel_Click(object sender, System.Windows.RoutedEventArgs e) {
            // Do nothing.
        }

        /// <summary>
        /// Save the settings BEFORE closing the window.
        /// </summary>
        private void buttonOK_Click(object sender, System.Windows.RoutedEventArgs e) {
            this.Accept();
        }

        /// <summary>
        /// Write the details to the controls on load.
        /// </summary>
        private void Window_Loaded(object sender, System.Windows.RoutedEventArgs e) {
            this.WriteToControls();
        }

        /// <summary>
        /// Cancel when closing the window.
        /// </summary>
        private void Window_Closing(object sender, System.ComponentModel.CancelEventArgs e) {
            if(this.LoadState == NGObject.LoadStates.Moving) {
                e.Cancel = true;
            }
        }

        /// <summary>
        /// Button to open Manual Sort window.
        /// </summary>
        private void buttonManualSort_Click(object sender, System.Windows.RoutedEventArgs e) {
            // MoveFolder reads this flag after ShowDialog returns and then opens the manual sort
            // window.
            this.sortManualClicked = true;

            // This will cause "Move cancelled" result on return from dialog.
            this.DialogResult = false;
        }
    }
}
