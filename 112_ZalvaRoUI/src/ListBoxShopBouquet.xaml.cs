/*
 * A WPF user control that edits an ordered list of shop entries (NGBouquet.Items) holding pages
 * and products. Each entry added to the list is queued, and its object is loaded one at a time
 * through the session's page or product controller. Loading starts only once a Session is set.
 * Entries come from the selection dialogs, from drops of pages or products, or from pasting this
 * control's clipboard format. They can be reordered by dragging within the list or through the
 * move commands, and edited by double-click or the Edit command.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Text;
using System.Collections.Specialized;

namespace ZalvaRo.UI
{
    /// <summary>
    /// Interaktionslogik für ListBoxShopBouquet.xaml
    /// </summary>
    public partial class ListBoxShopBouquet : UserControl
    {

        /// <summary>
        /// Custom clipboard format name under which CopyToClipboard stores an
        /// NGBouquetItemClipboard array and PasteObjects looks for it.
        /// </summary>
        private const string DataFormatBouquetShop = "w2dng.bouquet.shop";
        /// <summary>
        /// Entries waiting for their object to be loaded. It is filled by Items_CollectionChanged
        /// and drained one entry at a time by UpdateNextItemInQueue.
        /// </summary>
        private Queue<NGBouquetItem> itemsToUpdate = new Queue<NGBouquetItem>();
        /// <summary>
        /// True while a load chain is running, so StartUpdateQueue does not start a second,
        /// parallel chain over the same queue.
        /// </summary>
        private bool updateQueueRunning = false;



        /// <summary>
        /// Setting Session starts the queue, so entries added while no session existed are loaded
        /// as soon as one arrives.
        /// </summary>
        public new static readonly DependencyProperty SessionProperty =
            DependencyProperty.Register("Session", typeof(NGSession), typeof(ListBoxShopBouquet),
            new UIPropertyMetadata(null, new PropertyChangedCallback((DependencyObject s, DependencyPropertyChangedEventArgs e) => { ((ListBoxShopBouquet)s).StartUpdateQueue(); })));

        public NGSession Session
        {
            get
            {
                return (NGSession)GetValue(SessionProperty);
            }
            set
            {
                SetValue(SessionProperty, value);
            }
        }

        public static readonly DependencyProperty BouquetProperty =
            DependencyProperty.Register("Bouquet", typeof(NGBouquet), typeof(ListBoxShopBouquet),
            new UIPropertyMetadata(null));

        public NGBouquet Bouquet
        {
            get
            {
                return (NGBouquet)GetValue(BouquetProperty);
            }
            set
            {
                SetValue(BouquetProperty, value);
            }
        }

        public ListBoxShopBouquet()
        {
            InitializeComponent();
            // The handler is attached to the Items of this NGBouquet instance.
            Bouquet = new NGBouquet();
            Bouquet.Items.CollectionChanged += new NotifyCollectionChangedEventHandler(Items_CollectionChanged);
        }

        /// <summary>
        /// Every change that reports NewItems enqueues those entries for loading. Removals carry no
        /// NewItems and are ignored, so removed entries that are still queued are loaded anyway.
        /// </summary>
        private void Items_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (e.NewItems != null)
            {
                foreach (var item in e.NewItems)
                {
                    itemsToUpdate.Enqueue((NGBouquetItem)item);
                }
                StartUpdateQueue();
            }
        }

        void StartUpdateQueue()
        {
            // Without a session nothing can be loaded, so entries stay queued until the Session
            // callback calls this again.
            if (!updateQueueRunning && Session != null)
            {
                UpdateNextItemInQueue();
            }
        }

        /// <summary>
        /// Loads one entry and, from the success or failure callback, calls itself for the next
        /// one. At most one load request is outstanding at a time. The flag is cleared only when
        /// the queue is found empty.
        /// </summary>
        void UpdateNextItemInQueue()
        {
            if (itemsToUpdate.Count == 0)
            {
                updateQueueRunning = false;
                return;
            }
            updateQueueRunning = true;
            var nextItem = itemsToUpdate.Dequeue();
            // Only these two object classes are loaded. Any other class is dequeued and skipped,
            // with its LoadState left as it was.
            if (nextItem.ObjectClass == "NGPluginPage")
            {
                Session.PageController.QueueLoadAncestorsAndItem(nextItem.ObjectUID,
                    (result) =>
                    {
                        nextItem.Item = result.Item;
                        nextItem.LoadState = NGObject.LoadStates.Normal;
                        UpdateNextItemInQueue();
                    }, (ex) =>
                    {
                        // A missing or trashed object marks the entry NotFound. Any other failure
                        // marks it Error. Either way the chain continues, so one bad entry does
                        // not stall the rest.
                        if (ex is NGRestNotFoundException || ex is NGRestInTrashException)
                        {
                            nextItem.LoadState = NGObject.LoadStates.NotFound;
                        }
                        else
                        {
                            nextItem.LoadState = NGObject.LoadStates.Error;
                        }
                        UpdateNextItemInQueue();
                    });
            }
            else if (nextItem.ObjectClass == "NGProduct")
            {
                Session.ProductController.QueueLoadAncestorsAndItem(nextItem.ObjectUID,
                    (result) =>
                    {
                        nextItem.Item = result.Item;
                        nextItem.LoadState = NGObject.LoadStates.Normal;
                        UpdateNextItemInQueue();
                    }, (ex) =>
                    {
                        if (ex is NGRestNotFoundException || ex is NGRestInTrashException)
                        {
                            nextItem.LoadState = NGObject.LoadStates.NotFound;
                        }
                        else
                        {
                            nextItem.LoadState = NGObject.LoadStates.Error;
                        }
                        UpdateNextItemInQueue();
                    });
            }
            else
            {
                UpdateNextItemInQueue();
            }
        }

        private void CommandBindingDelete_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = (innerListBox.SelectedItems.Count > 0);
        }

        private void CommandBindingDelete_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            DeleteItems();
        }

        /// <summary>
        /// The selection is copied into a separate list first, because removing entries from
        /// Bouquet.Items changes SelectedItems while it would be enumerated.
        /// </summary>
        private void DeleteItems()
        {
            var toRemove = new List<NGBouquetItem>();
            foreach (NGBouquetItem item in innerListBox.SelectedItems)
            {
                toRemove.Add(item);
            }

            foreach (var item in toRemove)
            {
                Bouquet.Items.Remove(item);
            }
        }

        private void CommandBindingEdit_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = (innerListBox.SelectedItem != null);
        }

        private void CommandBindingMoveDown_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            e.Handled = true;
            // Handled is set so the query does not route further up the tree.
            e.CanExecute = NGUI.CanMoveDown(innerListBox);
        }

        private void CommandBindingMoveToBottom_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            NGUI.MoveToBottom<NGBouquetItem>(innerListBox);
        }

        private void CommandBindingMoveUp_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            e.Handled = true;
            e.CanExecute = NGUI.CanMoveUp(innerListBox);
        }

        private void CommandBindingMoveToTop_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            NGUI.MoveToTop<NGBouquetItem>(innerListBox);
        }

        private void CommandBindingMoveDown_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            NGUI.MoveDown<NGBouquetItem>(innerListBox);
        }

        private void CommandBindingMoveUp_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            NGUI.MoveUp<NGBouquetItem>(innerListBox);
        }

        /// <summary>
        /// The list item container under the pointer during an external drag. Its index decides
        /// where a drop is inserted.
        /// </summary>
        private ListBoxItem dropItem;
        private ListBoxItem DropItem
        {
            // Moves the "DropEffect" tag from the previous container to the new one, so at most
            // one container carries it. Setting null only clears the old tag.
            set
            {
                if (dropItem != null)
                {
                    dropItem.Tag = null;
                }
                dropItem = value;
                if (dropItem != null)
                {
                    dropItem.Tag = "DropEffect";
                }
            }
            get
            {
                return dropItem;
            }
        }

        /// <summary>
        /// Effects starts as None and stays so unless one of the two drag formats matches. A manual
        /// sort only counts when it started in this same list box.
        /// </summary>
        private void InnerListBox_DragOver(object sender, DragEventArgs e)
        {
            e.Handled = true;
            e.Effects = DragDropEffects.None;
            var dataSort = e.Data.GetData(typeof(DragDataSortManual<NGBouquetItem>)) as DragDataSortManual<NGBouquetItem>;
            var dataNew = e.Data.GetData(typeof(DragDataMovableMulti)) as DragDataMovableMulti;

            if (dataSort != null && dataSort.InvokingControl == (ListBox)sender)
            {
                var item = NGUI.GetParent<ListBoxItem>(e.OriginalSource as DependencyObject);
                if (item != null)
                {
                    // Hovering over an entry that is itself selected offers no drop and clears the
                    // marker. Otherwise the marker side depends on direction: dragging from index
                    // 1 over index 4 gives true (4 > 1), and dragging from 4 over 1 gives false.
                    if (!item.IsSelected)
                    {
                        var index = ((ListBox)sender).ItemContainerGenerator.IndexFromContainer(item);
                        NGUI.DrawDropMarker(innerListBox, item, index > dataSort.DragIndex);
                        e.Effects = DragDropEffects.Move;
                    }
                    else
                    {
                        NGUI.DrawDropMarker(innerListBox, null, false);
                    }
                }
            }
            else if (dataNew != null)
            {
                foreach (var item in dataNew.MovedObjects)
                {
                    // One page or product among the dragged objects is enough to allow a Link
                    // drop. Other object types are filtered out later in InnerListBox_Drop.
                    if (item is NGPluginPage || item is NGProduct)
                    {
                        e.Effects = DragDropEffects.Link;
                        DropItem = NGUI.GetParent<ListBoxItem>(e.OriginalSource as DependencyObject);
                    }
                }
            }
        }

        private void InnerListBox_Drop(object sender, DragEventArgs e)
        {
            var dataSort = e.Data.GetData(typeof(DragDataSortManual<NGBouquetItem>)) as DragDataSortManual<NGBouquetItem>;
            var dataNew = e.Data.GetData(typeof(DragDataMovableMulti)) as DragDataMovableMulti;
            // The reorder path uses the same comparison as DragOver, so the drop lands on the side
            // the marker showed.
            if (dataSort != null && dataSort.InvokingControl == (ListBox)sender)
            {
                var item = NGUI.GetParent<ListBoxItem>(e.OriginalSource as DependencyObject);
                int dropIndex = ((ListBox)sender).ItemContainerGenerator.IndexFromContainer(item);
                if (item != null)
                {
                    NGUI.ApplyManualSort(Bouquet.Items, dataSort.DraggedItems, dropIndex, dropIndex > dataSort.DragIndex);
                }
            }
            if (dataNew != null)
            {
                // Only pages and products are inserted. When no container was under the pointer,
                // InsertItems picks its default position.
                List<NGObjectNamed> allowed = dataNew.MovedObjects.FindAll(obj => obj is NGPluginPage || obj is NGProduct);
                if (dropItem != null)
                {
                    // Inserts after the hovered entry. Over index 2, the first new entry goes to
                    // index 3.
                    InsertItems(allowed, ((ListBox)sender).ItemContainerGenerator.IndexFromContainer(dropItem) + 1);
                }
                else
                {
                    InsertItems(allowed);
                }
                // Forces WPF to re-evaluate the CanExecute handlers, so command states reflect the
                // new entries.
                CommandManager.InvalidateRequerySuggested();
            }
            ((ListBox)sender).Focus();
            // Clears the drop tag for both drop kinds.
            DropItem = null;
        }

        private void innerListBox_Drag(object sender, MouseEventArgs e)
        {
            var list = NGUI.GetSelectedItems<NGBouquetItem>(innerListBox);

            if (list.Count > 0)
            {
                var dragData = new DataObject();
                dragData.SetData(typeof(DragDataSortManual<NGBouquetItem>), new DragDataSortManual<NGBouquetItem>(innerListBox, list, innerListBox.DragIndex));
                // DoDragDrop returns only when the drag ends, so the marker clearing and the
                // Dragging reset below run after every drag, whether or not it dropped.
                DragDrop.DoDragDrop(this, dragData, DragDropEffects.Move);
                NGUI.DrawDropMarker(innerListBox, null, false);
                innerListBox.Dragging = false;
            }
        }

        private void CommandBindingAddProduct_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            AddNewProduct();
        }

        private void CommandBindingAddPage_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            AddNewPage();
        }

        private void AddNewProduct()
        {
            // A null result skips the insertion.
            List<NGProduct> list = WindowSelectProduct.SelectProducts(Session, this);
            if (list != null)
            {
                var objects = new List<NGObjectNamed>();
                foreach (var item in list)
                {
                    objects.Add(item);
                }
                InsertItems(objects);
            }
        }

        private void AddNewPage()
        {
            var list = WindowSelectPage.SelectPages(Session, "", this);
            if (list != null)
            {
                var objects = new List<NGObjectNamed>();
                foreach (var item in list)
                {
                    objects.Add(item);
                }
                InsertItems(objects);
            }
        }

        private void InsertItems(List<NGObjectNamed> items)
        {
            InsertItems(items, -1);
        }

        /// <summary>
        /// Index -1 means "choose a position": after the last selected entry, or at the end when
        /// nothing is selected. With 5 entries and the last selection at index 2, the new entries
        /// go to 3, 4 and so on. With no selection, they go to 5. The inserted entries replace the
        /// selection, and the view scrolls to the last one.
        /// </summary>
        private void InsertItems(List<NGObjectNamed> items, int index)
        {
            if (index == -1)
            {
                index = 0;
                if (NGUI.GetLastSelectedIndex(innerListBox) != -1)
                {
                    index = NGUI.GetLastSelectedIndex(innerListBox) + 1;
                }
                else
                {
                    index = Bouquet.Items.Count;
                }
            }
            innerListBox.UnselectAll();

            NGBouquetItem lastNewItem = null;
            foreach (var item in items)
            {
                lastNewItem = new NGBouquetItem(item);
                Bouquet.Items.Insert(index, lastNewItem);
                index++;
                innerListBox.SelectedItems.Add(lastNewItem);
            }
            if (lastNewItem != null)
            {
                innerListBox.ScrollIntoView(lastNewItem);
            }
        }

        private void innerListBox_DragLeave(object sender, DragEventArgs e)
        {
            DropItem = null;
        }

        private void CommandBindingCopy_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            CopyToClipboard(false);
        }

        private void CommandBindingCopyCut_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = innerListBox.SelectedItems.Count > 0;
            e.Handled = true;
        }

        private void CommandBindingCut_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            CopyToClipboard(true);
        }

        private void CommandBindingPaste_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            PasteObjects();
        }

        /// <summary>
        /// Only data in this control's own format is pasted. Plain text on the clipboard is
        /// ignored.
        /// </summary>
        private void PasteObjects()
        {
            var data = Clipboard.GetDataObject() as DataObject;
            if (data != null)
            {
                if (data.GetDataPresent(DataFormatBouquetShop))
                {
                    var items = data.GetData(DataFormatBouquetShop) as NGBouquetItemClipboard[];
                    if (items != null)
                    {
                        InsertItems(items);
                    }
                }
            }
        }

        /// <summary>
        /// Same insertion as the object overload, but the position follows SelectedIndex rather
        /// than the last selected index, and no -1 argument exists. With SelectedIndex 0 in a
        /// 3-entry list, pasted entries start at index 1.
        /// </summary>
        private void InsertItems(NGBouquetItemClipboard[] items)
        {
            int index = 0;
            if (innerListBox.SelectedIndex != -1)
            {
                index = innerListBox.SelectedIndex + 1;
            }
            else
            {
                index = Bouquet.Items.Count;
            }
            innerListBox.UnselectAll();

            NGBouquetItem lastNewItem = null;
            foreach (var item in items)
            {
                lastNewItem = new NGBouquetItem(item);
                Bouquet.Items.Insert(index, lastNewItem);
                index++;
                innerListBox.SelectedItems.Add(lastNewItem);
            }
            if (lastNewItem != null)
            {
                innerListBox.ScrollIntoView(lastNewItem);
            }
        }

        /// <summary>
        /// When the format is missing, CanExecute keeps its default false and the event stays
        /// unhandled, so an ancestor's paste binding can still answer.
        /// </summary>
        private void CommandBindingPaste_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            var data = Clipboard.GetDataObject() as DataObject;
            if (data != null)
            {
                if (data.GetDataPresent(DataFormatBouquetShop))
                {
                    e.CanExecute = true;
                    e.Handled = true;
                }
            }
        }

        /// <summary>
        /// Writes two formats: the entry array under the custom format, for pasting back into a
        /// list like this one, and the display names one per line as plain text, for other
        /// applications. With cut set, the entries are removed from the list as they are copied.
        /// </summary>
        private void CopyToClipboard(bool cut)
        {
            var list = NGUI.GetSelectedItems<NGBouquetItem>(innerListBox);
            var clipboardItems = new NGBouquetItemClipboard[list.Count];
            var sb = new StringBuilder();

            int pos = 0;
            foreach (var item in list)
            {
                clipboardItems[pos] = new NGBouquetItemClipboard(item);
                pos++;
                sb.AppendLine(item.DisplayName);
                if (cut)
                {
                    Bouquet.Items.Remove(item);
                }
            }

            // The clipboard is cleared before the new data object is set.
            Clipboard.Clear();
            var data = new DataObject();
            data.SetData(DataFormatBouquetShop, clipboardItems);
            data.SetText(sb.ToString());
            Clipboard.SetDataObject(data);
        }

        private void CommandBindingEdit_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            EditItem();
        }

        private void EditItem()
        {
            // Item is filled only after a successful load, so an entry that is not yet loaded, not
            // found or in error matches neither cast and opens no editor.
            var selectedItem = innerListBox.SelectedItem as NGBouquetItem;
            if (selectedItem != null)
            {
                var product = selectedItem.Item as NGProduct;
                if (product != null)
                {
                    WindowEditProduct.EditProduct(product, Session, this);
                }

                var page = selectedItem.Item as NGPluginPage;
                if (page != null)
                {
                    WindowEditPage.EditPage(page, Session, this);
                }
            }
        }

        private void innerListBox_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            var item = NGUI.GetParent<ListBoxItem>(e.OriginalSource as DependencyObject);
            // Double-clicks outside an item container are ignored. Inside one, the current
            // SelectedItem is edited.
            if (item != null)
            {
                EditItem();
            }
        }

    }
}
