/*
 * Shows a modal confirmation for one user: the user can be moved to the trash, deleted outright,
 * or disabled instead. The static DeleteUser opens the window and returns true only when a queued
 * operation reports success. Window_Loaded fills the icon and texts from trashOnly and the user's
 * Enabled flag. Accept and DeactivateUser both set LoadState to Saving, which locks the buttons,
 * and then queue work on the session's controllers. Their callbacks reset LoadState and set
 * DialogResult, which ends the dialog.
 */
using System.Windows;
using System.Windows.Input;
using System.Collections.Generic;

namespace ZalvaRo.UI
{
    public partial class WindowDeleteUser : Window
    {
        private NGSession session;
        private NGUser userToDelete;
        private NGUser userToDeactivate;

        private NGObject.LoadStates loadState;
        /// <summary>
        /// Setter only. Loading shows the save matte and Saving shows the delete matte, and both
        /// lock the buttons and show the wait cursor. Every other state, such as Normal or Error,
        /// hides both mattes and re-enables the buttons.
        /// </summary>
        private NGObject.LoadStates LoadState
        {
            set
            {
                loadState = value;

                switch (loadState)
                {
                    case NGObject.LoadStates.Loading:
                        waitMatteDelete.Visibility = Visibility.Hidden;
                        waitMatteSave.Visibility = Visibility.Visible;
                        buttonOK.IsEnabled = false;
                        buttonCancel.IsEnabled = false;
                        Cursor = Cursors.Wait;
                        break;

                    case NGObject.LoadStates.Saving:
                        waitMatteDelete.Visibility = Visibility.Visible;
                        waitMatteSave.Visibility = Visibility.Hidden;
                        buttonOK.IsEnabled = false;
                        buttonCancel.IsEnabled = false;
                        Cursor = Cursors.Wait;
                        break;

                    default:
                        waitMatteDelete.Visibility = Visibility.Hidden;
                        waitMatteSave.Visibility = Visibility.Hidden;
                        buttonOK.IsEnabled = true;
                        buttonCancel.IsEnabled = true;
                        Cursor = null;
                        break;
                }
            }
        }
        /// <summary>
        /// When true, Accept queues a trash and the trash icon and texts are used; when false, it
        /// queues a permanent delete.
        /// </summary>
        private bool trashOnly = true;

        public WindowDeleteUser(NGSession session, NGUser UserToDelete, bool trashOnly)
        {
            this.session = session;
            userToDelete = UserToDelete;
            this.trashOnly = trashOnly;
            InitializeComponent();
        }

        private void WriteToControls()
        {
            if (trashOnly)
            {
                imageConfirm.Source = NGUI.FindImageInRessources("/48x48/Trash.png");
                headerConfirm.Text = (string)FindResource("Trash");
                Title = headerConfirm.Text;

                // A user who is already disabled gets a different message, and the text that
                // offers deactivation is collapsed.
                if (userToDelete.Enabled)
                {
                    // The resource string is a format pattern, and its {0} receives the user's
                    // name.
                    textBlockConfirm.Text = string.Format((string)FindResource("ConfirmTrash"), userToDelete.Name);
                    textBlockDeactivate.Visibility = Visibility.Visible;
                }
                else
                {
                    textBlockConfirm.Text = string.Format((string)FindResource("ConfirmTrashAlreadyDisabeld"), userToDelete.Name);
                    textBlockDeactivate.Visibility = Visibility.Collapsed;
                }
            }
            else
            {
                imageConfirm.Source = NGUI.FindImageInRessources("/48x48/Delete.png");
                headerConfirm.Text = (string)FindResource("Delete");
                Title = headerConfirm.Text;

                if (userToDelete.Enabled)
                {
                    textBlockConfirm.Text = string.Format((string)FindResource("ConfirmDelete"), userToDelete.Name);
                    textBlockDeactivate.Visibility = Visibility.Visible;
                }
                else
                {
                    textBlockConfirm.Text = string.Format((string)FindResource("ConfirmDeleteAlreadyDisabeld"), userToDelete.Name);
                    textBlockDeactivate.Visibility = Visibility.Collapsed;
                }
            }
        }

        private void Accept()
        {
            LoadState = NGObject.LoadStates.Saving;

            if (trashOnly)
                session.TrashController.QueueTrash(userToDelete, OnDeleteSuccess, OnDeleteError);
            else
                session.TrashController.QueueDelete(userToDelete, OnDeleteSuccess, OnDeleteError);
        }

        private void DeactivateUser()
        {
            LoadState = NGObject.LoadStates.Saving;
            // The change is made on a clone, so userToDelete stays unchanged unless the save
            // succeeds; OnDeactivateSuccess then copies the clone back into it.
            userToDeactivate = (NGUser)userToDelete.Clone();
            userToDeactivate.Enabled = false;
            // The error callback is shared with deletion, so a failed save also ends the dialog
            // with false.
            session.UserController.QueueSave(userToDeactivate, OnDeactivateSuccess, OnDeleteError);
        }

        private void OnDeactivateSuccess(NGObjectChange oc)
        {
            LoadState = NGObject.LoadStates.Normal;
            userToDeactivate.CloneTo(userToDelete);
            // Setting DialogResult on a window opened with ShowDialog closes it, and ShowDialog
            // returns this value.
            DialogResult = true;
        }

        private void OnDeleteError(System.Exception ex)
        {
            // Error falls into the default branch, so the buttons are re-enabled and the cursor
            // reset before the exception is handled.
            LoadState = NGObject.LoadStates.Error;
            NGUI.HandleException(ex, this);
            // The dialog closes after the error has been handled, so DeleteUser returns false.
            DialogResult = false;
        }

        private void OnDeleteSuccess(List<NGObjectChange> objectChanges)
        {
            LoadState = NGObject.LoadStates.Normal;
            DialogResult = true;
        }

        public static bool DeleteUser(NGSession session, NGUser UserToDelete, bool trashOnly)
        {
            WindowDeleteUser wdo = new WindowDeleteUser(session, UserToDelete, trashOnly);
            bool? r = wdo.ShowDialog();
            // If the window closes without any callback setting DialogResult, ShowDialog returns
            // false, so the method returns true only after success.
            return r.HasValue && r == true;
        }

        #region Events

        private void CommandBindingHelp_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            NGUI.ShowHelpForWindow(this, false);
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            WriteToControls();
            // The warning sound plays after the controls have been filled.
            System.Media.SystemSounds.Exclamation.Play();
        }

        private void buttonOK_Click(object sender, RoutedEventArgs e)
        {
            Accept();
        }

        private void Hyperlink_Click(object sender, RoutedEventArgs e)
        {
            DeactivateUser();
        }

        #endregion
    }
}
