/*
 * Hosts an editable, reorderable list of ListItemFactPano entries in a UserControl that wraps an
 * inner list box named innerListBox. Routed command handlers for edit, add, delete, move, copy,
 * cut and paste act on the ListItems collection and on the inner box's selection, and NGUI
 * supplies the reordering and selection helpers. Adding and editing go through the modal
 * WindowEditItem dialog, which receives Session. Clipboard transfer uses a private data format
 * that holds each item's ToString() text. A drag within the same list box carries a
 * DragDataListItemFactPano, which Drop passes to NGUI.ApplyManualSort.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using ZalvaRo;
using ZalvaRo.UI;

namespace NGPluginParagraphFactPanoNS
{
    /// <summary>
    /// UserControl
    /// </summary>
    public partial class ListBoxEditableList : UserControl
    {
        /// <summary>
        /// The registered default is null, so the constructor gives each control its own empty
        /// collection.
        /// </summary>
        public static readonly DependencyProperty ListItemsProperty = DependencyProperty.Register("ListItems", typeof(ObservableCollection<ListItemFactPano>), typeof(ListBoxEditableList), new UIPropertyMetadata(null));
        public static readonly DependencyProperty SessionProperty = DependencyProperty.Register("Session", typeof(NGSession), typeof(ListBoxEditableList), new UIPropertyMetadata(null));
        /// <summary>
        /// Format name shared by copy, cut and paste; the data stored under it is a string array
        /// with one entry per item.
        /// </summary>
        private const string DataFormatParagraphFactPanoItem = "w2dng.paragraphfactpano.item";

        public ListBoxEditableList()
        {
            // Assigned per instance because the property's registered default is null.
            ListItems = new ObservableCollection<ListItemFactPano>();
            InitializeComponent();
        }

        [System.ComponentModel.Category("Common Properties")]
        public ObservableCollection<ListItemFactPano> ListItems
        {
            get { return (ObservableCollection<ListItemFactPano>)GetValue(ListItemsProperty); }
            set { SetValue(ListItemsProperty, value); }
        }

		[System.ComponentModel.Category("Common Properties")]
		public NGSession Session {
			get { return (NGSession)GetValue(SessionProperty); }
			set { SetValue(SessionProperty, value); }
		}

        #region Commands
        private void CommandBindingMoveUp_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            // Marking the event handled stops the CanExecute query from routing further; NGUI
            // decides from the inner box's selection whether an upward move is possible.
            e.Handled = true;
            e.CanExecute = NGUI.CanMoveUp(innerListBox);
        }

        private void CommandBindingMoveDown_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            e.Handled = true;
            e.CanExecute = NGUI.CanMoveDown(innerListBox);
        }

        private void CommandBindingMoveUp_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            NGUI.MoveUp<ListItemFactPano>(innerListBox);
        }

        private void CommandBindingMoveDown_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            NGUI.MoveDown<ListItemFactPano>(innerListBox);
        }

        private void CommandBindingMoveToTop_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            NGUI.MoveToTop<ListItemFactPano>(innerListBox);
        }

        private void CommandBindingMoveToBottom_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            NGUI.MoveToBottom<ListItemFactPano>(innerListBox);
        }

        private void CommandBindingCopy_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            CopyToClipboard(false);
        }

        private void CommandBindingPaste_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            // Only a DataObject that carries the private format with a string array is pasted;
            // anything else on the clipboard is ignored.
            DataObject data = Clipboard.GetDataObject() as DataObject;
            if (data != null && data.GetDataPresent(DataFormatParagraphFactPanoItem))
            {
                string[] htmls = data.GetData(DataFormatParagraphFactPanoItem) as string[];
                if (htmls != null)
                {
                    InsertItems(htmls);
                }
            }
        }

        private void CommandBindingCut_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            CopyToClipboard(true);
        }

        private void CommandBindingCopyCut_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            // Copy and cut both need at least one selected item.
            e.CanExecute = innerListBox.SelectedItems.Count > 0;
            e.Handled = true;
        }

        private void CommandBindingPaste_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            // CanExecute is set only when the private format is present; otherwise the event is
            // left unhandled and the command stays disabled unless another handler enables it.
            DataObject data = Clipboard.GetDataObject() as DataObject;
            if (data != null && data.GetDataPresent(DataFormatParagraphFactPanoItem))
            {
                e.CanExecute = true;
                e.Handled = true;
            }
        }

        private void CommandBindingEdit_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = innerListBox.SelectedItem != null;
            e.Handled = true;
        }

        private void CommandBindingDelete_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            // Starts disabled and is enabled only when SelectedItems exists and is non-empty.
            e.CanExecute = false;
            if (innerListBox.SelectedItems != null && innerListBox.SelectedItems.Count > 0)
            {
                e.CanExecute = true;
            }
            e.Handled = true;
        }

        private void CommandBindingEdit_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            EditItem();
        }

        private void CommandBindingAddNew_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            AddNewItem();
        }

        private void CommandBindingDelete_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            DeleteItems();
        }
        #endregion

        #region Event Handlers

        private void InnerListBox_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            // Walks up from the clicked element to its ListBoxItem, so double-clicks outside any
            // item do not open the editor.
            ListBoxItem item = NGUI.GetParent<ListBoxItem>(e.OriginalSource as DependencyObject);
            if (item != null)
            {
                EditItem();
            }
        }

        private void InnerListBox_DragOver(object sender, DragEventArgs e)
        {
            // Defaults to handled with no effect, so only a drag that started in this same list
            // box and hovers an unselected item shows as a move.
            e.Handled = true;
            e.Effects = DragDropEffects.None;
            DragDataListItemFactPano data = e.Data.GetData(typeof(DragDataListItemFactPano)) as DragDataListItemFactPano;
            if (data != null && data.InvokingControl == (ListBox)sender)
            {
                ListBoxItem item = NGUI.GetParent<ListBoxItem>(e.OriginalSource as DependencyObject);
                if (item != null)
                {
                    if (!item.IsSelected)
                    {
                        // Compares the hovered index with the drag's start index to tell the
                        // marker helper whether the target lies after the origin; for example,
                        // dragging from 2 over 5 passes true and over 1 passes false.
                        int index = ((ListBox)sender).ItemContainerGenerator.IndexFromContainer(item);
                        // draw the marker (we overlap "dragover" events on the inner control, should be ok)
                        NGUI.DrawDropMarker(innerListBox, item, index > data.DragIndex);
                        e.Effects = DragDropEffects.Move;
                    }
                    else
                    {
                        // Hovering a selected, and therefore dragged, item clears the marker and
                        // leaves the effect as None.
                        NGUI.DrawDropMarker(innerListBox, null, false);
                    }
                }
            }
        }

        private void InnerListBox_Drop(object sender, DragEventArgs e)
        {
            DragDataListItemFactPano data = e.Data.GetData(typeof(DragDataListItemFactPano)) as DragDataListItemFactPano;
            if (data != null && data.InvokingControl == (ListBox)sender)
            {
                ListBoxItem item = NGUI.GetParent<ListBoxItem>(e.OriginalSource as DependencyObject);
                if (item != null)
                {
                    int index = ((ListBox)sender).ItemContainerGenerator.IndexFromContainer(item);
                    // The last argument is true when dropping at or after the origin; for example,
                    // DragIndex 2 dropped on index 4 passes true, and dropped on index 1 passes
                    // false.
                    NGUI.ApplyManualSort<ListItemFactPano>(ListItems, data.DraggedItems, index, index >= data.DragIndex);
                    // The order has changed, so the availability of the move commands is
                    // re-evaluated at once.
                    CommandManager.InvalidateRequerySuggested();
                }
            }
        }
        #endregion

        private void CopyToClipboard(bool cut)
        {
            // Items become their ToString() text in the order returned by NGUI. For cut, each item
            // is also removed from ListItems; the loop runs over the separate list returned by
            // GetSelectedItems, so removal does not disturb it.
            List<ListItemFactPano> items = NGUI.GetSelectedItems<ListItemFactPano>(innerListBox);
            string[] strings = new string[items.Count];
            int x = 0;
            foreach (ListItemFactPano item in items)
            {
                strings[x] = item.ToString();
                x++;
                if (cut)
                {
                    ListItems.Remove(item);
                }
            }
            // The clipboard is replaced by a new DataObject that holds only the private format.
            Clipboard.Clear();
            DataObject data = new DataObject();
            data.SetData(DataFormatParagraphFactPanoItem, strings);
            Clipboard.SetDataObject(data);
        }

        private void EditItem()
        {
            // Edits SelectedItem, the first selected entry, in place; the dialog writes into the
            // object only on OK, so the return value is not needed here.
            ListItemFactPano item = innerListBox.SelectedItem as ListItemFactPano;
            if (item != null)
            {
                WindowEditItem.Show(Session, item, this);
            }
        }

        private void AddNewItem()
        {
            // The new item enters the list only if the dialog is confirmed; cancelling discards
            // it.
            ListItemFactPano item = new ListItemFactPano();
            if (WindowEditItem.Show(Session, item, this))
            {
                InsertItem(item);
            }
        }

        private void InsertItem(ListItemFactPano item)
        {
            // With nothing selected the item is appended; otherwise it goes right after
            // SelectedIndex, so a selected index of 2 inserts at 3. The new item is then selected
            // and scrolled into view.
            if (innerListBox.SelectedIndex == -1)
            {
                ListItems.Add(item);
            }
            else
            {
                ListItems.Insert(innerListBox.SelectedIndex + 1, item);
            }
            innerListBox.SelectedItem = item;
            innerListBox.ScrollIntoView(innerListBox.SelectedItem);
        }

        private void InsertItems(string[] htmls)
        {
            // Pasted items start right after the selection, or at the end when nothing is
            // selected, and keep their clipboard order; with index 2 selected and three strings,
            // they land at 3, 4 and 5.
            int index = 0;
            if (innerListBox.SelectedIndex != -1)
            {
                index = innerListBox.SelectedIndex + 1;
            }
            else
            {
                index = ListItems.Count;
            }
            innerListBox.UnselectAll();
            foreach (string html in htmls)
            {
                ListItemFactPano item = new ListItemFactPano(html);
                ListItems.Insert(index, item);
                index++;
                // ContainerFromItem returns null when no container has been generated for the item
                // yet, and that item then stays unselected.
                ListBoxItem lbi = (ListBoxItem)innerListBox.ItemContainerGenerator.ContainerFromItem(item);
                if (lbi != null)
                {
                    lbi.IsSelected = true;
                }
            }
        }

        private void DeleteItems()
        {
            string title = "";
            // The multi-item message is a format string that receives the selected count, for
            // example 3.
            if (innerListBox.SelectedItems.Count == 1)
            {
                title = (string)FindResource("confirmDeleteSingle");
            }
            else
            {
                title = string.Format((string)FindResource("confirmDeleteMulti"), innerListBox.SelectedItems.Count);
            }
            if (MessageBox.Show(title, (string)FindResource("confirmDelete"), MessageBoxButton.OKCancel, MessageBoxImage.Question) == MessageBoxResult.OK)
            {
                // The selection is copied to an array first, because removing items from ListItems
                // also removes them from SelectedItems, which would change that collection during
                // iteration.
                ListItemFactPano[] toDelete = new ListItemFactPano[innerListBox.SelectedItems.Count];
                innerListBox.SelectedItems.CopyTo(toDelete, 0);
                foreach (ListItemFactPano item in toDelete)
                {
                    ListItems.Remove(item);
                }
            } 
        }

        private void innerListBox_Drag(object sender, MouseEventArgs e)
        {
            // Starts a move drag only when something is selected. The data records the source list
            // box, the selected items and the inner box's DragIndex, so DragOver and Drop can
            // reject foreign drags and choose the marker side.
            List<ListItemFactPano> items = NGUI.GetSelectedItems<ListItemFactPano>(innerListBox);
            if (items.Count > 0)
            {
                DataObject data = new DataObject();
                data.SetData(typeof(DragDataListItemFactPano), new DragDataListItemFactPano(innerListBox, items, innerListBox.DragIndex));
                // DoDragDrop blocks until the drop completes or is cancelled, so the marker
                // cleanup and the Dragging reset below run after every drag ends.
                DragDrop.DoDragDrop(this, data, DragDropEffects.Move);
                NGUI.DrawDropMarker(innerListBox, null, false);
                innerListBox.Dragging = false;
            }
        }
    }
}
