/*
 * Shows a modal confirmation for moving one group to the trash or deleting it permanently,
 * depending on trashOnly. DeleteGroup builds the window and opens it modally. Window_Loaded fills
 * in the icon and texts. The OK click queues the matching TrashController call with two callbacks.
 * The success or error callback then sets DialogResult, which closes the dialog and makes
 * DeleteGroup return true only on success.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Input;

namespace ZalvaRo.UI
{
    public partial class WindowDeleteGroup : Window
    {
        private NGSession session;
        private NGGroup groupToDelete;
        private NGObject.LoadStates loadState;

        /// <summary>
        /// Write-only property that keeps the UI in step with the state. Saving shows the wait
        /// matte and locks both buttons so the request cannot be sent twice. Every other state,
        /// including Normal and Error, hides the matte and unlocks the buttons again.
        /// </summary>
        private NGObject.LoadStates LoadState
        {
            set
            {
                loadState = value;
                switch (loadState)
                {
                    case NGObject.LoadStates.Saving:
                        waitMatteDelete.Visibility = Visibility.Visible;
                        buttonOK.IsEnabled = false;
                        buttonCancel.IsEnabled = false;
                        Cursor = Cursors.Wait;
                        break;
                    default:
                        waitMatteDelete.Visibility = Visibility.Collapsed;
                        buttonOK.IsEnabled = true;
                        buttonCancel.IsEnabled = true;
                        Cursor = null;
                        break;
                }
            }
        }

        private bool trashOnly = true;
        /// <summary>
        /// Initializes a new instance of the WindowDeleteGroup class.
        /// </summary>
        public WindowDeleteGroup(NGSession session, NGGroup groupToDelete, bool trashOnly)
        {
            this.session = session;
            this.groupToDelete = groupToDelete;
            this.trashOnly = trashOnly;
            InitializeComponent();
        }

        private void WriteToControls()
        {
            // The same resources hold both wordings. The confirmation text is a format string
            // whose placeholder gets the group's name.
            if (trashOnly)
            {
                imageConfirm.Source = NGUI.FindImageInRessources("/48x48/Trash.png");
                headerConfirm.Text = (string)FindResource("Trash");
                Title = headerConfirm.Text;
                textBlockConfirm.Text = string.Format(((string)FindResource("ConfirmTrash")), groupToDelete.Name);
            }
            else
            {
                imageConfirm.Source = NGUI.FindImageInRessources("/48x48/Delete.png");
                headerConfirm.Text = (string)FindResource("Delete");
                Title = headerConfirm.Text;
                textBlockConfirm.Text = string.Format(((string)FindResource("ConfirmDelete")), groupToDelete.Name);
            }
        }

        /// <summary>
        /// Locks the UI before queuing so that OK cannot queue a second request while one is
        /// pending. The result arrives later through OnDeleteSuccess or OnDeleteError.
        /// </summary>
        private void Accept()
        {
            LoadState = NGObject.LoadStates.Saving;
            if (trashOnly)
            {
                session.TrashController.QueueTrash(groupToDelete,
                    OnDeleteSuccess,
                    OnDeleteError
                );
            }
            else
            {
                session.TrashController.QueueDelete(groupToDelete,
                    OnDeleteSuccess,
                    OnDeleteError
                );
            }
        }

        /// <summary>
        /// Unlocks the UI and shows the exception, then sets DialogResult to false, so the dialog
        /// closes and DeleteGroup returns false.
        /// </summary>
        private void OnDeleteError(Exception ex)
        {
            LoadState = NGObject.LoadStates.Error;
            NGUI.HandleException(ex, this);
            DialogResult = false;
        }

        private void OnDeleteSuccess(List<NGObjectChange> objectChanges)
        {
            LoadState = NGObject.LoadStates.Normal;
            DialogResult = true;
        }

        /// <summary>
        /// Only a DialogResult of true counts as success; false or null gives false.
        /// </summary>
        public static bool DeleteGroup(NGSession session, NGGroup groupToDelete, bool trashOnly)
        {
            var w = new WindowDeleteGroup(session, groupToDelete, trashOnly);
            return w.ShowDialog() == true;
        }

        private void CommandBindingHelp_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            NGUI.ShowHelpForWindow(this, false);
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            WriteToControls();
            System.Media.SystemSounds.Exclamation.Play();
        }

        private void buttonOK_Click(object sender, RoutedEventArgs e)
        {
            Accept();
        }
    }
}
