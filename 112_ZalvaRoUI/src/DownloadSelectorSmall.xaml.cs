/*
 * Shows a single download chosen by UID, loads it through the session's download controller, and
 * lets the user pick, view, clear or drop a download onto it. Changing ObjectUID or Session runs
 * Load, which resets SelectedDownload, sets LoadState to Loading and queues an asynchronous load
 * whose callbacks set the final state and item. LoadState decides which one of five panels is
 * visible. Filter is turned into an extension list that drag-over uses to accept or refuse dropped
 * downloads. Commands and mouse handlers all end up setting ObjectUID, so every selection path
 * goes through Load.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Input;
using System.Windows.Controls;

namespace ZalvaRo.UI
{
    /// <summary>
    /// Interaction logic for DownloadSelectorSmall.xaml.
    /// </summary>
    public partial class DownloadSelectorSmall : UserControl
    {
        #region Dependency Properties and Wrappers
        /// <summary>
        /// WPF calls these callbacks only when the stored value really changes, so assigning the
        /// same UID or session again does not reload.
        /// </summary>
        public static readonly DependencyProperty ObjectUIDProperty = DependencyProperty.Register("ObjectUID", typeof(System.String), typeof(DownloadSelectorSmall), new UIPropertyMetadata("", new PropertyChangedCallback((s, e) => ((DownloadSelectorSmall)s).Load())));
        public static readonly DependencyProperty SessionProperty = DependencyProperty.Register("Session", typeof(NGSession), typeof(DownloadSelectorSmall), new UIPropertyMetadata(null, new PropertyChangedCallback((s, e) => ((DownloadSelectorSmall)s).Load())));
        public static readonly DependencyProperty SelectedDownloadProperty = DependencyProperty.Register("SelectedDownload", typeof(NGDownload), typeof(DownloadSelectorSmall), new UIPropertyMetadata(null, new PropertyChangedCallback((s, e) => ((DownloadSelectorSmall)s).OnSelectedDownloadChanged())));
        /// <summary>
        /// With the default empty filter this callback never runs, so validExtensions stays
        /// unassigned until Filter is set to something else.
        /// </summary>
        public static readonly DependencyProperty FilterProperty = DependencyProperty.Register("Filter", typeof(System.String), typeof(DownloadSelectorSmall), new UIPropertyMetadata("", new PropertyChangedCallback((s, e) => ((DownloadSelectorSmall)s).OnFilterChanged())));

        public System.String ObjectUID
        {
            get { return (System.String)GetValue(ObjectUIDProperty); }
            set { SetValue(ObjectUIDProperty, value); }
        }

        /// <summary>
        /// Backing field for LoadState; read only through the property, whose setter also updates
        /// the visible panels.
        /// </summary>
        private NGObject.LoadStates loadState;
        private NGObject.LoadStates LoadState
        {
            get
            {
                return loadState;
            }

            set
            {
                loadState = value;
                // Each known state makes exactly one of the five panels visible and collapses the
                // other four; a value not listed here leaves visibility as it was.
                switch (loadState)
                {
                    case NGObject.LoadStates.NotInitialized:
                        gridFile.Visibility = System.Windows.Visibility.Collapsed;
                        textBlockNotInitialized.Visibility = System.Windows.Visibility.Visible;
                        waitLabel.Visibility = System.Windows.Visibility.Collapsed;
                        labelNotFound.Visibility = System.Windows.Visibility.Collapsed;
                        labelError.Visibility = System.Windows.Visibility.Collapsed;
                        break;
                    case NGObject.LoadStates.Normal:
                        gridFile.Visibility = System.Windows.Visibility.Visible;
                        textBlockNotInitialized.Visibility = System.Windows.Visibility.Collapsed;
                        waitLabel.Visibility = System.Windows.Visibility.Collapsed;
                        labelNotFound.Visibility = System.Windows.Visibility.Collapsed;
                        labelError.Visibility = System.Windows.Visibility.Collapsed;
                        break;
                    case NGObject.LoadStates.Loading:
                        gridFile.Visibility = System.Windows.Visibility.Collapsed;
                        textBlockNotInitialized.Visibility = System.Windows.Visibility.Collapsed;
                        waitLabel.Visibility = System.Windows.Visibility.Visible;
                        labelNotFound.Visibility = System.Windows.Visibility.Collapsed;
                        labelError.Visibility = System.Windows.Visibility.Collapsed;
                        break;
                    case NGObject.LoadStates.NotFound:
                        gridFile.Visibility = System.Windows.Visibility.Collapsed;
                        textBlockNotInitialized.Visibility = System.Windows.Visibility.Collapsed;
                        waitLabel.Visibility = System.Windows.Visibility.Collapsed;
                        labelNotFound.Visibility = System.Windows.Visibility.Visible;
                        labelError.Visibility = System.Windows.Visibility.Collapsed;
                        break;
                    case NGObject.LoadStates.Error:
                        gridFile.Visibility = System.Windows.Visibility.Collapsed;
                        textBlockNotInitialized.Visibility = System.Windows.Visibility.Collapsed;
                        waitLabel.Visibility = System.Windows.Visibility.Collapsed;
                        labelNotFound.Visibility = System.Windows.Visibility.Collapsed;
                        labelError.Visibility = System.Windows.Visibility.Visible;
                        break;
                }
            }
        }


        [System.ComponentModel.Category("Common Properties")]
        public NGSession Session
        {
            get { return (NGSession)GetValue(SessionProperty); }
            set { SetValue(SessionProperty, value); }
        }

        [System.ComponentModel.Category("Common Properties")]
        public NGDownload SelectedDownload
        {
            get { return (NGDownload)GetValue(SelectedDownloadProperty); }
            set { SetValue(SelectedDownloadProperty, value); }
        }

        [System.ComponentModel.Category("Common Properties")]
        public System.String Filter
        {
            get { return (System.String)GetValue(FilterProperty); }
            set { SetValue(FilterProperty, value); }
        }
        #endregion



        /// <summary>
        /// Runs on every ObjectUID or Session change; nothing happens until a session exists, so a
        /// UID set before the session is loaded once the session arrives.
        /// </summary>
        private void Load()
        {
            if (Session == null) return;

            // An empty UID means no selection: the item is cleared and the "not initialized" text
            // shown, without any call to the controller.
            if (ObjectUID == "")
            {
                SelectedDownload = null;
                LoadState = NGObject.LoadStates.NotInitialized;
                return;
            }

            // The previous item is cleared so it is not viewed or edited while the new UID loads
            // or after its load fails.
            SelectedDownload = null;
            LoadState = NGObject.LoadStates.Loading;

            // A load whose UID is no longer ObjectUID when it completes is ignored, so it cannot
            // overwrite a newer selection.
            string uid = ObjectUID;
            // The success callback stores the loaded item; the failure callback maps trash and
            // not-found errors to NotFound and every other exception to Error.
            Session.DownloadController.QueueLoadAncestorsAndItem(
                uid,
                (r) =>
                {
                    if (uid != ObjectUID) return;
                    // The state is set before the item, so the file grid is visible by the time
                    // SelectedDownload changes and refreshes command state.
                    LoadState = NGObject.LoadStates.Normal;
                    SelectedDownload = r.Item;
                },
                (x) =>
                {
                    if (uid != ObjectUID) return;
                    if (x is NGRestInTrashException ||
                        x is NGRestNotFoundException)
                    {
                        LoadState = NGObject.LoadStates.NotFound;
                    }
                    else
                    {
                        LoadState = NGObject.LoadStates.Error;
                    }
                }
            );
        }


        private void OnSelectedDownloadChanged()
        {
            // Makes WPF re-query CanExecute for commands, so buttons bound to this control's
            // commands update when the loaded item appears or is cleared.
            CommandManager.InvalidateRequerySuggested();
        }

        /// <summary>
        /// Extensions accepted by Border_DragOver when Filter is not empty; rebuilt only in
        /// OnFilterChanged.
        /// </summary>
        private List<string> validExtensions;

        private void OnFilterChanged()
        {
            validExtensions = NGUI.ExtractValidExtensionsFromFilter(Filter);
        }




        /// <summary>
        /// Opens the picker with the current UID and filter; a null result leaves ObjectUID
        /// unchanged, and any other UID starts a new Load through the property callback.
        /// </summary>
        private void SelectDownload()
        {
            string selected_obj_uid = WindowSelectDownload.SelectDownload(Session, ObjectUID, Filter);
            if (selected_obj_uid != null)
            {
                ObjectUID = selected_obj_uid;
            }
        }


        /// <summary>
        /// Does nothing while no item is loaded, which covers the gap between a UID change and the
        /// end of its load even though View's CanExecute only checks the UID.
        /// </summary>
        private void ViewDownload()
        {
            if (ObjectUID == "" || SelectedDownload == null)
            {
                return;
            }

            // Both copies complete: the file is opened from the project cache folder, at the
            // file's Windows path and filename.
            if (SelectedDownload.File.StateLocalCache == NGFileData.States.Complete 
                && SelectedDownload.File.StateServer == NGFileData.States.Complete)
            {
                NGUI.OpenFile(NG.CombinePathsWindows(Session.ProjectCacheFolder, SelectedDownload.File.PathWindows, SelectedDownload.File.Filename));
                return;
            }
               
            // Present on the server but absent locally: the user confirms, and the file is queued
            // for download instead of opened.
            if (SelectedDownload.File.StateLocalCache == NGFileData.States.Missing 
                && SelectedDownload.File.StateServer == NGFileData.States.Complete)
            {
                if (System.Windows.MessageBox.Show(
                    (string)FindResource("NotInLocalCache"), (string)FindResource("ViewFile"), System.Windows.MessageBoxButton.OKCancel, System.Windows.MessageBoxImage.Question
                    ) == System.Windows.MessageBoxResult.OK)
                {
                    Session.DownloadController.QueueDownloadFile(
                        SelectedDownload,
                        SelectedDownload.File
                        );
                }
                return;
            }

            // Any other combination, for example server Complete with the local copy neither
            // Complete nor Missing, only shows the message stored under the resource key
            // "Downloading".
            System.Windows.MessageBox.Show(
                (string)FindResource("Downloading"), (string)FindResource("ViewFile"), System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Information
                );
        }

        /// <summary>
        /// Clearing the UID runs Load, which sets SelectedDownload to null and shows the "not
        /// initialized" text when a session is set.
        /// </summary>
        private void DeleteDownload()
        {
            ObjectUID = "";
        }




        public DownloadSelectorSmall()
        {
            InitializeComponent();
            // Sets the panels explicitly, because the LoadState setter is what updates visibility
            // and the backing field alone does not.
            LoadState = NGObject.LoadStates.NotInitialized;
        }

        private void border_MouseDown(object sender, MouseButtonEventArgs e)
        {
            // Only a double click acts: with an item loaded it opens the edit window; with none,
            // which includes loading and failed states, it opens the picker.
            if(e.ClickCount == 2)
            {
                if(SelectedDownload != null)
                {
                    WindowEditDownload.EditDownload(SelectedDownload, Session);
                }
                else
                {
                    SelectDownload();
                }
            }
        }

        


        private void Border_DragOver(object sender, DragEventArgs e)
        {
            // Handled is set first and Effects starts as None, so any drag that fails the checks
            // below is refused.
            e.Handled = true;
            e.Effects = DragDropEffects.None;
            DragDataLink drag_content = e.Data.GetData(typeof(DragDataLink)) as DragDataLink;
            if (drag_content != null)
            {
                if (drag_content.LinkedObject is NGDownload linked_download)
                {
                    // An empty filter accepts any download; Filter is compared first, so
                    // validExtensions is not read in the case where it may never have been built.
                    if (Filter == "")
                    {
                        e.Effects = DragDropEffects.Link;
                    }
                    else if (NGUI.FilenameHasValidExtension(linked_download.File.Filename, validExtensions))
                    {
                        e.Effects = DragDropEffects.Link;
                    }
                }
            }
        }

        private void Border_Drop(object sender, DragEventArgs e)
        {
            DragDataLink drag_content = e.Data.GetData(typeof(DragDataLink)) as DragDataLink;
            if (drag_content != null)
            {
                if (drag_content.LinkedObject is NGDownload linked_download)
                {
                    // Setting the UID starts a normal Load; nothing here reads the filter or drag
                    // effects.
                    ObjectUID = linked_download.ObjectUID;
                }
            }
        }

        private void CommandBindingSelect_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            SelectDownload();
        }

        private void CommandBindingDelete_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            DeleteDownload();
        }

        private void CommandBindingView_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            ViewDownload();
        }

        private void CommandBindingView_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            e.Handled = true;
            // Only the View command has a CanExecute handler here; it enables View as soon as a
            // UID is set, even while loading.
            e.CanExecute = ObjectUID != "";
        }
    }

    /// <summary>
    /// Routed commands, each identified by its name and this owner type; the handlers above run
    /// Select, View and Delete for this control.
    /// </summary>
    public static class DownloadSelectorSmallCommands
    {
        public static readonly RoutedUICommand Select = new RoutedUICommand("Select", "Select", typeof(DownloadSelectorSmallCommands));
        public static readonly RoutedUICommand View = new RoutedUICommand("View", "View", typeof(DownloadSelectorSmallCommands));
        public static readonly RoutedUICommand Delete = new RoutedUICommand("Delete", "Delete", typeof(DownloadSelectorSmallCommands));
    }
}
