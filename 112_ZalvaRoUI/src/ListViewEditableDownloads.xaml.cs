/*
 * Shows the downloads stored in one folder of an NGSession as a filterable list, and lets the user
 * import, delete, move, edit and drag them. Setting Session or ParentFolder calls Load, which
 * takes the folder's download list from the session's DownloadController and assigns it to Files.
 * The Files change handler points ViewSource at the list's items and follows its load state, which
 * turns the toolbar buttons and context menu on or off. Keyboard, mouse, menu and drag handlers
 * all lead to a few shared helpers, and these open the import, trash, move and edit windows with
 * the current Session.
 */
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Media;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;

namespace ZalvaRo.UI
{
    public partial class ListViewEditableDownloads : UserControl, ITrashableMulti, IMovableMulti
    {
        /// <summary>
        /// Extensions parsed from Filter by ParseFilter. The view's filter lambda reads this field
        /// on every call, so parsing again changes what later filtering uses.
        /// </summary>
        private List<string> validExtensions;

        /// <summary>
        /// Defaults to false. Nothing in this class reads it, so it only matters to XAML or outside
        /// code that binds to it.
        /// </summary>
        public static readonly DependencyProperty IsEditableProperty =
            DependencyProperty.Register("IsEditable", typeof(bool), typeof(ListViewEditableDownloads), new UIPropertyMetadata(false));
        [System.ComponentModel.Category("Common Properties")]
        public bool IsEditable
        {
            get { return (bool)GetValue(IsEditableProperty); }
            set { SetValue(IsEditableProperty, value); }
        }

        /// <summary>
        /// Defaults to the empty string, which means no filtering. Each change goes through
        /// OnFilterChanged. The same string is also given to the import dialog as its file-type
        /// filter.
        /// </summary>
        public static readonly DependencyProperty FilterProperty =
            DependencyProperty.Register("Filter", typeof(string), typeof(ListViewEditableDownloads),
                new UIPropertyMetadata(
                    "",
                    delegate (DependencyObject s, DependencyPropertyChangedEventArgs e)
                    {
                        ((ListViewEditableDownloads)s).OnFilterChanged();
                    }));
        [System.ComponentModel.Category("Common Properties")]
        public String Filter
        {
            get { return (string)GetValue(FilterProperty); }
            set { SetValue(FilterProperty, value); }
        }

        /// <summary>
        /// Session and ParentFolder both call Load on change. Load does nothing useful until both
        /// are set, so the two can be assigned in either order.
        /// </summary>
        public static readonly DependencyProperty SessionProperty =
    DependencyProperty.Register("Session", typeof(NGSession), typeof(ListViewEditableDownloads), new UIPropertyMetadata(null,
        delegate (DependencyObject s, DependencyPropertyChangedEventArgs e)
        {
            ((ListViewEditableDownloads)s).Load();
        }));
        [System.ComponentModel.Category("Common Properties")]
        public NGSession Session
        {
            get { return (NGSession)GetValue(SessionProperty); }
            set { SetValue(SessionProperty, value); }
        }

        public static readonly DependencyProperty ParentFolderProperty =
DependencyProperty.Register("ParentFolder", typeof(NGFolder), typeof(ListViewEditableDownloads), new UIPropertyMetadata(null,
    delegate (DependencyObject s, DependencyPropertyChangedEventArgs e)
    {
        ((ListViewEditableDownloads)s).Load();
    }));
        [System.ComponentModel.Category("Common Properties")]
        public NGFolder ParentFolder
        {
            get { return (NGFolder)GetValue(ParentFolderProperty); }
            set { SetValue(ParentFolderProperty, value); }
        }

        /// <summary>
        /// Set only by Load. Its change callback gets both the old and the new list so that the
        /// load-state subscription can move from one to the other.
        /// </summary>
        public static readonly DependencyProperty FilesProperty =
DependencyProperty.Register("Files", typeof(NGItemList<NGDownload>), typeof(ListViewEditableDownloads), new UIPropertyMetadata(null,
    delegate (DependencyObject s, DependencyPropertyChangedEventArgs e)
    {
        ((ListViewEditableDownloads)s).OnFilesChanged((NGItemList<NGDownload>)e.NewValue, (NGItemList<NGDownload>)e.OldValue);
    }));

        public NGItemList<NGDownload> Files
        {
            get { return (NGItemList<NGDownload>)GetValue(FilesProperty); }
            set { SetValue(FilesProperty, value); }
        }

        /// <summary>
        /// Created in the constructor. It becomes the view the list shows once OnFilesChanged
        /// assigns its Source.
        /// </summary>
        public static readonly DependencyProperty ViewSourceProperty =
            DependencyProperty.Register("ViewSource", typeof(CollectionViewSource), typeof(ListViewEditableDownloads), new UIPropertyMetadata(null));
        public CollectionViewSource ViewSource
        {
            get { return (CollectionViewSource)GetValue(ViewSourceProperty); }
            set { SetValue(ViewSourceProperty, value); }
        }

        public NGObject.LoadStates LoadState
        {
            get
            {
                return loadStateChrome.LoadState;
            }
            set
            {
                // The chrome always gets the new state. The switch below only updates the
                // controls, and for any state it does not list (such as NotInitialized) the
                // buttons keep whatever they had before.
                loadStateChrome.LoadState = value;
                switch (value)
                {
                    case NGObject.LoadStates.Normal:
                        loadStateChrome.LoadState = NGObject.LoadStates.Normal;
                        buttonImport.IsEnabled = true;
                        buttonDelete.IsEnabled = true;
                        buttonProperties.IsEnabled = true;
                        ContextMenuService.SetIsEnabled(innerListBox, true);
                        break;
                    case NGObject.LoadStates.Loading:
                    case NGObject.LoadStates.Error:
                    case NGObject.LoadStates.AccessDenied:
                        buttonImport.IsEnabled = false;
                        buttonDelete.IsEnabled = false;
                        buttonProperties.IsEnabled = false;
                        ContextMenuService.SetIsEnabled(innerListBox, false);
                        break;
                }
            }
        }

        /// <summary>
        /// ViewSource is created before InitializeComponent, so it already exists when the XAML is
        /// built and may bind to it.
        /// </summary>
        public ListViewEditableDownloads()
        {
            ViewSource = new CollectionViewSource();
            InitializeComponent();
        }

        private void OnFilterChanged()
        {
            // View stays null until a Source is assigned, and then nothing is filtered. Load calls
            // this method again after setting Files, so a filter chosen earlier still gets
            // applied.
            if (ViewSource.View != null)
            {
                if (Filter == String.Empty)
                {
                    ViewSource.View.Filter = null;
                }
                else
                {
                    ParseFilter(Filter);
                    // Items that are not NGDownload are always hidden. For example, with a filter
                    // that yields the extension list ["mp3"], an item whose File.Filename ends in
                    // ".wav" is hidden.
                    ViewSource.View.Filter = o => { var fileInfo = o as NGDownload; return fileInfo != null && NGUI.FilenameHasValidExtension(fileInfo.File.Filename, validExtensions); };
                }
            }
        }

        private void ParseFilter(string Filter)
        {
            validExtensions = NGUI.ExtractValidExtensionsFromFilter(Filter);
        }

        private void OnFilesChanged(NGItemList<NGDownload> newFiles, NGItemList<NGDownload> oldFiles)
        {
            // Unsubscribing the old list stops a folder that was replaced from pushing its load
            // state into this control.
            if (oldFiles != null)
            {
                oldFiles.PropertyChanged -= OnLoadStateChanged;
            }
            if (newFiles != null)
            {
                // The current state and exception are copied in at once, because the subscription
                // below only reports later changes.
                LoadState = newFiles.LoadState;
                loadStateChrome.LoadExpection = newFiles.LoadException;
                newFiles.PropertyChanged += OnLoadStateChanged;
                ViewSource.Source = newFiles.Items;
            }
            else
            {
                // NotInitialized is not handled in the LoadState switch, so this branch turns the
                // buttons and context menu off itself.
                ViewSource.Source = null;
                LoadState = NGObject.LoadStates.NotInitialized;
                loadStateChrome.LoadExpection = null;
                buttonImport.IsEnabled = false;
                buttonDelete.IsEnabled = false;
                buttonProperties.IsEnabled = false;
                ContextMenuService.SetIsEnabled(innerListBox, false);
            }
        }
        /// <summary>
        /// Any property change on the list counts. The values are read again from Files, not from
        /// sender, and OnFilesChanged keeps the subscription on the current Files only.
        /// </summary>
        private void OnLoadStateChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            LoadState = Files.LoadState;
            loadStateChrome.LoadExpection = Files.LoadException;
        }

        private void Load()
        {
            if (Session != null && ParentFolder != null)
            {
                // The controller is indexed by the folder's ObjectUID. The Files change handler
                // does the rewiring, and OnFilterChanged runs afterward because the view only
                // exists now.
                Files = Session.DownloadController[ParentFolder.ObjectUID];
                OnFilterChanged();
            }
            else
            {
                Files = null;
            }
        }

        private void ShowImportFilesDialogue()
        {
            // Without Add permission on the folder the user sees a warning naming the folder, and
            // no dialog opens.
            if (!ParentFolder.Permissions[NGObject.GrantAction.Add])
            {
                MessageBox.Show(String.Format((string)FindResource("importFilesAccessDenied"), ParentFolder.DisplayName),
                    (string)FindResource("importFilesHeader"), MessageBoxButton.OK, MessageBoxImage.Warning);
                return;
            }
            OpenFileDialog dialog = new OpenFileDialog();
            dialog.Title = (string)FindResource("importFilesHeader");
            dialog.InitialDirectory = NGUserPaths.Instance["downloads"];
            dialog.Multiselect = true;
            // An empty Filter leaves the dialog's own default filter as it is.
            if (Filter != "")
            {
                dialog.Filter = Filter;
            }

            // ShowDialog returns a nullable bool, and only an explicit true counts as
            // confirmation. Cancel or close imports nothing.
            if (dialog.ShowDialog() == true)
            {
                if (dialog.FileNames.Length > 0)
                {
                    NGUserPaths.Instance["downloads"] = System.IO.Path.GetDirectoryName(dialog.FileNames[0]);
                }
                List<NGFileImportData> filesToImport = new List<NGFileImportData>();
                foreach (string s in dialog.FileNames)
                {
                    NGFileImportData ifinfo = new NGFileImportData(s);
                    filesToImport.Add(ifinfo);
                }

                ImportFiles(filesToImport);
            }
        }

        private void ImportFiles(List<NGFileImportData> filesToImport)
        {
            // The list of files, the target Files list and this control as owner are handed to the
            // import window, which does the rest.
            WindowImportDownloads.Show(Session, filesToImport, Files, this);
        }

        private void DeleteSelectedFiles(bool trashOnly)
        {
            List<NGObjectNamed> filesToDelete = new List<NGObjectNamed>();
            // Each selected item is cast to NGFile in the loop. The list is typed as NGObjectNamed
            // so it fits DeleteFiles and WindowTrash.
            foreach (NGFile dl in innerListBox.SelectedItems)
            {
                filesToDelete.Add(dl);
            }
            // With nothing selected the only feedback is a beep.
            if (filesToDelete.Count == 0)
            {
                SystemSounds.Beep.Play();
            }
            else
            {
                DeleteFiles(filesToDelete, trashOnly);
            }
        }

        private void DeleteFiles(List<NGObjectNamed> files, bool trashOnly)
        {
            // trashOnly picks the trash mode and otherwise permanent deletion. The "files"
            // resource string goes to the trash window as its last argument.
            WindowTrash.Delete(
                Session,
                files,
                trashOnly ? WindowTrash.DeleteModes.Trash : WindowTrash.DeleteModes.Delete,
                false,
                (String)FindResource("files"));
        }

        private void Refresh()
        {
            Session.DownloadController.Refresh(ParentFolder.ObjectUID);
        }

        /// <summary>
        /// Works the same way as DeleteSelectedFiles: the selection is collected, and an empty
        /// selection gives a beep.
        /// </summary>
        private void MoveSelectedItems()
        {
            List<NGObjectNamed> filesToMove = new List<NGObjectNamed>();
            foreach (NGObjectNamed file in innerListBox.SelectedItems)
            {
                filesToMove.Add(file);
            }
            if (filesToMove.Count == 0)
            {
                SystemSounds.Beep.Play();
            }
            else
            {
                WindowMoveItems.MoveItems(Session, "w0000000000000000000000000000006", filesToMove, null, false, this);
            }
        }

        private void EditDownload()
        {
            // Only the primary SelectedItem is edited, even when several items are selected. With
            // no selection nothing happens, not even a beep.
            NGDownload dlInfo = innerListBox.SelectedItem as NGDownload;
            if (dlInfo != null)
            {
                // A download that has not finished loading beeps. A loaded one without Modify
                // permission goes to the shared access-denied handler.
                if (dlInfo.LoadState == NGObject.LoadStates.Normal)
                {
                    if (dlInfo.Permissions[NGObject.GrantAction.Modify])
                    {
                        WindowEditDownload.EditDownload(dlInfo, Session, this);
                    }
                    else
                    {
                        NGUI.HandleAccessDenied(NGObject.GrantAction.Modify, this);
                    }
                }
                else
                {
                    SystemSounds.Beep.Play();
                }
            }
        }

        private void buttonImport_Click(object sender, RoutedEventArgs e)
        {
            ShowImportFilesDialogue();
        }

        private void popupMenuMove_Click(object sender, RoutedEventArgs e)
        {
            MoveSelectedItems();
        }

        private void InnerListBox_KeyDown(object sender, KeyEventArgs e)
        {
            // Each shortcut fires only with no modifier held, except Shift+Delete. For example,
            // Ctrl+F5 does nothing, Delete trashes and Shift+Delete deletes for good.
            if (e.Key == Key.F5 && Keyboard.Modifiers == ModifierKeys.None)
            {
                Refresh();
            }
            if (e.Key == Key.F7 && Keyboard.Modifiers == ModifierKeys.None)
            {
                MoveSelectedItems();
            }
            if (e.Key == Key.Delete && Keyboard.Modifiers == ModifierKeys.None)
            {
                DeleteSelectedFiles(true);
            }
            if (e.Key == Key.Delete && Keyboard.Modifiers == ModifierKeys.Shift)
            {
                DeleteSelectedFiles(false);
            }
            if (e.Key == Key.F2 && Keyboard.Modifiers == ModifierKeys.None)
            {
                EditDownload();
            }
        }

        private void buttonProperties_Click(object sender, RoutedEventArgs e)
        {
            EditDownload();
        }

        private void InnerListBox_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            // The parent lookup walks up from the element that was clicked. Double-clicking empty
            // space or a header finds no ListBoxItem and opens no editor.
            ListBoxItem listBoxItem = NGUI.GetParent<ListBoxItem>(e.OriginalSource as DependencyObject);
            if (listBoxItem != null)
            {
                EditDownload();
            }
        }

        private void popupMenuEdit_Click(object sender, RoutedEventArgs e)
        {
            EditDownload();
        }

        private void InnerListBox_Drop(object sender, DragEventArgs e)
        {
            DataObject dataObject = e.Data as DataObject;
            DragDataUnTrashableMulti ddutm = e.Data.GetData(typeof(DragDataUnTrashableMulti)) as DragDataUnTrashableMulti;
            DragDataMovableMulti ddmm = e.Data.GetData(typeof(DragDataMovableMulti)) as DragDataMovableMulti;
            // Files dropped from the shell are handled through Dispatcher.BeginInvoke. The Drop
            // handler returns first, and the permission message or import window opens afterward.
            if (dataObject != null && dataObject.ContainsFileDropList())
            {
                Dispatcher.BeginInvoke(new Action(
                    () =>
                    {
                        if (!ParentFolder.Permissions[NGObject.GrantAction.Add])
                        {
                            MessageBox.Show(String.Format((string)FindResource("importFilesAccessDenied"), ParentFolder.DisplayName),
                                (string)FindResource("importFilesHeader"), MessageBoxButton.OK, MessageBoxImage.Warning);
                            return;
                        }
                        StringCollection files = dataObject.GetFileDropList();
                        List<NGFileImportData> filesToImport = new List<NGFileImportData>();
                        foreach (String s in files)
                        {
                            NGFileImportData ifinfo = new NGFileImportData(s);
                            filesToImport.Add(ifinfo);
                        }
                        // The dropped paths are sorted with NGFileImportData's default comparison
                        // before import. Dialog imports keep the order the dialog returned.
                        filesToImport.Sort();
                        ImportFiles(filesToImport);
                    }));
            }
            // The dropped data is checked as untrash first and then as move. A `return` inside
            // either loop leaves the whole method, so a single non-download item also skips the
            // move branch.
            if (ddutm != null)
            {
                foreach (var obj in ddutm.DraggedObjects)
                {
                    // A single object whose ObjectClass is not the NGDownload class rejects the
                    // whole drop. Nothing is partly restored.
                    if (obj.ObjectClass != NGObjectMapped.GetObjectClass(typeof(NGDownload)))
                    {
                        return;
                    }
                }
                // The control that started the drag carries out the untrash, with this folder as
                // the new parent.
                ddutm.InvokingControl.UnTrashMulti(ddutm.DraggedObjects, ParentFolder);
            }
            if (ddmm != null)
            {
                foreach (var obj in ddmm.MovedObjects)
                {
                    if (obj.ObjectClass != NGObjectMapped.GetObjectClass(typeof(NGDownload)))
                    {
                        return;
                    }
                }
                // Same as the untrash branch: the source control moves the objects into
                // ParentFolder. This method does not check whether the source is this control.
                ddmm.InvokingControl.MoveMulti(ddmm.MovedObjects, ParentFolder);
            }
        }

        private void buttonDelete_Click(object sender, RoutedEventArgs e)
        {
            // Holding Shift while clicking makes trashOnly false, so the items are deleted
            // permanently. A plain click only trashes.
            DeleteSelectedFiles(Keyboard.Modifiers != ModifierKeys.Shift);
        }

        private void InnerListBox_DragOver(object sender, DragEventArgs e)
        {
            // The event is always marked handled, so the Effects set here are what the drag source
            // sees.
            e.Handled = true;

            // The effect starts as None. Each `return` below keeps whatever an earlier branch set.
            // For example, a shell file list that comes with a non-download untrash payload still
            // shows Copy.
            e.Effects = DragDropEffects.None;
            DragDataUnTrashableMulti ddutm = e.Data.GetData(typeof(DragDataUnTrashableMulti)) as DragDataUnTrashableMulti;
            DragDataMovableMulti ddmm = e.Data.GetData(typeof(DragDataMovableMulti)) as DragDataMovableMulti;
            DataObject dataObject = e.Data as DataObject;
            if (dataObject != null && dataObject.ContainsFileDropList())
            {
                e.Effects = DragDropEffects.Copy;
            }
            if (ddutm != null)
            {
                //Verify that the objects are correct

                foreach (var obj in ddutm.DraggedObjects)
                {
                    if (obj.ObjectClass != NGObjectMapped.GetObjectClass(typeof(NGDownload)))
                    {
                        return;
                    }
                }
                e.Effects = DragDropEffects.Move;
            }
            if (ddmm != null)
            {
                // A move that starts from this same list is refused, so selected downloads can't
                // be dropped back onto their own folder.
                if (ddmm.InvokingControl == this)
                {
                    return;
                }
                //Verify that the objects are correct

                foreach (var obj in ddmm.MovedObjects)
                {
                    if (obj.ObjectClass != NGObjectMapped.GetObjectClass(typeof(NGDownload)))
                    {
                        return;
                    }
                    // Any item already inside ParentFolder makes the whole move invalid.
                    if (obj.ParentUID == ParentFolder.ObjectUID)
                    {
                        return;
                    }
                }
                e.Effects = DragDropEffects.Move;
            }
        }

        private void popupMenuImport_Click(object sender, RoutedEventArgs e)
        {
            ShowImportFilesDialogue();
        }

        private void popupMenuDelete_Click(object sender, RoutedEventArgs e)
        {
            DeleteSelectedFiles(Keyboard.Modifiers != ModifierKeys.Shift);
        }

        private void popupMenuRefresh_Click(object sender, RoutedEventArgs e)
        {
            Refresh();
        }

        /// <summary>
        /// The selection is offered as both trashable and movable drag data. When exactly one item
        /// is dragged, link data is added too, so targets can accept that single download as a
        /// link.
        /// </summary>
        private void innerListBox_Drag(object sender, MouseEventArgs e)
        {
            List<NGObjectNamed> draggedDownloads = new List<NGObjectNamed>();
            foreach (NGDownload dl in ((ListView)sender).SelectedItems)
            {
                draggedDownloads.Add(dl);
            }

            if (draggedDownloads.Count > 0)
            {
                DataObject dataObject = new DataObject();
                dataObject.SetData(typeof(DragDataTrashableMulti), new DragDataTrashableMulti(this, draggedDownloads));
                dataObject.SetData(typeof(DragDataMovableMulti), new DragDataMovableMulti(this, draggedDownloads));
                if (draggedDownloads.Count == 1)
                {
                    dataObject.SetData(typeof(DragDataLink), new DragDataLink(this, draggedDownloads[0]));
                }
                // DoDragDrop blocks until the drop ends and only allows Move or Link. After it
                // returns, the list's Dragging flag is cleared.
                DragDrop.DoDragDrop(this, dataObject, DragDropEffects.Move | DragDropEffects.Link);
                innerListBox.Dragging = false;
            }
        }

        #region ITrashableMulti implementation
        /// <summary>
        /// Called by a drop target that received this control's trashable drag data. Objects
        /// dropped this way are always trashed, never deleted for good.
        /// </summary>
        public void TrashMulti(List<NGObjectNamed> objectsToTrash)
        {
            DeleteFiles(objectsToTrash, true);
        }
        #endregion

        #region IMovableMulti implementation
        public void MoveMulti(List<NGObjectNamed> objectsToMove, NGObjectNamed newParent)
        {
            // The new parent is converted with `as`, so a parent that is not an NGFolder reaches
            // MoveItems as null.
            MoveItems(objectsToMove, newParent as NGFolder);
        }

        private void MoveItems(List<NGObjectNamed> objectsToMove, NGFolder newParent)
        {
            // The move uses the current Session and does not block the move window's own prompt
            // (false). This control is passed as the owner, as in MoveSelectedItems.
            WindowMoveItems.MoveItems(Session, "w0000000000000000000000000000004", objectsToMove, newParent, false, this);
        }
        #endregion
    }
}
