/*
 * Keeps an ordered list of product downloads, each holding a download UID and a caption. Adding
 * goes through a selection window, rejects a UID that is already present, then queues an
 * asynchronous load and appends an entry named after the loaded download's display name. Edit,
 * delete and the four move commands work on the current list selection. Drag-and-drop reordering
 * packs the selected items and their start index into a DataObject that only this same list
 * accepts, and the drop hands them to a manual sort of Items.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace ZalvaRo.UI
{
    /// <summary>
    /// The commands are static readonly fields, so every binding and command source refers to the
    /// same instance.
    /// </summary>
    public static class ListViewProductDownloadsCommands
    {
        public static readonly RoutedUICommand Add = new RoutedUICommand("Add", "Add", typeof(ListViewProductDownloadsCommands));
        public static readonly RoutedUICommand Edit = new RoutedUICommand("Edit", "Edit", typeof(ListViewProductDownloadsCommands));
        public static readonly RoutedUICommand Delete = new RoutedUICommand("Delete", "Delete", typeof(ListViewProductDownloadsCommands));
        public static readonly RoutedUICommand MoveToTop = new RoutedUICommand("MoveToTop", "MoveToTop", typeof(ListViewProductDownloadsCommands));
        public static readonly RoutedUICommand MoveUp = new RoutedUICommand("MoveUp", "MoveUp", typeof(ListViewProductDownloadsCommands));
        public static readonly RoutedUICommand MoveDown = new RoutedUICommand("MoveDown", "MoveDown", typeof(ListViewProductDownloadsCommands));
        public static readonly RoutedUICommand MoveToBottom = new RoutedUICommand("MoveToBottom", "MoveToBottom", typeof(ListViewProductDownloadsCommands));
    }

    /// <summary>
    /// Zeigt eine Liste von Shopelementen mit Download-UID.
    /// </summary>
    public partial class ListViewProductDownloads : UserControl
    {
        /// <summary>
        /// Abhängigkeitseigenschaft 
        /// </summary>
        public static readonly DependencyProperty SessionProperty =
            DependencyProperty.Register("Session", typeof(NGSession), typeof(ListViewProductDownloads),
            new UIPropertyMetadata(null));

        /// <summary>
        /// Ruft die aktuelle Session ab oder legt diese fest.
        /// </summary>
        public NGSession Session
        {
            get { return (NGSession)GetValue(SessionProperty); }
            set { SetValue(SessionProperty, value); }
        }

        /// <summary>
        /// Ruft die enthaltenen Elemente ab.
        /// </summary>
        public NGProductDownloads Items { get; private set; }

        /// <summary>
        /// Erzeugt eine neue Instanz der Klasse.
        /// </summary>
        public ListViewProductDownloads()
        {
            InitializeComponent();

            // Items is created here and the shown code never replaces it, so adding, deleting and
            // sorting all change this one collection.
            Items = new NGProductDownloads();
        }

        private void CommandBinding_Executed(object sender, ExecutedRoutedEventArgs e)
        {
        }

        private void CommandBindingAdd_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            AddItem();
        }

        private void CommandBinding_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
        }

        private void CommandBindingDelete_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = innerListBox.SelectedItems.Count > 0;
        }

        private void CommandBindingDelete_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            DeleteItems();
        }

        private void DeleteItems()
        {
            // The selection is copied first because removing entries can change SelectedItems
            // while it is being enumerated.
            var items = new List<NGProductDownload>();
            foreach (NGProductDownload item in innerListBox.SelectedItems) items.Add(item);

            foreach (var item in items) Items.Remove(item);
        }

        private void CommandBindingEdit_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            EditItem();
        }

        private void CommandBindingEdit_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = innerListBox.SelectedItem != null;
        }

        private void CommandBindingMoveDown_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            // The query is marked handled so it stops at this binding; NGUI.CanMoveDown decides
            // whether a move is possible.
            e.Handled = true;
            e.CanExecute = NGUI.CanMoveDown(innerListBox);
        }

        private void CommandBindingMoveToBottom_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            NGUI.MoveToBottom<NGProductDownload>(innerListBox);
        }

        private void CommandBindingMoveUp_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            e.Handled = true;
            e.CanExecute = NGUI.CanMoveUp(innerListBox);
        }

        private void CommandBindingMoveToTop_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            NGUI.MoveToTop<NGProductDownload>(innerListBox);
        }

        private void CommandBindingMoveDown_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            NGUI.MoveDown<NGProductDownload>(innerListBox);
        }

        private void CommandBindingMoveUp_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            NGUI.MoveUp<NGProductDownload>(innerListBox);
        }

        private void AddItem()
        {
            // A null or empty UID means nothing was chosen, and nothing is added.
            var downloadUID = WindowSelectDownload.SelectDownload(Session, "", "");
            if (downloadUID != null && downloadUID != "")
            {
                // Duplicates are checked by DownloadUID before anything is loaded, so the same
                // download is not listed twice; the message texts come from the control's
                // resources.
                if (Items.FirstOrDefault(d => d.DownloadUID == downloadUID) != null)
                {
                    MessageBox.Show((string)Resources["duplicateMessage"], (string)Resources["duplicateTitle"], MessageBoxButton.OK, MessageBoxImage.Exclamation);
                    return;
                }
                // Loading is queued. The first delegate receives the loaded result and builds the
                // entry, and the second passes any exception to NGUI.HandleException.
                Session.DownloadController.QueueLoadAncestorsAndItem(downloadUID,
                    delegate (NGItemListController<NGDownload>.LoadAncestorsAndItemResult r)
                    {
                        var item = new NGProductDownload() { Caption = r.Item.DisplayName, DownloadUID = downloadUID };
                        Items.Add(item);
                        // The new entry is selected and scrolled into view so the user sees it at
                        // once.
                        innerListBox.SelectedItem = item;
                        innerListBox.ScrollIntoView(item);
                    },
                    x => NGUI.HandleException(x));
            }
        }

        private void EditItem()
        {
            // The edit window also receives Session, the whole Items list and this control.
            if (innerListBox.SelectedItem is NGProductDownload item)
                WindowEditProductDownload.Show(Session, item, Items, this);
        }

        private void innerListBox_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            // As with the editor above, only a double-click inside a row starts editing.
            if (NGUI.GetParent<ListBoxItem>(e.OriginalSource as DependencyObject) != null) EditItem();
        }

        private void InnerListBox_DragOver(object sender, DragEventArgs e)
        {
            e.Handled = true;
            // Effects starts at None, so every early exit refuses the drop.
            e.Effects = DragDropEffects.None;

            var dragData = e.Data.GetData(typeof(DragDataSortManual<NGProductDownload>)) as DragDataSortManual<NGProductDownload>;

            // Only drag data started from this same list is accepted, which limits dragging to
            // reordering within it.
            if (dragData != null && dragData.InvokingControl == (ListView)sender)
            {
                var item = NGUI.GetParent<ListViewItem>(e.OriginalSource as DependencyObject);
                if (item != null)
                {
                    // Hovering over a selected row, which is one being dragged, clears the marker
                    // and keeps None. Otherwise the flag tracks the direction: for a drag started
                    // at index 2, hovering over index 5 passes true and hovering over index 1
                    // passes false.
                    if (!item.IsSelected)
                    {
                        var index = ((ListBox)sender).ItemContainerGenerator.IndexFromContainer(item);
                        NGUI.DrawDropMarker(innerListBox, item, index > dragData.DragIndex);
                        e.Effects = DragDropEffects.Move;
                    }
                    else NGUI.DrawDropMarker(innerListBox, null, false);
                }
            }
        }

        private void InnerListBox_Drop(object sender, DragEventArgs e)
        {
            var dragData = e.Data.GetData(typeof(DragDataSortManual<NGProductDownload>)) as DragDataSortManual<NGProductDownload>;

            if (dragData != null && dragData.InvokingControl == (ListView)sender)
            {
                var item = NGUI.GetParent<ListBoxItem>(e.OriginalSource as DependencyObject);
                if (item != null)
                {
                    // The target index and the same direction flag as in DragOver decide where
                    // ApplyManualSort places the dragged items in Items.
                    var index = ((ListBox)sender).ItemContainerGenerator.IndexFromContainer(item);
                    NGUI.ApplyManualSort<NGProductDownload>(Items, dragData.DraggedItems, index, index > dragData.DragIndex);
                }
            }
        }

        private void innerListBox_Drag(object sender, MouseEventArgs e)
        {
            // A drag starts only when at least one row is selected.
            var list = NGUI.GetSelectedItems<NGProductDownload>(innerListBox);
            if (list.Count > 0)
            {
                var data = new DataObject();
                data.SetData(typeof(DragDataSortManual<NGProductDownload>), new DragDataSortManual<NGProductDownload>(innerListBox, list, innerListBox.DragIndex));
                // DoDragDrop blocks until the drag ends, so afterwards the marker is cleared and
                // Dragging is reset, whether the drop happened or was cancelled.
                DragDrop.DoDragDrop(this, data, DragDropEffects.Move);
                NGUI.DrawDropMarker(innerListBox, null, false);
                innerListBox.Dragging = false;
            }
        }

        private void CommandBindingDuplicate_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            // Duplicate is enabled while any row is selected.
            e.CanExecute = innerListBox.SelectedItems.Count > 0;
        }
    }
}
