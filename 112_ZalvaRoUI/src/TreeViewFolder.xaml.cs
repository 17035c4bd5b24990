using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace ZalvaRo.UI
{
    /// <summary>
    /// Tree of the folders (or topics) below RootUID. Children are loaded through the session's
    /// FolderController when a node is expanded. A click on a folder raises FolderClicked; adding,
    /// editing, moving or deleting a folder through the context menu raises FolderChanged.
    /// </summary>
    public partial class TreeViewFolder : UserControl
    {
        public delegate void FolderClickedEventHandler(NGFolder folder);

        /// <summary>
        /// Raised when the user clicks a folder in the tree, not when MarkItem selects one.
        /// </summary>
        public event FolderClickedEventHandler FolderClicked;

        public static readonly RoutedEvent FolderChangedEvent = EventManager.RegisterRoutedEvent("FolderChanged", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(TreeViewFolder));

        public event RoutedEventHandler FolderChanged
        {
            add { AddHandler(FolderChangedEvent, value); }
            remove { RemoveHandler(FolderChangedEvent, value); }
        }

        public static readonly DependencyProperty SessionProperty = DependencyProperty.Register("Session", typeof(NGSession), typeof(TreeViewFolder), new UIPropertyMetadata(null, (s, e) => ((TreeViewFolder)s).Load()));

        [System.ComponentModel.Category("Common Properties")]
        public NGSession Session
        {
            get { return (NGSession)GetValue(SessionProperty); }
            set { SetValue(SessionProperty, value); }
        }

        /// <summary>
        /// The folder whose children form the first level of the tree; the root folder itself is
        /// not shown. Defaults to the root of all folders.
        /// </summary>
        public static readonly DependencyProperty RootUIDProperty = DependencyProperty.Register("RootUID", typeof(string), typeof(TreeViewFolder), new UIPropertyMetadata("w0000000000000000000000000000000", (s, e) => ((TreeViewFolder)s).Load()));

        [System.ComponentModel.Category("Common Properties")]
        public string RootUID
        {
            get { return (string)GetValue(RootUIDProperty); }
            set { SetValue(RootUIDProperty, value); }
        }

        /// <summary>
        /// Whether the context menu offers new folder, edit, move and delete.
        /// </summary>
        public static readonly DependencyProperty IsEditableProperty = DependencyProperty.Register("IsEditable", typeof(bool), typeof(TreeViewFolder), new UIPropertyMetadata(true));

        [System.ComponentModel.Category("Common Properties")]
        public bool IsEditable
        {
            get { return (bool)GetValue(IsEditableProperty); }
            set { SetValue(IsEditableProperty, value); }
        }

        private static readonly DependencyPropertyKey SelectedFolderPropertyKey = DependencyProperty.RegisterReadOnly("SelectedFolder", typeof(NGFolder), typeof(TreeViewFolder), new UIPropertyMetadata(null));

        public static readonly DependencyProperty SelectedFolderProperty = SelectedFolderPropertyKey.DependencyProperty;

        /// <summary>
        /// The folder selected in the tree, or null.
        /// </summary>
        public NGFolder SelectedFolder
        {
            get { return (NGFolder)GetValue(SelectedFolderProperty); }
        }

        public TreeView InnerTreeView
        {
            get { return treeViewFolders; }
        }

        private NGFolder rootFolder;
        private NGFolder folderToMark;

        public TreeViewFolder()
        {
            InitializeComponent();
        }

        private void Load()
        {
            rootFolder = null;
            treeViewFolders.ItemsSource = null;
            if (Session == null || string.IsNullOrEmpty(RootUID))
                return;

            string rootUID = RootUID;
            NGFolder folder = Session.FolderController.GetFolder(rootUID);
            if (folder != null)
                ShowRoot(folder);
            else
                // The root is not in the loaded tree yet: unfold the way to it first.
                Session.FolderController.QueueLoadAncestors(rootUID, r =>
                {
                    NGFolder loaded = Session.FolderController.GetFolder(rootUID);
                    if (loaded != null)
                        ShowRoot(loaded);
                }, NGUI.HandleException);
        }

        private void ShowRoot(NGFolder folder)
        {
            Session.FolderController.QueueLoadChildren(folder, f =>
            {
                // A later change of Session or RootUID wins over a load still running.
                if (Session == null || f.ObjectUID != RootUID)
                    return;
                rootFolder = f;
                treeViewFolders.ItemsSource = f.Children;
                MarkPendingItem();
            }, NGUI.HandleException, false);
        }

        /// <summary>
        /// Expands the way down to the folder and selects it. While the tree is not loaded or
        /// shown yet, the folder is selected as soon as it is.
        /// </summary>
        public void MarkItem(NGFolder folder)
        {
            folderToMark = folder;
            MarkPendingItem();
        }

        private void MarkPendingItem()
        {
            if (folderToMark == null || rootFolder == null)
                return;

            // The folders from the first level below the root down to the folder itself.
            List<NGFolder> path = new List<NGFolder>();
            NGFolder folder = folderToMark;
            while (folder != null && folder.ObjectUID != rootFolder.ObjectUID)
            {
                path.Insert(0, folder);
                folder = Session.FolderController.GetFolder(folder.ParentUID);
            }
            if (folder == null)
            {
                // Not below this tree's root.
                folderToMark = null;
                return;
            }

            ItemsControl parent = treeViewFolders;
            TreeViewItem item = null;
            foreach (NGFolder step in path)
            {
                item = parent.ItemContainerGenerator.ContainerFromItem(step) as TreeViewItem;
                if (item == null)
                {
                    parent.UpdateLayout();
                    item = parent.ItemContainerGenerator.ContainerFromItem(step) as TreeViewItem;
                }
                if (item == null)
                    return; // no containers yet; tried again on Loaded
                if (step != folderToMark)
                    item.IsExpanded = true;
                parent = item;
            }
            folderToMark = null;
            if (item != null)
            {
                item.IsSelected = true;
                item.BringIntoView();
            }
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            MarkPendingItem();
        }

        private void treeViewFolders_Expanded(object sender, RoutedEventArgs e)
        {
            TreeViewItem item = e.OriginalSource as TreeViewItem;
            NGFolder folder = item != null ? item.DataContext as NGFolder : null;
            if (folder != null && Session != null && folder.LoadStateChildren == NGObject.LoadStates.NotInitialized)
                Session.FolderController.QueueLoadChildren(folder, null, NGUI.HandleException, false);
        }

        private void treeViewFolders_SelectedItemChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
        {
            SetValue(SelectedFolderPropertyKey, treeViewFolders.SelectedItem as NGFolder);
        }

        private void treeViewFolders_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            TreeViewItem item = NGUI.GetParent<TreeViewItem>(e.OriginalSource as DependencyObject);
            NGFolder folder = item != null ? item.DataContext as NGFolder : null;
            if (folder != null && item.IsSelected && FolderClicked != null)
                FolderClicked(folder);
        }

        private void treeViewFolders_ContextMenuOpening(object sender, ContextMenuEventArgs e)
        {
            if (!IsEditable || rootFolder == null)
            {
                e.Handled = true;
                return;
            }
            bool hasSelection = SelectedFolder != null;
            menuItemEdit.IsEnabled = hasSelection;
            menuItemMove.IsEnabled = hasSelection;
            menuItemDelete.IsEnabled = hasSelection;
        }

        private void OnFolderChanged()
        {
            RaiseEvent(new RoutedEventArgs(FolderChangedEvent, this));
        }

        private void menuItemAdd_Click(object sender, RoutedEventArgs e)
        {
            NGFolder parentFolder = SelectedFolder ?? rootFolder;
            NGFolder newFolder = parentFolder.SubFolderClass == NGTopic.ObjectClassTopic
                ? WindowAddTopic.Show(Session, parentFolder, this)
                : WindowAddFolder.Show(Session, parentFolder, this);
            if (newFolder != null)
                OnFolderChanged();
        }

        private void menuItemEdit_Click(object sender, RoutedEventArgs e)
        {
            NGFolder folder = SelectedFolder;
            bool saved = folder is NGTopic
                ? WindowEditTopic.EditFolder((NGTopic)folder, Session, this)
                : WindowEditFolder.EditFolder(folder, false, Session, this);
            if (saved)
                OnFolderChanged();
        }

        private void menuItemMove_Click(object sender, RoutedEventArgs e)
        {
            if (WindowMoveFolder.MoveFolder(Session, RootUID, SelectedFolder, null, this))
                OnFolderChanged();
        }

        private void menuItemDelete_Click(object sender, RoutedEventArgs e)
        {
            if (WindowTrash.Delete(Session, SelectedFolder, WindowTrash.DeleteModes.Trash, true, "folder", this))
                OnFolderChanged();
        }
    }
}
