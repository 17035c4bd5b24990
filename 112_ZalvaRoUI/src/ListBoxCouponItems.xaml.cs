/*
 * Shows an editable list of coupon entries, each pointing at a product or a folder by object class
 * and UID, and loads the referenced object for each entry in the background. New entries added to
 * Items are queued, and once a Session is present they are resolved one at a time, each callback
 * starting the next. Entries come in through the product and folder pickers, drag and drop from
 * other controls, and a custom clipboard format. Drag and drop inside the list reorders entries,
 * and routed-command handlers cover delete, move, edit, cut, copy, paste and the include-children
 * flag on folder entries.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media.Effects;
using System.Collections.ObjectModel;

namespace ZalvaRo.UI {
    public partial class ListBoxCouponItems : UserControl {
        /// <summary>
        /// Setting Session restarts the load queue, so entries added while no session was set are
        /// resolved as soon as one arrives.
        /// </summary>
        public static readonly DependencyProperty SessionProperty =
            DependencyProperty.Register("Session",
            typeof(NGSession),
            typeof(ListBoxCouponItems),
            new UIPropertyMetadata(null,
            delegate (DependencyObject s, DependencyPropertyChangedEventArgs e) {
                var l = s as ListBoxCouponItems;
                l.StartUpdateQueue();
            }));



        /// <summary>
        /// Holds the entries the list shows; the constructor assigns a fresh collection, so it is
        /// never null after construction unless a caller sets it to null.
        /// </summary>
        public static readonly DependencyProperty ItemsProperty =
            DependencyProperty.Register("Items",
            typeof(ObservableCollection<NGShopCouponItem>),
            typeof(ListBoxCouponItems),
            new UIPropertyMetadata(null));

        public NGSession Session {
            get {
                return (NGSession)GetValue(SessionProperty);
            }
            set {
                SetValue(SessionProperty, value);
            }
        }

        public ObservableCollection<NGShopCouponItem> Items {
            get {
                return (ObservableCollection<NGShopCouponItem>)GetValue(ItemsProperty);
            }
            set {
                SetValue(ItemsProperty, value);
            }
        }

        /// <summary>
        /// Clipboard format name shared by CopyToClipboard, PasteObjects and the paste CanExecute
        /// check; all three must use the same string for paste to find copied entries.
        /// </summary>
        const string DataFormatProductsAndFolders = "w2dng.couponitems.shop";

        /// <summary>
        /// Entries still waiting for their product or folder to be loaded, in the order they were
        /// added.
        /// </summary>
        Queue<NGShopCouponItem> itemsToUpdate = new Queue<NGShopCouponItem>();
        /// <summary>
        /// True while one load is in flight; it stops StartUpdateQueue from starting a second chain
        /// of callbacks alongside the first.
        /// </summary>
        bool updateQueueRunning;

        /// <summary>
        /// Container currently marked as the drop target; change it through DropItem so the mark is
        /// moved with it.
        /// </summary>
        System.Windows.Controls.ListBoxItem dropItem;

        public ListBoxCouponItems() {
            InitializeComponent();
            // The change handler is attached to this collection instance only.
            this.Items = new ObservableCollection<NGShopCouponItem>();
            this.Items.CollectionChanged += Items_CollectionChanged;
        }

        /// <summary>
        /// Only additions are queued; removals and moves carry no NewItems and leave the queue
        /// untouched.
        /// </summary>
        private void Items_CollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e) {
            if (e.NewItems != null) {
                foreach (NGShopCouponItem newItem in e.NewItems) {
                    this.itemsToUpdate.Enqueue(newItem);
                }
                StartUpdateQueue();
            }
        }

        /// <summary>
        /// Does nothing while a load is running, because the running chain will dequeue any newly
        /// queued entries itself when its callback fires.
        /// </summary>
        void StartUpdateQueue() {
            if (!this.updateQueueRunning) {
                if (this.Session != null) {
                    this.UpdateNextItemInQueue();
                }
            }
        }

        /// <summary>
        /// Each call takes one entry, starts its asynchronous load and returns; the success or
        /// error callback calls this method again, so entries are loaded strictly one after another
        /// until the queue is empty.
        /// </summary>
        void UpdateNextItemInQueue() {
            if (this.itemsToUpdate.Count == 0) {
                this.updateQueueRunning = false;
                return;
            } else {
                this.updateQueueRunning = true;

                // The entry is dequeued before its load starts, so an entry that fails is not
                // retried.
                NGShopCouponItem nextItem = this.itemsToUpdate.Dequeue();

                // For folders the ancestor chain is loaded, and the folder stored on the entry is
                // the one whose UID matches the last element of that chain.
                if (nextItem.ObjectClass == "NGFolder") {
                    this.Session.FolderController.QueueLoadAncestors(nextItem.ObjectUID, delegate (List<NGObject> ancestors) {
                        nextItem.LoadState = NGObject.LoadStates.Normal;
                        ancestors.Last();
                        nextItem.Item = this.Session.FolderController.GetFolder(ancestors.Last().ObjectUID);
                        
                        UpdateNextItemInQueue();
                    }, delegate (Exception x) {
                        // Not-found and in-trash errors mark the entry NotFound; every other
                        // exception marks it Error, and in both cases the queue moves on.
                        if (x is NGRestNotFoundException || x is NGRestInTrashException) {
                            nextItem.LoadState = NGObject.LoadStates.NotFound;
                        } else {
                            nextItem.LoadState = NGObject.LoadStates.Error;
                        }

                        UpdateNextItemInQueue();
                    });

                    return;
                } else if (nextItem.ObjectClass == "NGProduct") {
                    // For products the item arrives in the result together with its ancestors and
                    // is stored directly on the entry.
                    this.Session.ProductController.QueueLoadAncestorsAndItem(nextItem.ObjectUID, delegate (NGItemListController<NGProduct>.LoadAncestorsAndItemResult result) {
                        nextItem.Item = result.Item;
                        nextItem.LoadState = NGObject.LoadStates.Normal;

                        UpdateNextItemInQueue();
                    }, delegate (Exception x) {
                        if (x is NGRestNotFoundException || x is NGRestInTrashException) {
                            nextItem.LoadState = NGObject.LoadStates.NotFound;
                        } else {
                            nextItem.LoadState = NGObject.LoadStates.Error;
                        }

                        UpdateNextItemInQueue();
                    });

                    return;
                }
            }

            // Entries whose class is neither NGFolder nor NGProduct reach this line and are
            // skipped by moving straight on to the next one.
            UpdateNextItemInQueue();
        }
        
        private void CommandBindingDelete_CanExecute(object sender, CanExecuteRoutedEventArgs e) {
            e.CanExecute = this.innerListBox.SelectedItems.Count > 0;
        }

        private void CommandBindingDelete_Executed(object sender, ExecutedRoutedEventArgs e) {
            DeleteItems();
        }

        void DeleteItems() {
            // Selected items are copied first because removing an entry from Items also drops it
            // from SelectedItems, which would change the collection being enumerated.
            List<NGShopCouponItem> selectedItems = new List<NGShopCouponItem>();
            foreach(NGShopCouponItem i in this.innerListBox.SelectedItems) {
                selectedItems.Add(i);
            }

            foreach(NGShopCouponItem i in selectedItems) {
                this.Items.Remove(i);
            }
        }

        private void CommandBindingEdit_CanExecute(object sender, CanExecuteRoutedEventArgs e) {
            e.CanExecute = this.innerListBox.SelectedItem != null;
        }

        

        /// <summary>
        /// Handled is set so the move commands are decided here, from NGUI's check of the current
        /// selection.
        /// </summary>
        private void CommandBindingMoveDown_CanExecute(object sender, CanExecuteRoutedEventArgs e) {
            e.Handled = true;
            e.CanExecute = NGUI.CanMoveDown(this.innerListBox);
        }

        private void CommandBindingMoveToBottom_Executed(object sender, ExecutedRoutedEventArgs e) {
            NGUI.MoveToBottom<NGShopCouponItem>(this.innerListBox);
        }

        private void CommandBindingMoveUp_CanExecute(object sender, CanExecuteRoutedEventArgs e) {
            e.Handled = true;
            e.CanExecute = NGUI.CanMoveUp(this.innerListBox);
        }

        private void CommandBindingMoveToTop_Executed(object sender, ExecutedRoutedEventArgs e) {
            NGUI.MoveToTop<NGShopCouponItem>(this.innerListBox);
        }

        private void CommandBindingMoveDown_Executed(object sender, ExecutedRoutedEventArgs e) {
            NGUI.MoveDown<NGShopCouponItem>(this.innerListBox);
        }

        private void CommandBindingMoveUp_Executed(object sender, ExecutedRoutedEventArgs e) {
            NGUI.MoveUp<NGShopCouponItem>(this.innerListBox);
        }

        private void innerListBox_DragLeave(object sender, DragEventArgs e) {
            this.DropItem = null;
        }

        /// <summary>
        /// Effects starts at None so that any data this handler does not recognise is refused.
        /// </summary>
        private void InnerListBox_DragOver(object sender, DragEventArgs e) {
            e.Handled = true;
            e.Effects = DragDropEffects.None;

            DragDataSortManual<NGShopCouponItem> dataSort = e.Data.GetData(typeof(DragDataSortManual<NGShopCouponItem>)) as DragDataSortManual<NGShopCouponItem>;
            DragDataMovableMulti dataMovableMulti = e.Data.GetData(typeof(DragDataMovableMulti)) as DragDataMovableMulti;
            DragDataMovable dataMovable = e.Data.GetData(typeof(DragDataMovable)) as DragDataMovable;
            
            // A manual-sort payload counts only if it was started by this same list; a payload
            // from another list falls through to the other checks.
            if (dataSort != null && dataSort.InvokingControl == sender as ListBox) {
                ListBoxItem targetItem = NGUI.GetParent<ListBoxItem>(e.OriginalSource as DependencyObject);
                if (targetItem != null) {
                    if (!targetItem.IsSelected) {
                        // The marker goes below the target when the target lies after the drag
                        // start and above it otherwise; dragging from index 1 over index 3 marks
                        // below, over index 0 marks above.
                        int targetIndex = (sender as ListBox).ItemContainerGenerator.IndexFromContainer(targetItem);
                        NGUI.DrawDropMarker(this.innerListBox, targetItem, targetIndex > dataSort.DragIndex);
                        e.Effects = DragDropEffects.Move;
                    } else {
                        // Hovering over a selected entry, which is part of what is being dragged,
                        // clears the marker and leaves the effect at None.
                        NGUI.DrawDropMarker(this.innerListBox, null, false);
                    }
                }
                return;
            } else if (dataMovableMulti != null) {
                // Link is offered if at least one moved object is a product or a folder; other
                // objects in the same payload are filtered out later in Drop.
                foreach (NGObjectNamed item in dataMovableMulti.MovedObjects) {
                    if (item is NGProduct || item is NGFolder) {
                        e.Effects = DragDropEffects.Link;
                        this.DropItem = NGUI.GetParent<ListBoxItem>(e.OriginalSource as DependencyObject);
                    }
                }
            }

            // A single moved object gets Link whatever its type, but Drop inserts it only when it
            // is a folder.
            if (dataMovable != null) {
                e.Effects = DragDropEffects.Link;
                this.DropItem = NGUI.GetParent<ListBoxItem>(e.OriginalSource as DependencyObject);
            }
        }

        private ListBoxItem DropItem {
            get {
                return this.dropItem;
            }
            // Clearing the Tag of the previous container before tagging the new one keeps at most
            // one container marked.
            set {
                if (this.dropItem != null) {
                    this.dropItem.Tag = null;
                }

                this.dropItem = value;

                if (this.dropItem != null) {
                    this.dropItem.Tag = "DropEffect";
                }
            }
        }

        /// <summary>
        /// Drop checks all three payload kinds independently, so a data object that carries more
        /// than one of them is handled once for each.
        /// </summary>
        private void InnerListBox_Drop(object sender, DragEventArgs e) {
            DragDataSortManual<NGShopCouponItem> dataSort = e.Data.GetData(typeof(DragDataSortManual<NGShopCouponItem>)) as DragDataSortManual<NGShopCouponItem>;
            DragDataMovableMulti dataMovableMulti = e.Data.GetData(typeof(DragDataMovableMulti)) as DragDataMovableMulti;
            DragDataMovable dataMovable = e.Data.GetData(typeof(DragDataMovable)) as DragDataMovable;

            if (dataSort != null && dataSort.InvokingControl == sender as ListBox) {
                ListBoxItem targetItem = NGUI.GetParent<ListBoxItem>(e.OriginalSource as DependencyObject);
                if (targetItem != null) {
                    int targetIndex = (sender as ListBox).ItemContainerGenerator.IndexFromContainer(targetItem);
                    // Uses the same below-or-above rule as DragOver, so the entries land where the
                    // marker was drawn.
                    NGUI.ApplyManualSort(this.Items, dataSort.DraggedItems, targetIndex, targetIndex > dataSort.DragIndex);
                }

            }

            if (dataMovableMulti != null) {
                // Only products and folders become entries; anything else in the payload is
                // dropped silently.
                List<NGObjectNamed> allowed = dataMovableMulti.MovedObjects.Where(obj => obj is NGProduct || obj is NGFolder).ToList();
                if (this.dropItem != null) {
                    // Inserts just after the hovered entry: hovering the entry at index 2 inserts
                    // from index 3 on; with nothing hovered the selection decides the position.
                    InsertItems(allowed, (sender as ListBox).ItemContainerGenerator.IndexFromContainer(this.dropItem) + 1);
                } else {
                    InsertItems(allowed);
                }

                // Asks WPF to query CanExecute again, since the list content and selection have
                // just changed.
                CommandManager.InvalidateRequerySuggested();
            }

            if (dataMovable != null) {
                NGFolder folder = dataMovable.MovedObject as NGFolder;
                if (folder != null) {
                    if (this.dropItem != null) {
                        InsertItem(folder, (sender as ListBox).ItemContainerGenerator.IndexFromContainer(this.dropItem) + 1);
                    } else {
                        InsertItem(folder);
                    }

                    CommandManager.InvalidateRequerySuggested();
                }
            }

            (sender as ListBox).Focus();
            // Clears the drop mark whatever kind of payload arrived.
            DropItem = null;
        }

        /// <summary>
        /// Starts an internal reorder drag carrying the selected entries and the index where the
        /// drag began; DoDragDrop blocks until the drop ends, after which the marker and the
        /// Dragging flag are reset.
        /// </summary>
        private void innerListBox_Drag(object sender, MouseEventArgs e) {
            List<NGShopCouponItem> selectedItems = NGUI.GetSelectedItems<NGShopCouponItem>(this.innerListBox);
            if (selectedItems.Count > 0) {
                DataObject data = new DataObject();
                data.SetData(typeof(DragDataSortManual<NGShopCouponItem>), new DragDataSortManual<NGShopCouponItem>(this.innerListBox, selectedItems, this.innerListBox.DragIndex));

                DragDrop.DoDragDrop(this, data, DragDropEffects.Move);
                NGUI.DrawDropMarker(this.innerListBox, null, false);
                this.innerListBox.Dragging = false;
            }
        }

        private void CommandBindingAddProduct_Executed(object sender, ExecutedRoutedEventArgs e) {
            AddNewProduct();
        }

        private void CommandBindingAddFolder_Executed(object sender, ExecutedRoutedEventArgs e) {
            AddNewFolder();
        }

        /// <summary>
        /// Products picked in the selection window are inserted after the current selection; a null
        /// result means nothing was picked.
        /// </summary>
        void AddNewProduct() {
            List<NGProduct> products = WindowSelectProduct.SelectProducts(this.Session, this);
            if (products != null) {

                List<NGObjectNamed> itemsToInsert = new List<NGObjectNamed>();
                foreach (NGProduct p in products) {
                    itemsToInsert.Add(p);
                }

                InsertItems(itemsToInsert);
            }
        }

        void AddNewFolder() {
            // The empty string and the fixed UID are passed to the folder picker as given.
            NGFolder folder = WindowSelectFolder.SelectFolder(this.Session, "", "w0000000000000000000000000000024", this);
            if (folder != null) {
                InsertItem(folder);
            }
        }

        void InsertItems(List<NGObjectNamed> items) {
            InsertItems(items, -1);
        }

        /// <summary>
        /// An index of -1 means insert after the last selected entry, or at the end when nothing is
        /// selected; with the last selection at index 4, insertion starts at 5.
        /// </summary>
        void InsertItems(List<NGObjectNamed> items, int index) {
            if (index == -1) {
                index = 0;
                if (NGUI.GetLastSelectedIndex(this.innerListBox) != -1) {
                    index = NGUI.GetLastSelectedIndex(this.innerListBox) + 1;
                } else {
                    index = this.Items.Count;
                }
            }

            // Selection is replaced so that exactly the newly inserted entries end up selected.
            this.innerListBox.UnselectAll();

            NGShopCouponItem lastAdded = null;

            foreach (NGObjectNamed item in items) {
                // An object whose UID is already in the list is skipped and does not advance the
                // index, so the remaining objects stay contiguous.
                if (this.Items.FirstOrDefault((i) => { return i.ObjectUID == item.ObjectUID; }) == null) {
                    lastAdded = new NGShopCouponItem(item);
                    this.Items.Insert(index, lastAdded);
                    index++;

                    this.innerListBox.SelectedItems.Add(lastAdded);
                }
            }

            if (lastAdded != null) {
                this.innerListBox.ScrollIntoView(lastAdded);
            }
        }

        void InsertItem(NGObjectNamed topic) {
            InsertItem(topic, -1);
        }

        /// <summary>
        /// Unlike InsertItems, an index that stays -1 after the selection check appends to the end
        /// instead of inserting, and a UID already in the list makes the call do nothing.
        /// </summary>
        void InsertItem(NGObjectNamed topic, int index) {
            if (this.Items.FirstOrDefault((i) => { return i.ObjectUID == topic.ObjectUID; }) == null) {
                if (index == -1) {
                    index = NGUI.GetLastSelectedIndex(this.innerListBox);
                    if (index != -1) {
                        index++;
                    }
                }

                NGShopCouponItem item = new NGShopCouponItem(topic);
                if (index == -1) {
                    this.Items.Add(item);
                } else {
                    this.Items.Insert(index, item);
                }

                this.innerListBox.SelectedItem = item;
                this.innerListBox.ScrollIntoView(this.innerListBox.SelectedItem);
            }
        }

        private void CommandBindingCopy_Executed(object sender, ExecutedRoutedEventArgs e) {
            CopyToClipboard(false);
        }

        private void CommandBindingCopyCut_CanExecute(object sender, CanExecuteRoutedEventArgs e) {
            e.CanExecute = this.innerListBox.SelectedItems.Count > 0;
            e.Handled = true;
        }

        private void CommandBindingCut_Executed(object sender, ExecutedRoutedEventArgs e) {
            CopyToClipboard(true);
        }

        private void CommandBindingPaste_Executed(object sender, ExecutedRoutedEventArgs e) {
            PasteObjects();
        }

        void PasteObjects() {
            // Only a DataObject with the custom format is read; plain text on the clipboard is
            // ignored.
            DataObject dataObject = Clipboard.GetDataObject() as DataObject;
            if (dataObject != null) {

                if (dataObject.GetDataPresent(DataFormatProductsAndFolders)) {
                    NGShopCouponItemClipboard[] items = dataObject.GetData(DataFormatProductsAndFolders) as NGShopCouponItemClipboard[];
                    if (items != null) {
                        InsertItems(items);
                    }
                }
            }
        }

        /// <summary>
        /// Pasted entries are built from their clipboard form and inserted without the UID check
        /// the other insert methods use, after the primary selected entry (SelectedIndex) rather
        /// than the last selected one.
        /// </summary>
        void InsertItems(NGShopCouponItemClipboard[] items) {
            int index = 0;
            if (this.innerListBox.SelectedIndex != -1) {
                index = this.innerListBox.SelectedIndex + 1;
            } else {
                index = this.Items.Count;
            }

            this.innerListBox.UnselectAll();

            NGShopCouponItem lastInserted = null;
            foreach (NGShopCouponItemClipboard item in items) {
                lastInserted = new NGShopCouponItem(item);
                this.Items.Insert(index, lastInserted);
                index++;

                this.innerListBox.SelectedItems.Add(lastInserted);
            }

            if (lastInserted != null) {
                this.innerListBox.ScrollIntoView(lastInserted);
            }
        }

        /// <summary>
        /// CanExecute is only set, and the event only marked handled, when the custom format is
        /// present; otherwise it keeps the default of false.
        /// </summary>
        private void CommandBindingPaste_CanExecute(object sender, CanExecuteRoutedEventArgs e) {
            DataObject dataObject = Clipboard.GetDataObject() as DataObject;
            if (dataObject != null) {

                if (dataObject.GetDataPresent(DataFormatProductsAndFolders)) {
                    e.CanExecute = true;
                    e.Handled = true;
                }
            }
        }

        /// <summary>
        /// Writes the selected entries twice: as an array in the custom format for pasting back
        /// here, and as text with one caption per line for other programs.
        /// </summary>
        void CopyToClipboard(bool cut) {
            List<NGShopCouponItem> selectedItems = NGUI.GetSelectedItems<NGShopCouponItem>(this.innerListBox);

            NGShopCouponItemClipboard[] items = new NGShopCouponItemClipboard[selectedItems.Count];
            StringBuilder sb = new StringBuilder();

            int index = 0;
            foreach (NGShopCouponItem item in selectedItems) {
                items[index] = new NGShopCouponItemClipboard(item);
                index++;

                sb.AppendLine(item.Caption);

                // For a cut the entry is removed from the list right after it has been copied into
                // the array, so the clipboard still gets every selected entry.
                if (cut) {
                    this.Items.Remove(item);
                }
            }

            Clipboard.Clear();
            DataObject dataObject = new DataObject();
            dataObject.SetData(DataFormatProductsAndFolders, items);
            dataObject.SetText(sb.ToString());
            Clipboard.SetDataObject(dataObject);
        }

        private void CommandBindingEdit_Executed(object sender, ExecutedRoutedEventArgs e) {
            EditItem();
        }

        void EditItem() {
            // Acts on the primary selected entry only; an entry whose Item has not been loaded yet
            // opens no editor.
            NGShopCouponItem item = this.innerListBox.SelectedItem as NGShopCouponItem;
            if (item != null) {
                NGProduct product = item.Item as NGProduct;
                if (product != null) {
                    WindowEditProduct.EditProduct(product, this.Session, this);
                }

                NGFolder folder = item.Item as NGFolder;
                if (folder != null) {
                    WindowEditFolder.EditFolder(folder, true, this.Session, this);
                }
            }
        }

        private void innerListBox_MouseDoubleClick(object sender, MouseButtonEventArgs e) {
            // Editing happens only when the double click landed inside a list item, so clicks on
            // empty space open nothing.
            ListBoxItem targetItem = NGUI.GetParent<ListBoxItem>(e.OriginalSource as DependencyObject);
            if (targetItem != null) {
                EditItem();
            }
        }

        /// <summary>
        /// Enabled as soon as any selected entry is a folder; the loop stops at the first one
        /// found.
        /// </summary>
        private void CommandBindingIncludeChildren_CanExecute(object sender, CanExecuteRoutedEventArgs e) {
            e.Handled = true;
            e.CanExecute = false;
            foreach (NGShopCouponItem i in NGUI.GetSelectedItems<NGShopCouponItem>(this.innerListBox)) {
                if (i.ObjectClass == "NGFolder") {
                    e.CanExecute = true;
                    return;
                }
            }
        }

        private void CommandBindingIncludeChildrenOn_Executed(object sender, ExecutedRoutedEventArgs e) {
            SetIncludeChildren(true);
        }

        /// <summary>
        /// Only folder entries in the selection are changed; selected products are left as they
        /// are.
        /// </summary>
        void SetIncludeChildren(bool value) {
            foreach (NGShopCouponItem i in NGUI.GetSelectedItems<NGShopCouponItem>(this.innerListBox)) {
                if (i.ObjectClass == "NGFolder") {
                    i.IncludeChildren = value;
                }
            }
        }

        private void CommandBindingIncludeChildrenOff_Executed(object sender, ExecutedRoutedEventArgs e) {
            SetIncludeChildren(false);
        }
    }
}
