/*
 * Runs one trash, permanent delete, empty-trash or restore operation in a modal dialog with
 * progress and cancel. The static UnTrash and Delete helpers build the window and show it modally.
 * On load, WriteToControls either uses the given objects, fetches their children, or first
 * resolves a uid into a paragraph. The OK click then starts StartDelete at once, or defers it
 * until loading ends. The controller's callbacks drive the shared loadState, which in turn sets
 * the buttons, progress bar and whether the window may close. Cancelling only sets a flag, which
 * the next progress callback hands back to the running operation.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace ZalvaRo.UI
{
    public partial class WindowTrash : Window
    {
        /// <summary>
        /// The mode picks the icon, the resource key prefix, whether children are fetched first,
        /// and which TrashController call runs.
        /// </summary>
        public enum DeleteModes { Trash, Delete, EmptyTash, UnTrash }
        private NGSession session;
        private List<NGObjectNamed> objectsToDelete;
        private NGObjectNamed parentObject;
        private NGObject.LoadStates loadState;
        /// <summary>
        /// Set by CancelOperation and read by both progress callbacks, which pass it back through
        /// their ref cancel argument.
        /// </summary>
        private bool operationIsCancelled;
        /// <summary>
        /// Remembers an OK click made while objects are still loading, so that OnLoadSuccess can
        /// start the operation as soon as the list is ready.
        /// </summary>
        private bool okClicked;
        private DeleteModes deleteMode;
        private bool recursive;
        /// <summary>
        /// The fetched or resolved object list. Delete and EmptyTash act on this list, while Trash
        /// and UnTrash act on objectsToDelete.
        /// </summary>
        private List<NGObjectNamed> loadedObjects;

        private NGObject.LoadStates LoadState
        {
            get { return loadState; }
            set
            {
                loadState = value;
                switch (loadState)
                {
                    // OK stays enabled while loading. A click during this state only sets
                    // okClicked, and the delete begins once the load succeeds.
                    case NGObject.LoadStates.Loading:
                        buttonOK.IsEnabled = true;
                        progressBarProgress.Visibility = Visibility.Visible;
                        textBlockProgress.Visibility = Visibility.Visible;
                        progressBarProgress.IsIndeterminate = true;
                        Cursor = Cursors.AppStarting;
                        break;
                    // The progress bar becomes determinate here; StartDelete sets its Maximum, and
                    // OnDeleteProgress moves it forward.
                    case NGObject.LoadStates.Saving:
                        buttonOK.IsEnabled = false;
                        progressBarProgress.Visibility = Visibility.Visible;
                        textBlockProgress.Visibility = Visibility.Visible;
                        progressBarProgress.IsIndeterminate = false;
                        Cursor = Cursors.AppStarting;
                        break;
                    case NGObject.LoadStates.AccessDenied:
                        // A lock or denial is final for this dialog: OK is disabled and only
                        // Cancel remains, re-enabled here in case the uid resolve or
                        // CancelOperation disabled it earlier.
                        buttonOK.IsEnabled = false;
                        buttonCancel.IsEnabled = true;
                        progressBarProgress.Visibility = Visibility.Collapsed;
                        textBlockProgress.Visibility = Visibility.Collapsed;
                        Cursor = null;
                        break;
                    // Covers Normal, NotInitialized and Error. Both buttons are enabled again and
                    // only the progress text stays visible.
                    default:
                        progressBarProgress.Visibility = Visibility.Collapsed;
                        textBlockProgress.Visibility = Visibility.Visible;
                        buttonOK.IsEnabled = true;
                        buttonCancel.IsEnabled = true;
                        Cursor = null;
                        break;
                }
            }
        }

        /// <summary>
        /// Prefix for every mode-specific resource key; for example, Trash mode turns the id
        /// "Header" into the key "TrashHeader".
        /// </summary>
        private string actionPrefix
        {
            get
            {
                switch (deleteMode)
                {
                    case DeleteModes.EmptyTash:
                        return "EmptyTrash";
                    case DeleteModes.Trash:
                        return "Trash";
                    case DeleteModes.UnTrash:
                        return "UnTrash";
                    default:
                        return "Delete";
                }
            }
        }

        /// <summary>
        /// Initializes a new instance of the WindowTrash class.
        /// </summary>
        public WindowTrash(NGSession session, List<NGObjectNamed> objectsToDelete, DeleteModes deleteMode, bool recursive, string objectName)
            : this(session, objectsToDelete, null, deleteMode, recursive, objectName)
        {
        }

        private string objectName = "";
        /// <summary>
        /// The empty string means no uid was given. Any other value makes WriteToControls resolve
        /// it before anything else.
        /// </summary>
        private string uidToDelete = "";
        public WindowTrash(NGSession session, List<NGObjectNamed> objectsToDelete, NGObjectNamed parentObject, DeleteModes deleteMode, bool recursive, string objectName)
        {
            this.session = session;
            this.objectsToDelete = objectsToDelete;
            this.deleteMode = deleteMode;
            this.objectName = objectName;
            this.parentObject = parentObject;
            this.recursive = recursive;
            InitializeComponent();
        }

        /// <summary>
        /// The uid form always has recursive set to false and no parent, and it leaves
        /// objectsToDelete null until StartResolveUID fills it.
        /// </summary>
        public WindowTrash(NGSession session, string uidToDelete, DeleteModes deleteMode, string objectName)
        {
            this.session = session;
            this.objectsToDelete = null;
            this.deleteMode = deleteMode;
            this.objectName = objectName;
            this.parentObject = null;
            this.recursive = false;
            this.uidToDelete = uidToDelete;
            InitializeComponent();
        }

        private string findResourceString(string id)
        {
            return (string)FindResource(actionPrefix + id);
        }

        /// <summary>
        /// Sets the title and icon, and starts the load step the mode needs, so the dialog ends in
        /// Normal, ready for OK, or in AccessDenied or Error.
        /// </summary>
        private void WriteToControls()
        {
            // On the uid path the list does not exist yet, so the caption is written later, when
            // the uid resolves.
            if (objectsToDelete != null)
            {
                SetOperationStateCaption("Confirm");
            }
            Title = string.Format(findResourceString("Header"), objectName);
            headerDelete.Text = Title;
            switch (deleteMode)
            {
                case DeleteModes.Trash:
                    imageDelete.Source = NGUI.FindImageInRessources("/48x48/Trash.png");
                    LoadState = NGObject.LoadStates.NotInitialized;
                    if (uidToDelete != "")
                    {
                        //resolve the uid to get the objects
                        StartResolveUID();
                    } 
                    else if (recursive)
                    {
                        StartLoad();
                    }
                    else
                    {
                        // Without recursion the given list is used as loaded. This still runs the
                        // lock check, and a locked object sends the dialog to AccessDenied before
                        // OK is used.
                        OnLoadSuccess(objectsToDelete);
                    }
                    break;
                case DeleteModes.Delete:
                    imageDelete.Source = NGUI.FindImageInRessources("/48x48/Delete.png");
                    LoadState = NGObject.LoadStates.NotInitialized;
                    if (uidToDelete != "")
                    {
                        //resolve the uid to get the objects
                        StartResolveUID();
                    }
                    else if (recursive)
                    {
                        StartLoad();
                    }
                    else
                    {
                        OnLoadSuccess(objectsToDelete);
                    }
                    break;
                case DeleteModes.EmptyTash:
                    imageDelete.Source = NGUI.FindImageInRessources("/48x48/TrashEmpty.png");
                    LoadState = NGObject.LoadStates.NotInitialized;
                    // Emptying the trash always fetches, with the trash flag set to true.
                    StartLoad();
                    break;
                case DeleteModes.UnTrash:
                    imageDelete.Source = NGUI.FindImageInRessources("/48x48/Undo.png");
                    // Restoring needs no load, so the count is shown and the state goes straight
                    // to Normal.
                    SetProgressLoading(objectsToDelete.Count);
                    LoadState = NGObject.LoadStates.Normal;
                    break;
            }
        }

        /// <summary>
        /// Both buttons are locked after the Loading state enabled OK, so neither OK nor Cancel can
        /// act until the paragraph is known.
        /// </summary>
        private void StartResolveUID()
        {
            LoadState = NGObject.LoadStates.Loading;
            buttonOK.IsEnabled = false;
            buttonCancel.IsEnabled = false;
            textBlockConfirm.Text = (string)FindResource("loadingObjects");
            
            session.QueueLoadParagraphAndAncestors(uidToDelete,
                r =>
                {
                    // The resolved paragraph becomes the only object. It is also stored as
                    // loadedObjects so that Delete mode's StartDelete has a list.
                    objectsToDelete = new List<NGObjectNamed>();
                    objectsToDelete.Add(r.Paragraph);
                    loadedObjects = objectsToDelete;
                    LoadState = NGObject.LoadStates.Normal;
                    SetOperationStateCaption("Confirm");
                    SetProgressLoading(1);
                },
               OnError
            );
        }

        private void StartLoad()
        {
            LoadState = NGObject.LoadStates.Loading;
            // The empty string and the EmptyTash flag go to the fetch. Load progress goes to
            // OnLoadProgress, which can also carry a cancel request back.
            session.TrashController.QueueFetchChildObjectsForDelete(objectsToDelete, "",
                deleteMode == DeleteModes.EmptyTash,
                OnLoadSuccess,
                OnError,
                OnCancelled,
                OnLoadProgress
                );
        }

        /// <summary>
        /// Every mode sets Saving first and sizes the progress bar to the list it submits. That
        /// way, progress text reads as a fraction of the right total.
        /// </summary>
        private void StartDelete()
        {
            SetOperationStateCaption("Running");
            switch (deleteMode)
            {
                case DeleteModes.Trash:
                    LoadState = NGObject.LoadStates.Saving;
                    // Trash submits the original objects even after a recursive fetch. The fetched
                    // list was used only for the lock check and the count.
                    progressBarProgress.Maximum = objectsToDelete.Count;
                    session.TrashController.QueueTrashMultiple(objectsToDelete,
                        OnDeleteSuccess,
                        OnError,
                        OnCancelled,
                        OnDeleteProgress
                        );
                    break;
                case DeleteModes.Delete:
                case DeleteModes.EmptyTash:
                    LoadState = NGObject.LoadStates.Saving;
                    // loadedObjects is set in OnLoadSuccess, or on the uid path when the uid
                    // resolves, before StartDelete can run.
                    progressBarProgress.Maximum = loadedObjects.Count;
                    session.TrashController.QueueDeleteMultiple(loadedObjects,
                        OnDeleteSuccess,
                        OnError,
                        OnCancelled,
                        OnDeleteProgress
                        );
                    break;
                case DeleteModes.UnTrash:
                    LoadState = NGObject.LoadStates.Saving;
                    progressBarProgress.Maximum = objectsToDelete.Count;
                    session.TrashController.QueueUnTrashMultiple(objectsToDelete, parentObject,
                        OnDeleteSuccess,
                        OnError,
                        OnCancelled,
                        OnDeleteProgress
                        );
                    break;
            }
        }

        /// <summary>
        /// Builds the key from state, count and recursion, then formats it with display names. For
        /// example, with state "Confirm", three objects and recursion in Delete mode, the key is
        /// "DeleteConfirmMoreRecursive", filled with the first name and 2. Counts other than 1 and
        /// 2 use the More key.
        /// </summary>
        private void SetOperationStateCaption(string state)
        {
            switch (objectsToDelete.Count)
            {
                case 1:
                    textBlockConfirm.Text = string.Format(findResourceString(state + "One" + (recursive ? "Recursive" : "")), NGUI.Unnamed(objectsToDelete[0].DisplayName));
                    break;
                case 2:
                    textBlockConfirm.Text = string.Format(findResourceString(state + "Two" + (recursive ? "Recursive" : "")), NGUI.Unnamed(objectsToDelete[0].DisplayName), NGUI.Unnamed(objectsToDelete[1].DisplayName));
                    break;
                default:
                    textBlockConfirm.Text = string.Format(findResourceString(state + "More" + (recursive ? "Recursive" : "")), NGUI.Unnamed(objectsToDelete[0].DisplayName), objectsToDelete.Count - 1);
                    break;
            }

        }




        /// <summary>
        /// Moves the bar and text to the processed count, e.g. 3 of Maximum 10. If cancellation was
        /// requested, it sets cancel so the running operation is told to stop.
        /// </summary>
        private void OnDeleteProgress(int progress, object additionalInfo, ref bool cancel)
        {
            progressBarProgress.Value = progress;
            SetProgressRunning(progress, (int)progressBarProgress.Maximum);
            if (operationIsCancelled)
            {
                cancel = true;
            }
        }


        /// <summary>
        /// Two overloads let the same method group match either success callback signature the
        /// queue methods take. The state goes back to Normal before DialogResult closes the window,
        /// so Window_Closing does not veto the close.
        /// </summary>
        private void OnDeleteSuccess(List<List<NGObjectChange>> result)
        {
            LoadState = NGObject.LoadStates.Normal;
            DialogResult = true;
        }


        private void OnDeleteSuccess(List<NGObjectChange> result)
        {
            LoadState = NGObject.LoadStates.Normal;
            DialogResult = true;
        }


        /// <summary>
        /// Any locked object aborts the load through OnError, which leaves only Cancel. Otherwise
        /// the count is shown and the dialog becomes ready.
        /// </summary>
        private void OnLoadSuccess(List<NGObjectNamed> result)
        {
            loadedObjects = result;
            foreach (NGObjectNamed to in loadedObjects)
            {
                if (session.IsLocked(to))
                {
                    OnError(new NGObjectLockedException(to));
                    return;
                }
            }

            SetProgressLoading(loadedObjects.Count);
            LoadState = NGObject.LoadStates.Normal;
            // This completes an OK click made during loading.
            if (okClicked)
            {
                StartDelete();
            }
        }

        private void OnCancelled()
        {
            // The state leaves Loading before DialogResult is set. Otherwise Window_Closing would
            // cancel the close and request another cancellation.
            LoadState = NGObject.LoadStates.NotInitialized;
            DialogResult = false;
        }

        /// <summary>
        /// Access-denied and locked errors, plus the two restore-target errors, keep the dialog
        /// open in AccessDenied with a message and a sound. Any other error is handed to
        /// NGUI.HandleException and closes the dialog with false.
        /// </summary>
        private void OnError(Exception ex)
        {
            var lockedException = ex as NGRestAccessDeniedException;
            if (lockedException != null)
            {
                LoadState = NGObject.LoadStates.AccessDenied;
                // Without a locked object, the generic unprefixed text is shown. With one, the
                // mode-specific text is shown with its name.
                if (lockedException.LockedObject == null)
                {
                    textBlockConfirm.Text = (string)FindResource("AccessDenied");
                }
                else
                {
                    textBlockConfirm.Text = string.Format(findResourceString("AccessDenied"), NGUI.Unnamed(((NGObjectNamed)lockedException.LockedObject).DisplayName));
                }
                System.Media.SystemSounds.Hand.Play();
            }
            else
            {
                var e = ex as NGObjectLockedException;
                if (e != null)
                {
                    if (e.LockedObject == null)
                    {
                        textBlockConfirm.Text = string.Format((string)FindResource("Locked"), "");
                    } else if (e.LockedObject.ObjectClass == "NGPluginParagraph")
                        textBlockConfirm.Text = string.Format((string)FindResource("LockedParagraph"), NGUI.Unnamed(((NGObjectNamed)e.LockedObject).DisplayName));
                    else if (e.LockedObject.ObjectClass == "NGPluginPage")
                        textBlockConfirm.Text = string.Format((string)FindResource("LockedPage"), NGUI.Unnamed(((NGObjectNamed)e.LockedObject).DisplayName));
                    else
                        textBlockConfirm.Text = string.Format((string)FindResource("Locked"), NGUI.Unnamed(((NGObjectNamed)e.LockedObject).DisplayName));
                    System.Media.SystemSounds.Hand.Play();
                    LoadState = NGObject.LoadStates.AccessDenied;
                }
                else
                {
                    // Only restore checks for a missing parent or a parent that is itself in the
                    // trash.
                    if (deleteMode == DeleteModes.UnTrash)
                    {
                        if (ex is NGRestNotFoundException)
                        {
                            LoadState = NGObject.LoadStates.AccessDenied;
                            textBlockConfirm.Text = findResourceString("ParentDeleted");
                            System.Media.SystemSounds.Hand.Play();
                        }
                        else if (ex is NGRestInTrashException)
                        {
                            LoadState = NGObject.LoadStates.AccessDenied;
                            textBlockConfirm.Text = findResourceString("ParentInTrash");
                            System.Media.SystemSounds.Hand.Play();
                        }
                        else
                        {
                            LoadState = NGObject.LoadStates.Error;
                            NGUI.HandleException(ex, this);
                            DialogResult = false;
                        }
                    }
                    else
                    {
                        LoadState = NGObject.LoadStates.Error;
                        NGUI.HandleException(ex, this);
                        DialogResult = false;
                    }
                }
            }
        }

        /// <summary>
        /// During loading, only the running count is shown, since the total is not known yet.
        /// </summary>
        private void OnLoadProgress(int progress, object additionalInfo, ref bool cancel)
        {
            SetProgressLoading(progress);
            if (operationIsCancelled)
            {
                cancel = true;
            }
        }

        /// <summary>
        /// Progress 1 selects the One key and any other value the More key; for example, 5 in
        /// Delete mode gives "DeleteProgressLoadingMore" filled with 5.
        /// </summary>
        private void SetProgressLoading(int progress)
        {
            textBlockProgress.Text = string.Format(findResourceString("ProgressLoading" + (progress == 1 ? "One" : "More")), progress);
        }

        /// <summary>
        /// For example, progress 3 of 10 in Trash mode gives "TrashProgressRunningMore" filled with
        /// 3 and 10.
        /// </summary>
        private void SetProgressRunning(int progress, int total)
        {
            textBlockProgress.Text = string.Format(findResourceString("ProgressRunning" + (progress == 1 ? "One" : "More")), progress, total);
        }

        /// <summary>
        /// Stops nothing by itself. It sets the flag for the next progress callback and locks
        /// Cancel against repeats; the dialog stays open until a callback changes the state.
        /// </summary>
        private void CancelOperation()
        {
            Cursor = Cursors.Wait;
            buttonCancel.IsEnabled = false;
            operationIsCancelled = true;
        }

        public static bool UnTrash(NGSession session, List<NGObjectNamed> objectsToUntrash, NGObjectNamed parentObject, string objectName)
        {
            // Every restore is recursive, so the caption always uses the Recursive keys.
            var w = new WindowTrash(session, objectsToUntrash, parentObject, DeleteModes.UnTrash, true, objectName);
            w.WindowStartupLocation = WindowStartupLocation.CenterScreen;
            return w.ShowDialog() == true;
        }

        public static bool UnTrash(NGSession session, List<NGObjectNamed> objectsToUntrash, string objectName)
        {
            return UnTrash(session, objectsToUntrash, null, objectName);
        }

        public static bool UnTrash(NGSession session, NGObjectNamed objectToUntrash, NGObjectNamed parentObject, string objectName)
        {
            return UnTrash(session, new List<NGObjectNamed> { objectToUntrash }, parentObject, objectName);
        }

        public static bool UnTrash(NGSession session, NGObjectNamed objectToUntrash, string objectName)
        {
            return UnTrash(session, new List<NGObjectNamed> { objectToUntrash }, objectName);
        }

        public static bool UnTrash(NGSession session, NGObjectNamed objectToUntrash, NGObjectNamed parentObject, string objectName, Window owner)
        {
            return UnTrash(session, new List<NGObjectNamed> { objectToUntrash }, parentObject, objectName, owner);
        }

        public static bool UnTrash(NGSession session, NGObjectNamed objectToUntrash, string objectName, Window owner)
        {
            return UnTrash(session, new List<NGObjectNamed> { objectToUntrash }, objectName, owner);
        }

        public static bool UnTrash(NGSession session, NGObjectNamed objectToUntrash, NGObjectNamed parentObject, string objectName, Control owner)
        {
            return UnTrash(session, new List<NGObjectNamed> { objectToUntrash }, parentObject, objectName, owner);
        }

        public static bool UnTrash(NGSession session, NGObjectNamed objectToUntrash, string objectName, Control owner)
        {
            return UnTrash(session, new List<NGObjectNamed> { objectToUntrash }, objectName, owner);
        }

        public static bool UnTrash(NGSession session, List<NGObjectNamed> objectsToUntrash, NGObjectNamed parentObject, string objectName, Window owner)
        {
            var w = new WindowTrash(session, objectsToUntrash, parentObject, DeleteModes.UnTrash, true, objectName);
            w.Owner = owner;
            w.WindowStartupLocation = WindowStartupLocation.CenterOwner;
            return w.ShowDialog() == true;
        }

        public static bool UnTrash(NGSession session, List<NGObjectNamed> objectsToUntrash, string objectName, Window owner)
        {
            return UnTrash(session, objectsToUntrash, null, objectName, owner);
        }

        public static bool UnTrash(NGSession session, List<NGObjectNamed> objectsToUntrash, NGObjectNamed parentObject, string objectName, Control owner)
        {
            // A Control owner is turned into its parent window, so the dialog can centre on that
            // window.
            return UnTrash(session, objectsToUntrash, parentObject, objectName, NGUI.GetParentWindow(owner));
        }

        public static bool UnTrash(NGSession session, List<NGObjectNamed> objectsToUntrash, string objectName, Control owner)
        {
            return UnTrash(session, objectsToUntrash, null, objectName, NGUI.GetParentWindow(owner));
        }

        /// <summary>
        /// With no owner, the dialog centres on the screen; the owner overloads centre it on the
        /// owner.
        /// </summary>
        public static bool Delete(NGSession session, List<NGObjectNamed> objectsToDelete, DeleteModes deleteMode, bool recursive, string objectName)
        {
            var w = new WindowTrash(session, objectsToDelete, deleteMode, recursive, objectName);
            w.WindowStartupLocation = WindowStartupLocation.CenterScreen;
            return w.ShowDialog() == true;
        }

        public static bool Delete(NGSession session, List<NGObjectNamed> objectsToDelete, DeleteModes deleteMode, bool recursive, string objectName, Window owner)
        {
            var w = new WindowTrash(session, objectsToDelete, deleteMode, recursive, objectName);
            w.Owner = owner;
            w.WindowStartupLocation = WindowStartupLocation.CenterOwner;
            return w.ShowDialog() == true;
        }

        public static bool Delete(NGSession session, List<NGObjectNamed> objectsToDelete, DeleteModes deleteMode, bool recursive, string objectName, Control owner)
        {
            return Delete(session, objectsToDelete, deleteMode, recursive, objectName, NGUI.GetParentWindow(owner));
        }

        public static bool Delete(NGSession session, NGObjectNamed objectToDelete, DeleteModes deleteMode, bool recursive, string objectName)
        {
            return Delete(session, new List<NGObjectNamed> { objectToDelete }, deleteMode, recursive, objectName);
        }

        public static bool Delete(NGSession session, NGObjectNamed objectToDelete, DeleteModes deleteMode, bool recursive, string objectName, Window owner)
        {
            return Delete(session, new List<NGObjectNamed> { objectToDelete }, deleteMode, recursive, objectName, owner);
        }

        public static bool Delete(NGSession session, NGObjectNamed objectToDelete, DeleteModes deleteMode, bool recursive, string objectName, Control owner)
        {
            return Delete(session, new List<NGObjectNamed> { objectToDelete }, deleteMode, recursive, objectName, owner);
        }

        public static bool Delete(NGSession session, string uidToDelete, DeleteModes deleteMode, string objectName)
        {
            // The uid overloads skip the list and let the dialog resolve the paragraph itself.
            var w = new WindowTrash(session, uidToDelete, deleteMode, objectName);
            w.WindowStartupLocation = WindowStartupLocation.CenterScreen;
            return w.ShowDialog() == true;
        }

        public static bool Delete(NGSession session, string uidToDelete, DeleteModes deleteMode, string objectName, Window owner)
        {
            var w = new WindowTrash(session, uidToDelete, deleteMode, objectName);
            w.Owner = owner;
            w.WindowStartupLocation = WindowStartupLocation.CenterOwner;
            return w.ShowDialog() == true;
        }

        public static bool Delete(NGSession session, string uidToDelete, DeleteModes deleteMode, string objectName, Control owner)
        {
            return Delete(session, uidToDelete, deleteMode, objectName, NGUI.GetParentWindow(owner));
        }

        private void CommandBindingHelp_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            NGUI.ShowHelpForWindow(this, false);
        }

        #region Eventhandler
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            WriteToControls();
        }

        /// <summary>
        /// OK is locked at once, so a second click cannot start the operation twice. If loading is
        /// still running, okClicked defers the start to OnLoadSuccess.
        /// </summary>
        private void buttonOK_Click(object sender, RoutedEventArgs e)
        {
            okClicked = true;
            buttonOK.IsEnabled = false;
            if (LoadState == NGObject.LoadStates.Normal)
            {
                StartDelete();
            }
        }

        private void buttonCancel_Click(object sender, RoutedEventArgs e)
        {
            // With nothing running, Cancel closes at once. In any other state, including Error and
            // NotInitialized, it only asks the running operation to stop.
            if (loadState == NGObject.LoadStates.Normal || loadState == NGObject.LoadStates.AccessDenied)
            {
                DialogResult = false;
            }
            else
            {
                CancelOperation();
            }
        }

        private void Window_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // Closing during loading or saving is vetoed and turned into a cancel request. The
            // callbacks then change the state before they close the dialog, so the second close
            // succeeds.
            if (LoadState == NGObject.LoadStates.Loading || LoadState == NGObject.LoadStates.Saving)
            {
                e.Cancel = true;
                CancelOperation();
            }
        }
        #endregion
    }
}
