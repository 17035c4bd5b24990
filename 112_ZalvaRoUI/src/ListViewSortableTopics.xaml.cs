/*
 * Shows the child folders of a parent topic in a list the user reorders, and reports the resulting
 * order as a string of UIDs. Setting Session or ParentTopic starts an asynchronous child load into
 * a fresh SortedTopics collection once both are set, and LoadState mirrors that load into
 * loadStateChrome. Reordering goes two ways: a drag started from innerListBox carries the selected
 * folders, their source list and the drag index, and a drop on the same list rewrites
 * SortedTopics; the move commands act on innerListBox through NGUI helpers. A double-click opens
 * the topic or folder editor for the selected item.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Media;

namespace ZalvaRo.UI
{
    /// <summary>
    /// A separate command set owned by this class, so its MoveUp and the others are distinct
    /// instances from those in ListBoxEditablePagesCommands.
    /// </summary>
    public static class ListViewSortableTopicsCommands
    {
        public static readonly RoutedUICommand MoveUp = new RoutedUICommand("Move up", "MoveUp", typeof(ListViewSortableTopicsCommands));
        public static readonly RoutedUICommand MoveDown = new RoutedUICommand("Move down", "MoveDown", typeof(ListViewSortableTopicsCommands));
        public static readonly RoutedUICommand MoveToTop = new RoutedUICommand("Move top", "MoveToTop", typeof(ListViewSortableTopicsCommands));
        public static readonly RoutedUICommand MoveToBottom = new RoutedUICommand("Move bottom", "MoveToBottom", typeof(ListViewSortableTopicsCommands));
        public static readonly RoutedUICommand Edit = new RoutedUICommand("Edit", "Edit", typeof(ListViewSortableTopicsCommands));

    }

    /// <summary>
    /// Interaction logic for ListViewSortableTopics.xaml
    /// </summary>
    public partial class ListViewSortableTopics : UserControl, INotifyPropertyChanged
    {
        /// <summary>
        /// Has no change callback; OnParentTopicChanged replaces the whole collection on each load
        /// rather than clearing it.
        /// </summary>
        public static readonly DependencyProperty SortedTopicsProperty = DependencyProperty.Register("SortedTopics", typeof(ObservableCollection<NGFolder>), typeof(ListViewSortableTopics), new UIPropertyMetadata(null));
        /// <summary>
        /// Session and ParentTopic share one callback, so setting them one after the other can
        /// start two loads; the first load's result is then dropped by the stale-list check in its
        /// callbacks.
        /// </summary>
        public static readonly DependencyProperty SessionProperty = DependencyProperty.Register("Session", typeof(NGSession), typeof(ListViewSortableTopics), new UIPropertyMetadata(null, (s, e) => { ((ListViewSortableTopics)s).OnParentTopicChanged(); }));
        public static readonly DependencyProperty ParentTopicProperty = DependencyProperty.Register("ParentTopic", typeof(NGTopic), typeof(ListViewSortableTopics), new UIPropertyMetadata(null, (s, e) => { ((ListViewSortableTopics)s).OnParentTopicChanged(); }));

        public event PropertyChangedEventHandler PropertyChanged;

        [System.ComponentModel.Category("Common Properties")]
        public ObservableCollection<NGFolder> SortedTopics
        {
            get { return (ObservableCollection<NGFolder>)this.GetValue(ListViewSortableTopics.SortedTopicsProperty); }
            set { this.SetValue(ListViewSortableTopics.SortedTopicsProperty, value); }
        }
        [System.ComponentModel.Category("Common Properties")]
        public NGSession Session
        {
            get { return (NGSession)this.GetValue(ListViewSortableTopics.SessionProperty); }
            set { this.SetValue(ListViewSortableTopics.SessionProperty, value); }
        }
        [System.ComponentModel.Category("Common Properties")]
        public NGTopic ParentTopic
        {
            get { return (NGTopic)this.GetValue(ListViewSortableTopics.ParentTopicProperty); }
            set { this.SetValue(ListViewSortableTopics.ParentTopicProperty, value); }
        }

        /// <summary>
        /// The value is kept by loadStateChrome rather than in a field, and PropertyChanged fires
        /// only when it actually changes, so setting Loading twice raises one notification.
        /// </summary>
        public NGObject.LoadStates LoadState
        {
            get { return loadStateChrome.LoadState; }
            set
            {
                bool changed = loadStateChrome.LoadState != value;
                loadStateChrome.LoadState = value;
                if (changed)
                    OnPropertyChanged("LoadState");
            }
        }

        private void OnParentTopicChanged()
        {
            // If either property is null nothing happens, and the previous list and LoadState stay
            // as they were.
            if (Session != null && ParentTopic != null)
            {
                LoadState = NGObject.LoadStates.Loading;
                SortedTopics = new ObservableCollection<NGFolder>();
                // The parent and its list are captured here. A load whose list has since been
                // replaced by a newer load is ignored, so its children are not added twice.
                NGTopic parent = ParentTopic;
                ObservableCollection<NGFolder> topics = SortedTopics;
                // Completion and failure arrive through the two callbacks; both compare the
                // captured list with the current one before touching any state.
                Session.FolderController.QueueLoadChildren(
                    parent,
                    (fldSuccess) =>
                    {
                        if (topics != SortedTopics) return;
                        // The children are read from the parent topic after loading, not from the
                        // callback argument, and are added in the order the parent holds them.
                        foreach (NGFolder child in parent.Children)
                        {
                            SortedTopics.Add(child);
                        }
                        LoadState = NGObject.LoadStates.Normal;
                    },
                    (ex) =>
                    {
                        if (topics != SortedTopics) return;
                        LoadState = NGObject.LoadStates.Error;
                        // The exception is handed to loadStateChrome after the state is set to
                        // Error.
                        loadStateChrome.LoadExpection = ex;
                    },
                    false);
            }
        }

        private void OnPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// Joins the ObjectUID of each folder in current list order with single spaces, e.g.
        /// folders with UIDs a, b, c give "a b c" and an empty list gives "".
        /// </summary>
        public string ManualSort
        {
            get
            {
                StringBuilder sb = new StringBuilder();
                foreach (NGFolder folder in SortedTopics)
                {
                    // A separator is written only before the second and later UIDs, so the string
                    // has no leading or trailing space.
                    if (sb.Length > 0)
                        sb.Append(' ');
                    sb.Append(folder.ObjectUID);
                }
                return sb.ToString();
            }
        }

        public ListViewSortableTopics()
        {
            InitializeComponent();
        }

        private void InnerListBox_DragOver(object sender, DragEventArgs e)
        {
            // The event is marked handled and the effect set to None first, so any case not
            // explicitly accepted below refuses the drop.
            e.Handled = true;
            e.Effects = DragDropEffects.None;
            DragDataSortManual<NGFolder> dragdatamanual = e.Data.GetData(typeof(DragDataSortManual<NGFolder>)) as DragDataSortManual<NGFolder>;
            // Only drag data created by this same list is accepted; drags from another control or
            // of another data type keep the None effect.
            if (dragdatamanual != null && dragdatamanual.InvokingControl == ((ListView)sender))
            {
                ListViewItem item = NGUI.GetParent<ListViewItem>(e.OriginalSource as DependencyObject);
                if (item != null)
                {
                    // Hovering over a selected item, which is part of what is being dragged,
                    // clears the marker and keeps the drop refused.
                    if (item.IsSelected == false)
                    {
                        int index = ((ListBox)sender).ItemContainerGenerator.IndexFromContainer(item);
                        // The flag is true when the target lies below where the drag began, e.g.
                        // dragging from index 2 onto index 5 gives true and onto index 1 gives
                        // false; Drop passes the same comparison to ApplyManualSort, so marker and
                        // result agree.
                        NGUI.DrawDropMarker(innerListBox, item, index > dragdatamanual.DragIndex);
                        e.Effects = DragDropEffects.Move;
                    }
                    else
                    {
                        NGUI.DrawDropMarker(innerListBox, null, false);
                    }
                }
            }
        }

        private void InnerListBox_Drop(object sender, DragEventArgs e)
        {
            DragDataSortManual<NGFolder> dragdatamanual = e.Data.GetData(typeof(DragDataSortManual<NGFolder>)) as DragDataSortManual<NGFolder>;
            if (dragdatamanual != null && dragdatamanual.InvokingControl == ((ListView)sender))
            {
                ListBoxItem item = NGUI.GetParent<ListBoxItem>(e.OriginalSource as DependencyObject);
                int index = ((ListBox)sender).ItemContainerGenerator.IndexFromContainer(item);
                if (item != null)
                {
                    // The reorder is applied to SortedTopics, so ManualSort reflects the new order
                    // afterwards.
                    NGUI.ApplyManualSort<NGFolder>(SortedTopics, dragdatamanual.DraggedItems, index, index > dragdatamanual.DragIndex);
                }
            }
        }

        private void InnerListBox_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            // Double-clicks on empty space in the list, outside any item, are ignored.
            if (NGUI.GetParent<ListBoxItem>(e.OriginalSource as DependencyObject) != null)
            {
                EditFolder();
            }
        }

        /// <summary>
        /// DragDrop.DoDragDrop blocks until the drag ends, so the marker is cleared and Dragging
        /// reset only after the drop has completed or been cancelled.
        /// </summary>
        private void innerListBox_Drag(object sender, MouseEventArgs e)
        {
            List<NGFolder> folders = NGUI.GetSelectedItems<NGFolder>(innerListBox);
            if (folders.Count > 0)
            {
                DataObject data = new DataObject();
                // The drag index is read from innerListBox when the drag starts; DragOver and Drop
                // compare target indexes against it.
                data.SetData(typeof(DragDataSortManual<NGFolder>), new DragDataSortManual<NGFolder>(this.innerListBox, folders, innerListBox.DragIndex));
                DragDrop.DoDragDrop(this, data, DragDropEffects.Move);
                NGUI.DrawDropMarker(innerListBox, null, false);
                innerListBox.Dragging = false;
            }
        }

        /// <summary>
        /// Opens the topic editor for an NGTopic and the folder editor for any other NGFolder; a
        /// folder that has not finished loading only beeps, and one without View permission gets
        /// the access-denied handling instead.
        /// </summary>
        private void EditFolder()
        {
            NGFolder folder = innerListBox.SelectedItem as NGFolder;
            // A null selection gives false here and is then skipped by the null check that
            // follows.
            bool isTopic = folder is NGTopic;
            if (folder != null)
            {
                if (folder.LoadState == NGObject.LoadStates.Normal)
                {
                    if (folder.Permissions[NGObject.GrantAction.View] == true)
                    {
                        if (isTopic == true)
                            WindowEditTopic.EditFolder((NGTopic)folder, Session, this);
                        else
                            WindowEditFolder.EditFolder(folder, false, Session, this);

                    }
                    else
                    {
                        NGUI.HandleAccessDenied(NGObject.GrantAction.View, this);
                    }
                }
                else
                {
                    SystemSounds.Beep.Play();
                }
            }
        }

        /// <summary>
        /// Enablement is recomputed from the current state of innerListBox each time WPF queries
        /// it, and marking the event handled stops the query from routing further.
        /// </summary>
        private void CommandBindingMoveDown_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            e.Handled = true;
            e.CanExecute = NGUI.CanMoveDown(innerListBox);
        }
        private void CommandBindingMoveToBottom_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            NGUI.MoveToBottom<NGFolder>(innerListBox);
        }

        private void CommandBindingMoveUp_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            e.Handled = true;
            e.CanExecute = NGUI.CanMoveUp(innerListBox);
        }
        private void CommandBindingMoveToTop_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            NGUI.MoveToTop<NGFolder>(innerListBox);
        }
        private void CommandBindingMoveDown_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            NGUI.MoveDown<NGFolder>(innerListBox);
        }
        private void CommandBindingMoveUp_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            NGUI.MoveUp<NGFolder>(innerListBox);
        }
        private void CommandBindingEdit_Executed(object sender, ExecutedRoutedEventArgs e)
        {
        }
    }
}
