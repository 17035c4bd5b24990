/*
 * Shows an editable list of bouquet entries (pages, topics and pictures) backed by Bouquet.Items,
 * and handles its commands, clipboard, drag and drop and loading. Entries arrive through ItemsXML
 * once a Session is set. Load hands them to UpdateItems, which queues entries still
 * NotInitialized, and RunQueue loads them one at a time through the session controllers. Each
 * completion starts the next load. Loaded entries, and those added from dialogs or drops, get a
 * display picture through UpdateDisplayPicture and UpdatePicture. Topic and page entries subscribe
 * to AttachedPictureChanged so that a picture change re-runs that lookup. Command, drag and
 * clipboard handlers all edit Bouquet.Items and the inner list box selection directly.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media.Animation;

namespace ZalvaRo.UI
{
    public partial class ListBoxEditableBouquet : UserControl
    {

        /// <summary>
        /// Column count exposed for the markup; it defaults to 3 and nothing in this class reads
        /// it.
        /// </summary>
        public static readonly DependencyProperty ColCountProperty =
            DependencyProperty.Register("ColCount", typeof(Int32), typeof(ListBoxEditableBouquet), new UIPropertyMetadata(3));

        [System.ComponentModel.Category("Common Properties")]
        public int ColCount
        {
            set { this.SetValue(ColCountProperty, value); }
            get { return (int)this.GetValue(ColCountProperty); }
        }

        /// <summary>
        /// The bouquet whose Items collection every handler here edits. The constructor replaces
        /// the null default with an empty bouquet.
        /// </summary>
        public static readonly DependencyProperty BouquetProperty =
             DependencyProperty.Register("Bouquet", typeof(NGBouquet), typeof(ListBoxEditableBouquet), new UIPropertyMetadata(null));

        [System.ComponentModel.Category("Common Properties")]
        public NGBouquet Bouquet
        {
            set { this.SetValue(BouquetProperty, value); }
            get { return (NGBouquet)this.GetValue(BouquetProperty); }
        }

        /// <summary>
        /// Private clipboard format name. CopyToClipboard writes an NGBouquetItemClipboard array
        /// under it, and both PasteObjects and the paste CanExecute handler test for it.
        /// </summary>
        private const string DataFormatBouquetPage = "w2dng.bouquet.page";
        /// <summary>
        /// Backing field for DropItem: the list item currently tagged as the target of an external
        /// drag.
        /// </summary>
        private ListBoxItem dropItem;

        public ListBoxEditableBouquet()
        {
            // Bouquet is assigned before InitializeComponent, so the markup loaded there already
            // finds a bouquet instead of null.
            this.Bouquet = new NGBouquet();
            InitializeComponent();
        }

        /// <summary>
        /// Setting or clearing Session calls Load. A non-null session with pending XML starts
        /// loading, and a null session unhooks and clears the items.
        /// </summary>
        public static readonly DependencyProperty SessionProperty =
            DependencyProperty.Register("Session", typeof(NGSession), typeof(ListBoxEditableBouquet), new UIPropertyMetadata(null,
                delegate (DependencyObject s, DependencyPropertyChangedEventArgs e)
                {
                    ((ListBoxEditableBouquet)s).Load();
                }));

        [System.ComponentModel.Category("Common Properties")]
        public NGSession Session
        {
            get { return (NGSession)GetValue(SessionProperty); }
            set { SetValue(SessionProperty, value); }
        }


        /// <summary>
        /// Unlike pages and pictures, this flag is not consulted by the drag and drop handlers
        /// here.
        /// </summary>
        public static readonly DependencyProperty AllowAddTopicsProperty =
            DependencyProperty.Register("AllowAddTopics", typeof(bool), typeof(ListBoxEditableBouquet), new UIPropertyMetadata(true));

        [System.ComponentModel.Category("Common Properties")]
        public bool AllowAddTopics
        {
            set { this.SetValue(AllowAddTopicsProperty, value); }
            get { return (bool)this.GetValue(AllowAddTopicsProperty); }
        }

        /// <summary>
        /// When false, pages dragged in as a multi-object payload are refused in DragOver and
        /// filtered out in Drop.
        /// </summary>
        public static readonly DependencyProperty AllowAddPagesProperty =
            DependencyProperty.Register("AllowAddPages", typeof(bool), typeof(ListBoxEditableBouquet), new UIPropertyMetadata(true));

        [System.ComponentModel.Category("Common Properties")]
        public bool AllowAddPages
        {
            set { this.SetValue(AllowAddPagesProperty, value); }
            get { return (bool)this.GetValue(AllowAddPagesProperty); }
        }

        /// <summary>
        /// Defaults to false, so dropped pictures are refused unless a host turns this on.
        /// </summary>
        public static readonly DependencyProperty AllowAddPicturesProperty =
            DependencyProperty.Register("AllowAddPictures", typeof(bool), typeof(ListBoxEditableBouquet), new UIPropertyMetadata(false));

        [System.ComponentModel.Category("Common Properties")]
        public bool AllowAddPictures
        {
            set { this.SetValue(AllowAddPicturesProperty, value); }
            get { return (bool)this.GetValue(AllowAddPicturesProperty); }
        }

        /// <summary>
        /// Aspect ratio passed to every WindowCrop.Show call made by Crop.
        /// </summary>
        public static readonly DependencyProperty CropRatioProperty =
            DependencyProperty.Register("CropRatio", typeof(NGPicture.CropSetting.CropRatios), typeof(ListBoxEditableBouquet), new UIPropertyMetadata(NGPicture.CropSetting.CropRatios.Ratio1by1));

        [System.ComponentModel.Category("Common Properties")]
        public NGPicture.CropSetting.CropRatios CropRatio
        {
            set { this.SetValue(CropRatioProperty, value); }
            get { return (NGPicture.CropSetting.CropRatios)this.GetValue(CropRatioProperty); }
        }

        /// <summary>
        /// Passed along with CropRatio to WindowCrop.Show.
        /// </summary>
        public static readonly DependencyProperty CropShowAllRatiosProperty =
            DependencyProperty.Register("CropShowAllRatios", typeof(bool), typeof(ListBoxEditableBouquet), new UIPropertyMetadata(true));

        [System.ComponentModel.Category("Common Properties")]
        public bool CropShowAllRatios
        {
            set { this.SetValue(CropShowAllRatiosProperty, value); }
            get { return (bool)this.GetValue(CropShowAllRatiosProperty); }
        }

        public static readonly DependencyProperty ViewModeProperty =
            DependencyProperty.Register("ViewMode", typeof(ListBoxBouquet.ViewModes), typeof(ListBoxEditableBouquet), new UIPropertyMetadata(ListBoxBouquet.ViewModes.Details));

        [System.ComponentModel.Category("Common Properties")]
        public ListBoxBouquet.ViewModes ViewMode
        {
            set { this.SetValue(ViewModeProperty, value); }
            get { return (ListBoxBouquet.ViewModes)this.GetValue(ViewModeProperty); }
        }

        /// <summary>
        /// Gives hosts access to the edit panel declared in the markup.
        /// </summary>
        public StackPanel EditPanel { get { return this.editPanel; } }

        /// <summary>
        /// Holds the last XML given to the setter. It is applied only when Load runs with a
        /// non-null Session.
        /// </summary>
        private string itemsXML = "";
        /// <summary>
        /// The getter reads Bouquet.ItemsXML rather than the stored field, so it reflects the
        /// current edited list, not the XML that was set.
        /// </summary>
        public string ItemsXML
        {
            set
            {
                itemsXML = value;
                // Load runs on every assignment, so setting XML after the Session loads at once,
                // while setting it first waits for the Session callback.
                Load();
            }
            get
            {
                return this.Bouquet.ItemsXML;
            }
        }

        /// <summary>
        /// Both the ItemsXML setter and the Session change callback call this, so the order in
        /// which a host sets them does not matter.
        /// </summary>
        private void Load()
        {
            // Needs both non-empty XML and a session. Assigning the XML rebuilds the bouquet's
            // entries, and UpdateItems then queues those still NotInitialized.
            if ((this.itemsXML != "") && (this.Session != null))
            {
                this.Bouquet.ItemsXML = this.itemsXML;
                UpdateItems();
            }

            
            if (this.Session == null) // unload active items by breaking the delegate chain and clearing the items...
            {
                // Clearing Item and removing the handler detaches each entry from its loaded
                // object and from this control before the list is emptied.
                foreach (NGBouquetItem item in Bouquet.Items)
                {
                    item.Item = null;
                    item.AttachedPictureChanged -= HandleAttachedPictureChanged;
                }
                Bouquet.Items.Clear();
            }
        }

        // DRAG AND DROP
        private void innerListBox_DragLeave(object sender, DragEventArgs e)
        {
            // Leaving the list removes the drop highlight set during DragOver.
            DropItem = null;
        }

        private void CommandBindingCleaup_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            // Each CanExecute handler marks the query as handled so that it does not route further
            // up the tree.
            e.Handled = true;
            e.CanExecute = CanCleanup();
        }

        private void CommandBindingCrop_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            e.Handled = true;
            e.CanExecute = CanCrop();
        }



        private void CommandBindingCleanup_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            Cleanup();
        }

        private void CommandBindingCrop_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            Crop();
        }
        

            private void CommandBindingEdit_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            EditItem();
           }

        private void CommandBindingMoveUp_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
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
            NGUI.MoveUp<NGBouquetItem>(innerListBox);
        }

        private void CommandBindingMoveDown_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            NGUI.MoveDown<NGBouquetItem>(innerListBox);
        }

        private void CommandBindingMoveToTop_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            NGUI.MoveToTop<NGBouquetItem>(innerListBox);
        }

        private void InnerListBox_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            ListBoxItem item = NGUI.GetParent<System.Windows.Controls.ListBoxItem>(e.OriginalSource as DependencyObject);
            if (item != null)
            {
                EditItem();
            }
        }

        

        private void CommandBindingMoveToBottom_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            NGUI.MoveToBottom<NGBouquetItem>(innerListBox);
        }

        private void CommandBindingSort_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            e.Handled = true;
            e.CanExecute = this.Bouquet.Items.Count > 1;
        }

        private void CommandBindingSort_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            // A command parameter of exactly "Desc" sorts descending; any other value, or none,
            // sorts ascending.
            bool desc = (e.Parameter as string) == "Desc";
            List<NGBouquetItem> list = Bouquet.Items.ToList();
            // Sorting happens on a copy so that the bound collection can be rearranged with Move,
            // keeping the same entry objects.
            list.Sort(new NGBouquetItem.ComparerAlpha(desc));
            // Each entry is moved to its sorted position in turn. For example, C,A,B sorted to
            // A,B,C: A moves from 1 to 0 giving A,C,B, then B from 2 to 1 giving A,B,C, and C is
            // already at 2.
            foreach (NGBouquetItem item in list)
            {
                int from = Bouquet.Items.IndexOf(item);
                int to = list.IndexOf(item);
                if (from != to)
                {
                    Bouquet.Items.Move(from, to);
                }
            }
        }

        private void CommandBindingCopy_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            CopyToClipboard(false);
        }

        private void CommandBindingPaste_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            PasteObjects();
        }

        private void PasteObjects()
        {
            // Anything that is not a DataObject, or that lacks the private format or an array
            // payload, makes this do nothing.
            DataObject data = Clipboard.GetDataObject() as DataObject;
            if (data != null)
            {
                if (data.GetDataPresent(DataFormatBouquetPage))
                {
                    NGBouquetItemClipboard[] objects = data.GetData(DataFormatBouquetPage) as NGBouquetItemClipboard[];
                    if (objects != null)
                    {
                        InsertItems(objects);
                        // Pasted entries are not given display pictures when inserted. UpdateItems
                        // loads those still NotInitialized, and RunQueue sets their pictures once
                        // they load.
                        UpdateItems();
                    }
                }
            }
        }

        private void CommandBindingCut_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            CopyToClipboard(true);
        }

        private void CommandBindingCopyCut_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            // Copy and cut share this test: at least one selected entry.
            e.CanExecute = (innerListBox.SelectedItems.Count > 0);
            e.Handled = true;
        }

        private void CommandBindingPaste_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            DataObject data = Clipboard.GetDataObject() as DataObject;
            if (data != null)
            {
                // Handled and CanExecute are set only when the private clipboard format is
                // present.
                if (data.GetDataPresent(DataFormatBouquetPage))
                {
                    e.CanExecute = true;
                    e.Handled = true;
                }
            }
        }

        private void CommandBindingEdit_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = (innerListBox.SelectedItem != null);
            e.Handled = true;
        }

        private void CommandBindingDelete_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            // Starts false and turns true only with a non-null selection of one or more entries.
            e.CanExecute = false;
            if (innerListBox.SelectedItems != null)
            {
                if (innerListBox.SelectedItems.Count > 0)
                {
                    e.CanExecute = true;
                }
            }
            e.Handled = true;
        }

        private void CommandBindingProperties_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            EditProperties();
        }

        private void CommandBindingProperties_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            e.Handled = true;
            // CanExecute stays at its default unless CanEditItem accepts the selected entry.
            if (CanEditItem())
            {
                e.CanExecute = true;
            }
        }

        private void CommandBindingAddPage_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            AddNewPage();
        }

        private void CommandBindingAddTopic_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            AddNewTopic();
        }

        private void CommandBindingAddPicture_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            AddNewPicture();
        }

        

        private void CommandBindingDelete_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            DeleteItems();
        }

        /// <summary>
        /// The three payload kinds are checked one after another, so a later match can override an
        /// earlier Effects value. The default is None, which refuses the drop.
        /// </summary>
        private void InnerListBox_DragOver(object sender, DragEventArgs e)
        {
            e.Handled = true;
            e.Effects = DragDropEffects.None;

            DragDataBouquet dataListBox = e.Data.GetData(typeof(DragDataBouquet)) as DragDataBouquet;
            DragDataMovableMulti dataMulti = e.Data.GetData(typeof(DragDataMovableMulti)) as DragDataMovableMulti;
            DragDataMovable data = e.Data.GetData(typeof(DragDataMovable)) as DragDataMovable;

            if (dataListBox != null)
            {
                // Reordering only applies when the drag started from this same list box.
                if (dataListBox.InvokingControl == (ListBox)sender)
                {
                    ListBoxItem item = NGUI.GetParent<System.Windows.Controls.ListBoxItem>(e.OriginalSource as DependencyObject);
                    if (item != null)
                    {
                        // Hovering over an item that is part of the dragged selection shows no
                        // marker and keeps Effects at None.
                        if (!item.IsSelected)
                        {
                            int dropIndex = ((ListBox)sender).ItemContainerGenerator.IndexFromContainer(item);
                            // The last argument is true when the target lies below the drag start,
                            // so the marker is drawn on that side.
                            NGUI.DrawDropMarker(innerListBox, item, dropIndex > dataListBox.DragIndex);
                            e.Effects = DragDropEffects.Move;
                        }
                        else
                        {
                            NGUI.DrawDropMarker(innerListBox, null);
                        }
                    }
                }
            }

            if (dataMulti != null)
            {
                // Link is offered if any moved object is a page or picture allowed by the flags,
                // and the item under the pointer is highlighted as the target.
                foreach (NGObjectNamed obj in dataMulti.MovedObjects)
                {
                    if (((obj is NGPluginPage) && this.AllowAddPages) || ((obj is NGPicture) && this.AllowAddPictures))
                    {
                        e.Effects = DragDropEffects.Link;
                        DropItem = NGUI.GetParent<ListBoxItem>(e.OriginalSource as DependencyObject);
                    }
                }
            }

            if (data != null)
            {
                // A single dragged NGTopic is linked without checking any flag.
                if (data.MovedObject is NGTopic)
                {
                    e.Effects = DragDropEffects.Link;
                }
            }
        }

        /// <summary>
        /// Setting this clears the "DropEffect" tag on the previous item before tagging the new
        /// one, so at most one item carries it. Null just removes the tag.
        /// </summary>
        private ListBoxItem DropItem
        {
            get { return this.dropItem; }
            set 
            {
                if (this.dropItem != null)
                {
                    this.dropItem.Tag = null;
                }
                this.dropItem = value;
                if (this.dropItem != null)
                {
                    this.dropItem.Tag = "DropEffect";
                }
            }
        }

        private void InnerListBox_Drop(object sender, DragEventArgs e)
        {
            DragDataBouquet dataListBox = e.Data.GetData(typeof(DragDataBouquet)) as DragDataBouquet;
            DragDataMovableMulti dataMulti = e.Data.GetData(typeof(DragDataMovableMulti)) as DragDataMovableMulti;
            DragDataMovable data = e.Data.GetData(typeof(DragDataMovable)) as DragDataMovable;

            ListBoxItem item = NGUI.GetParent<System.Windows.Controls.ListBoxItem>(e.OriginalSource as DependencyObject);

            // An internal reorder uses the index of the item under the pointer and whether it is
            // at or below the drag start.
            if (dataListBox != null && dataListBox.InvokingControl == (ListBox)sender)
            {
                if (item != null)
                {
                    int dropIndex = ((ListBox)sender).ItemContainerGenerator.IndexFromContainer(item);
                    NGUI.ApplyManualSort(this.Bouquet.Items, dataListBox.DraggedItems, dropIndex, dropIndex >= dataListBox.DragIndex);
                    // The order of items has changed, so command availability such as move up and
                    // down is asked again.
                    CommandManager.InvalidateRequerySuggested();
                }    
            }

            if (dataMulti != null)
            {
                // Objects that the flags disallow are dropped silently, and the rest keep their
                // dragged order.
                List<NGObjectNamed> allowed = dataMulti.MovedObjects.Where(obj => ((obj is NGPluginPage) && this.AllowAddPages) || ((obj is NGPicture) && this.AllowAddPictures)).ToList();
                if (item != null)
                {
                    // Dropping on an item inserts after it (index + 1). Dropping on empty space
                    // uses the default position from InsertItems.
                    InsertItems(allowed, ((ListBox)sender).ItemContainerGenerator.IndexFromContainer(item) + 1);
                }
                else
                {
                    InsertItems(allowed);
                }
                CommandManager.InvalidateRequerySuggested();
            }

            if (data != null)
            {
                NGTopic topic = data.MovedObject as NGTopic;
                if (topic != null)
                {
                    if (item != null)
                    {
                        // Same placement rule as above, for a single topic.
                        InsertItem(topic, ((ListBox)sender).ItemContainerGenerator.IndexFromContainer(item) + 1);
                    }
                    else
                    {
                        InsertItem(topic);
                    }
                    CommandManager.InvalidateRequerySuggested();
                }
            }
            ((ListBox)sender).Focus(); // after inserting, set focus to this listbox
            DropItem = null;
        }

        /// <summary>
        /// Starts an internal drag with the selected entries and the list box's recorded drag
        /// index. DragDrop.DoDragDrop returns only when the drag ends, so the cleanup below runs
        /// after the drop.
        /// </summary>
        private void innerListBox_Drag(object sender, MouseEventArgs e)
        {
            List<NGBouquetItem> items = NGUI.GetSelectedItems<NGBouquetItem>(innerListBox);
            if (items.Count > 0)
            {
                DataObject dataObject = new DataObject();
                dataObject.SetData(typeof(DragDataBouquet), new DragDataBouquet(innerListBox, items, innerListBox.DragIndex));
                DragDrop.DoDragDrop(this, dataObject, DragDropEffects.Move);
                NGUI.DrawDropMarker(innerListBox, null);

                // Resetting the flag on the list box ends its drag state once the drag operation
                // is over.
                innerListBox.Dragging = false;
            }

        }

        /// <summary>
        /// Opens the property editor that matches the type of the selected entry's loaded object.
        /// An entry whose Item is still null opens nothing.
        /// </summary>
        private void EditProperties()
        {
            NGBouquetItem bouquetItem = innerListBox.SelectedItem as NGBouquetItem;
            if (bouquetItem != null)
            {
                NGPicture picture = bouquetItem.Item as NGPicture;
                if (picture != null)
                {
                    WindowEditPicture.EditPicture(picture, this.Session, this);
                }

                NGTopic folder = bouquetItem.Item as NGTopic;
                if (folder != null)
                {
                    WindowEditTopic.EditFolder(folder, this.Session, this);
                }

                NGPluginPage page = bouquetItem.Item as NGPluginPage;
                if (page != null)
                {
                    WindowEditPage.EditPage(page, this.Session, this);
                }
            }
        }

        /// <summary>
        /// A picture entry opens the crop window for the picture itself. Any entry can then also
        /// crop its attached picture, which is resolved as in CanCrop and loaded asynchronously
        /// before a second crop window opens.
        /// </summary>
        private void Crop()
        {
            NGBouquetItem bouquetItem = innerListBox.SelectedItem as NGBouquetItem;
            if (bouquetItem != null)
            {
                NGPicture picture = bouquetItem.Item as NGPicture;
                NGTopic folder = bouquetItem.Item as NGTopic;
                NGPluginPage page = bouquetItem.Item as NGPluginPage;

                

                String pictureUID = String.Empty;

                if (picture != null)
                {
                    WindowCrop.Show(Session, picture, this.CropRatio, this.CropShowAllRatios);
                }

                // An override UID on the entry takes precedence over the picture of its folder or
                // page.
                if (bouquetItem.OverridePictureUID)
                {
                    pictureUID = bouquetItem.PictureUID;
                }
                else
                {
                    if (folder != null)
                    {
                        pictureUID = folder.Picture;
                    }
                    if (page != null)
                    {
                        pictureUID = page.Picture;
                    }
                }

                if (pictureUID != String.Empty)
                {
                    // The crop window opens in the load callback. Load errors go to
                    // NGUI.HandleException.
                    Session.PictureController.QueueLoadAncestorsAndItem(pictureUID, delegate (NGItemListController<NGPicture>.LoadAncestorsAndItemResult r)
                    {
                        WindowCrop.Show(Session, r.Item, this.CropRatio, this.CropShowAllRatios);
                    }, NGUI.HandleException);
                        
                }

                
            }

        }

        void Cleanup()
        {
            // Iterating a ToArray snapshot allows removing from Items inside the loop.
            foreach (NGBouquetItem item in this.Bouquet.Items.ToArray())
            {
                if (item.LoadState == NGObject.LoadStates.NotFound)
                {
                    this.Bouquet.Items.Remove(item);
                }
            }
        }

        /// <summary>
        /// True as soon as one entry has been marked NotFound by RunQueue, which makes the cleanup
        /// command available.
        /// </summary>
        bool CanCleanup()
        {
            foreach (NGBouquetItem item in this.Bouquet.Items)
            {
                if (item.LoadState == NGObject.LoadStates.NotFound)
                {
                    return true;
                }
            }
            return false;
        }

        private void EditItem()
        {
            if (CanEditItem())
            {
                NGBouquetItem bouquetItem = innerListBox.SelectedItem as NGBouquetItem;
                if (bouquetItem != null)
                {
                    // The display picture is refreshed only when the dialog returns true, since
                    // the dialog may have changed the picture override.
                    if (WindowEditBouquetItem.Show(this.Session, bouquetItem))
                    {
                        UpdateDisplayPicture(bouquetItem);
                    }
                }
            }
        }

        /// <summary>
        /// Loads queued entries one at a time: each success or failure callback calls RunQueue
        /// again, so only one request is in flight and the queue drains in order. An empty queue
        /// ends the chain.
        /// </summary>
        private void RunQueue()
        {
            if (itemsToUpdate.Count == 0)
            {
                return;
            }
            NGBouquetItem bouquetItem = itemsToUpdate.Dequeue();

            {
                // The entry is marked Loading before its request is queued, so UpdateItems will
                // not queue it again.
                bouquetItem.LoadState = NGObject.LoadStates.Loading;
                // Captured in a local for the callbacks below, which run after this call returns.
                NGBouquetItem currentItem = bouquetItem;

                if (bouquetItem.ObjectClass == "NGPluginPage")
                {
                    Session.PageController.QueueLoadAncestorsAndItem(currentItem.ObjectUID, delegate (NGItemListController<NGPluginPage>.LoadAncestorsAndItemResult r)
                    {
                        currentItem.Item = r.Item;
                        currentItem.LoadState = NGObject.LoadStates.Normal;
                        UpdateDisplayPicture(currentItem);
                        // Only after a successful load does a page entry subscribe to picture
                        // changes.
                        currentItem.AttachedPictureChanged += new NGBouquetItem.AttachedPictureChangedDelegate(HandleAttachedPictureChanged);

                        RunQueue();
                    }, delegate (Exception x)
                    {
                        // Missing or trashed objects become NotFound, which Cleanup can remove.
                        // Any other failure becomes Error and is kept.
                        if ((x is NGRestNotFoundException) || (x is NGRestInTrashException))
                        {
                            currentItem.LoadState = NGObject.LoadStates.NotFound;
                        }
                        else
                        {
                            currentItem.LoadState = NGObject.LoadStates.Error;
                        }
                        RunQueue();
                    });
                }
                else
                    if (bouquetItem.ObjectClass == "NGTopic")
                    {
                        // Topics are resolved through their ancestor chain. The last element's UID
                        // is then looked up in the folder controller to get the entry's object.
                        Session.FolderController.QueueLoadAncestors(currentItem.ObjectUID, delegate (List<NGObject> r)
                        {
                            currentItem.LoadState = NGObject.LoadStates.Normal;
                            r.Last();
                            currentItem.Item = Session.FolderController.GetFolder(r.Last().ObjectUID);
                            UpdateDisplayPicture(currentItem);
                            currentItem.AttachedPictureChanged += new NGBouquetItem.AttachedPictureChangedDelegate(HandleAttachedPictureChanged);
                            RunQueue();
                        }, delegate (Exception x)
                        {
                            if ((x is NGRestNotFoundException) || (x is NGRestInTrashException))
                            {
                                currentItem.LoadState = NGObject.LoadStates.NotFound;
                            }
                            else
                            {
                                currentItem.LoadState = NGObject.LoadStates.Error;
                            }
                            RunQueue();
                        });
                    }
                    else
                        if (bouquetItem.ObjectClass == "NGPicture")
                        {
                            // Picture entries are their own display picture, so no picture-change
                            // handler is attached.
                            Session.PictureController.QueueLoadAncestorsAndItem(currentItem.ObjectUID, delegate (NGItemListController<NGPicture>.LoadAncestorsAndItemResult r)
                            {
                                currentItem.Item = r.Item; ;
                                currentItem.LoadState = NGObject.LoadStates.Normal;
                                UpdateDisplayPicture(currentItem);
                                RunQueue();
                            }, delegate (Exception x)
                            {
                                if ((x is NGRestNotFoundException) || (x is NGRestInTrashException))
                                {
                                    currentItem.LoadState = NGObject.LoadStates.NotFound;
                                }
                                else
                                {
                                    currentItem.LoadState = NGObject.LoadStates.Error;
                                }
                                RunQueue();
                            });
                        }
                        else
                        {
                            // An entry with any other ObjectClass is skipped and stays Loading,
                            // and the chain moves on.
                            RunQueue();
                        }
            }

        }

        /// <summary>
        /// Entries waiting for RunQueue. It is filled only by UpdateItems and drained only by
        /// RunQueue.
        /// </summary>
        private Queue<NGBouquetItem> itemsToUpdate = new Queue<NGBouquetItem>();

        private void UpdateItems()
        {
            // Only NotInitialized entries are queued, so entries already loading, loaded or failed
            // are not requested again.
            foreach (NGBouquetItem item in this.Bouquet.Items)
            {
                if (item.LoadState == NGObject.LoadStates.NotInitialized)
                {
                    itemsToUpdate.Enqueue(item);
                }
            }
        	// Starts the chain. If the queue was empty, this returns at once.
        	RunQueue();
        }

        /// <summary>
        /// Sets the thumbnail shown for an entry. A picture entry shows itself. Otherwise the
        /// override UID, or else the folder or page picture, is resolved through UpdatePicture.
        /// </summary>
        private void UpdateDisplayPicture(NGBouquetItem bouquetItem)
        {
            NGPicture picture = bouquetItem.Item as NGPicture;
            NGTopic folder = bouquetItem.Item as NGTopic;
            NGPluginPage page = bouquetItem.Item as NGPluginPage;

            if (picture != null)
            {
                bouquetItem.DisplayPicture = picture;
                this.Session.PictureController.QueueUpdateThumbnail(picture);
            }

            if (bouquetItem.OverridePictureUID)
            {
                UpdatePicture(bouquetItem, bouquetItem.PictureUID);
                // With an override set, the folder or page picture is ignored.
                return;
            }

            if (folder != null)
            {
                UpdatePicture(bouquetItem, folder.Picture);
            }
            if (page != null)
            {
                UpdatePicture(bouquetItem, page.Picture);
            }
        }

        /// <summary>
        /// Loads the picture with the given UID into DisplayPicture unless it is already shown. An
        /// empty UID clears it. The load completes asynchronously, so DisplayPicture changes later.
        /// </summary>
        private void UpdatePicture(NGBouquetItem bouquetItem, string uid)
        {
            if ((bouquetItem.DisplayPicture == null) || ((bouquetItem.DisplayPicture).ObjectUID != uid))
            {
                if (uid == String.Empty)
                {
                    bouquetItem.DisplayPicture = null;
                    return;
                }
                Session.PictureController.QueueLoadAncestorsAndItem(uid, delegate (NGItemListController<NGPicture>.LoadAncestorsAndItemResult r)
                {
                    bouquetItem.DisplayPicture = r.Item;
                    Session.PictureController.QueueUpdateThumbnail(r.Item);
                }, delegate (Exception x)
                {
                    return;         // too many possibilitie of bad relationships here, better not to bother user with it; also, only used for display...
                });
            }
        }

        private void CopyToClipboard(bool cut)
        {
            // The selection is copied into a separate list, so removing entries for a cut does not
            // disturb this loop.
            List<NGBouquetItem> items = NGUI.GetSelectedItems<
                NGBouquetItem>(innerListBox);
            NGBouquetItemClipboard[] objects = new NGBouquetItemClipboard[items.Count];
            StringBuilder builder = new StringBuilder();
            int p = 0;
            foreach (NGBouquetItem item in items)
            {
                // Each entry is wrapped in NGBouquetItemClipboard for the private format.
                objects[p] = new NGBouquetItemClipboard(item);
                p++;
                // One line per entry name for plain-text pasting elsewhere. For example, entries
                // "A" and "B" give "A" and "B" on separate lines, each followed by a newline.
                builder.AppendLine(item.DisplayName);
                if (cut)
                {
                    Bouquet.Items.Remove(item);
                }
            }

            // The clipboard gets both the private format and plain text in one data object.
            System.Windows.Clipboard.Clear();
            DataObject dataObject = new DataObject();
            dataObject.SetData(DataFormatBouquetPage, objects);

            dataObject.SetText(builder.ToString());
            System.Windows.Clipboard.SetDataObject(dataObject);
        }

        /// <summary>
        /// The entry's loaded object must be an NGFolder, an NGPluginPage or an NGPicture. Entries
        /// not yet loaded, with a null Item, fail.
        /// </summary>
        private bool CanEditItem()
        {
            NGBouquetItem bouquetItem = innerListBox.SelectedItem as NGBouquetItem;
            if (bouquetItem != null)
            {
                if (bouquetItem.Item is NGFolder)
                {
                    return true;
                }
                if (bouquetItem.Item is NGPluginPage)
                {
                    return true;
                }
                if (bouquetItem.Item is NGPicture)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Mirrors the choice made in Crop: a picture can always be cropped. Otherwise there must
        /// be a non-empty picture UID from the override or from the folder or page.
        /// </summary>
        private bool CanCrop()
        {
            NGBouquetItem bouquetItem = innerListBox.SelectedItem as NGBouquetItem;
            if (bouquetItem != null)
            {
                NGPicture picture = bouquetItem.Item as NGPicture;
                NGTopic folder = bouquetItem.Item as NGTopic;
                NGPluginPage page = bouquetItem.Item as NGPluginPage;

                if (picture != null)
                {
                    return true;
                }

                if (bouquetItem.OverridePictureUID)
                {
                    return (bouquetItem.PictureUID != String.Empty);
                }

                if (folder != null)
                {
                    return (folder.Picture != String.Empty);
                }

                if (page != null)
                {
                    return (page.Picture != String.Empty);
                }
            }

            return false;
        }

        /// <summary>
        /// The page picker returns null on cancel, and nothing is inserted in that case.
        /// </summary>
        private void AddNewPage()
        {
            List<NGPluginPage> pageList = WindowSelectPage.SelectPages(this.Session, String.Empty);
            
            if (pageList != null)
            {
                List<NGObjectNamed> objects = new List<NGObjectNamed>();
                
                foreach (NGPluginPage p in pageList)
                {
                    objects.Add(p);
                }

                InsertItems(objects);
            }
        }

        private void AddNewTopic()
        {
            // The result is cast with as, so anything that is not an NGTopic is ignored.
            NGTopic topic = WindowSelectFolder.SelectFolder(this.Session, String.Empty, "w0000000000000000000000000000004") as NGTopic;
            if (topic != null)
            {
                InsertItem(topic);
            }
        }

        private void AddNewPicture()
        {
            NGPicture picture = WindowSelectPicture.SelectPicture(this.Session, String.Empty);
            if (picture != null)
            {
                InsertItem(picture);
            }
        }

        /// <summary>
        /// Raised by entries when their attached picture changes. Load unsubscribes it before
        /// clearing the entries.
        /// </summary>
        private void HandleAttachedPictureChanged(NGBouquetItem sender)
        {
            UpdateDisplayPicture(sender);
        }

        private void InsertItem(NGObjectNamed topic)
        {
            InsertItem(topic, -1);
        }

        /// <summary>
        /// An index of -1 means after the last selected entry. If the helper returns -1 (as
        /// InsertItems treats it), the index becomes 0 and the entry goes to the top.
        /// </summary>
        private void InsertItem(NGObjectNamed topic, int index)
        {
            if (index == -1)
            {
                index = NGUI.GetLastSelectedIndex(innerListBox) + 1;
            }

            NGBouquetItem bouquetItem = new NGBouquetItem(topic);
            if (index == -1)
            {
                Bouquet.Items.Add(bouquetItem);
            }
            else
            {
                Bouquet.Items.Insert(index, bouquetItem);
            }

            UpdateDisplayPicture(bouquetItem);

            if ((topic is NGTopic) || (topic is NGPluginPage))
            {
                // Only topic and page entries follow picture changes, matching the subscriptions
                // made in RunQueue.
                bouquetItem.AttachedPictureChanged += new NGBouquetItem.AttachedPictureChangedDelegate(HandleAttachedPictureChanged);
            }

            // The new entry becomes the only selection and is scrolled into view.
            innerListBox.SelectedItem = bouquetItem;
            innerListBox.ScrollIntoView(innerListBox.SelectedItem);
        }

        private void InsertItems(List<NGObjectNamed> items)
        {
            InsertItems(items, -1);
        }

        /// <summary>
        /// An index of -1 means after the last selected entry, or at the end if nothing is
        /// selected. For example, with entry 2 selected, three objects go to positions 3, 4 and 5
        /// in their given order.
        /// </summary>
        private void InsertItems(List<NGObjectNamed> items, int index)
        {
            if (index == -1)
            {
                index = 0;
                if ((NGUI.GetLastSelectedIndex(innerListBox) != -1))
                {
                    index = NGUI.GetLastSelectedIndex(innerListBox) + 1;
                }
                else
                {
                    index = Bouquet.Items.Count;
                }
            }

            // The previous selection is replaced by the inserted entries, which are added to it
            // one by one.
            innerListBox.UnselectAll();

            NGBouquetItem last = null;

            foreach (NGObjectNamed topic in items)
            {
                last = new NGBouquetItem(topic);
                Bouquet.Items.Insert(index, last);
                // Advancing the index keeps the inserted objects in their original order.
                index++;
                innerListBox.SelectedItems.Add(last);

                UpdateDisplayPicture(last);
                if ((topic is NGTopic) || (topic is NGPluginPage))
                {
                    last.AttachedPictureChanged += new NGBouquetItem.AttachedPictureChangedDelegate(HandleAttachedPictureChanged);
                }
            }
            // An empty list leaves last null, so there is nothing to scroll to.
            if (last != null)
            {
                innerListBox.ScrollIntoView(last);
            }
        }

        /// <summary>
        /// Pasted entries go after SelectedIndex, which is the first selected entry in a
        /// multi-selection, or at the end if none is selected. They are only added here;
        /// PasteObjects loads them afterwards.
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

            NGBouquetItem last = null;

            foreach (NGBouquetItemClipboard clipboardItem in items)
            {
                last = new NGBouquetItem(clipboardItem);
                Bouquet.Items.Insert(index, last);
                index++;
                innerListBox.SelectedItems.Add(last);
            }
            if (last != null)
            {
                innerListBox.ScrollIntoView(last);
            }
        }

        private void DeleteItems()
        {
            // Confirmation text comes from resources. The multi-entry text is a format string that
            // receives the selected count.
            String confirm = "";
            if (innerListBox.SelectedItems.Count == 1)
            {
                confirm = (string)FindResource("confirmDeleteSingle");
            }
            else
            {
                confirm = String.Format((string)FindResource("confirmDeleteMulti"), innerListBox.SelectedItems.Count);
            }

            if (MessageBox.Show(confirm, (string)FindResource("confirmDelete"), MessageBoxButton.OKCancel, MessageBoxImage.Question) == MessageBoxResult.OK)
            {
                // The selection is copied to an array first, because removing entries from Items
                // also changes SelectedItems.
                NGBouquetItem[] items = new NGBouquetItem[innerListBox.SelectedItems.Count];
                innerListBox.SelectedItems.CopyTo(items, 0);

                foreach (NGBouquetItem item in items)
                {
                    Bouquet.Items.Remove(item);
                }
            }
        }





    }
}
