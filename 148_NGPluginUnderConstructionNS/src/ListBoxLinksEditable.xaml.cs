/*
 * Edits a list of links. The code treats positions in listBoxLinks as positions in ListItems.
 * Links are added, edited, deleted, moved, cut, copied and pasted through routed commands, or
 * reordered by dragging within the same list box. Every change to the items raises the bubbling
 * ListChanged event. Adding and editing open WindowEditLink with Session. The clipboard carries
 * links in a private format as the string from NGPluginUnderConstructionSettings.ItemsToString,
 * which paste turns back into items with StringToItems. Most CanExecute handlers mark the event
 * handled and enable their command from the current selection.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using ZalvaRo;
using ZalvaRo.UI;

namespace NGPluginUnderConstructionNS
{
    /// <summary>
    /// Interaction logic for ListBoxLinksEditable.xaml
    /// </summary>
    public partial class ListBoxLinksEditable : System.Windows.Controls.UserControl
    {
        /// <summary>
        /// Routed event: Occurs whenever an item was moved from or added to the list.
        /// </summary>
        public event RoutedEventHandler ListChanged
        {
            // The add and remove accessors route handlers through ListChangedEvent, so handlers on
            // parent elements also receive the event as it bubbles up.
            add { AddHandler(ListChangedEvent, value); }
            remove { RemoveHandler(ListChangedEvent, value); }
        }

        /// <summary>
        /// This is the clipboard format name for copied links. Paste is enabled only while the
        /// clipboard holds data under exactly this name.
        /// </summary>
        private const string DataFormatUnderConstructionLinkItem = "w2dng.underconstruction.link";

        /// <summary>
        /// The ListChanged event
        /// </summary>
        public static readonly RoutedEvent ListChangedEvent = EventManager.RegisterRoutedEvent("ListChanged", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(ListBoxLinksEditable));


        /// <summary>
        /// List items property.
        /// </summary>
        public static readonly DependencyProperty ListItemsProperty = DependencyProperty.Register("ListItems", typeof(ObservableCollection<ListItemLink>), typeof(ListBoxLinksEditable), new UIPropertyMetadata(null));

        /// <summary>
        /// Gets/sets the list items.
        /// </summary>
        public ObservableCollection<ListItemLink> ListItems
        {
            // ListItems has a null default in its metadata; the constructor replaces it with an
            // empty collection.
            get { return (ObservableCollection<ListItemLink>)GetValue(ListItemsProperty); }
            set { SetValue(ListItemsProperty, value); }
        }

        /// <summary>
        /// Session property.
        /// </summary>
        public static readonly DependencyProperty SessionProperty = DependencyProperty.Register("Session", typeof(NGSession), typeof(ListBoxLinksEditable), new UIPropertyMetadata(null));
        /// <summary>
        /// Session is passed to WindowEditLink whenever a link is added or edited. Nothing in this
        /// class checks it for null.
        /// </summary>
        [System.ComponentModel.Category("Common Properties")]
        public NGSession Session
        {
            get { return (NGSession)GetValue(SessionProperty); }
            set { SetValue(SessionProperty, value); }
        }
        
        

        /// <summary>
        /// ListItems is created before InitializeComponent, so the collection already exists while
        /// the XAML loads.
        /// </summary>
        public ListBoxLinksEditable()
        {
            ListItems = new System.Collections.ObjectModel.ObservableCollection<ListItemLink>();
            InitializeComponent();
        }

        private void CommandBindingAddNew_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            AddNew();
        }

        /// <summary>
        /// Edit works on the single SelectedItem, so it is enabled only when an item is selected.
        /// </summary>
        private void CommandBindingEdit_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            e.Handled = true;
            e.CanExecute = listBoxLinks.SelectedItem != null;
        }

        private void CommandBindingEdit_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            EditItem();
        }

        /// <summary>
        /// Delete starts disabled and is enabled once at least one item is selected. SelectedItems
        /// is checked for null before its Count is read.
        /// </summary>
        private void CommandBindingDelete_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = false;
            if (listBoxLinks.SelectedItems != null && listBoxLinks.SelectedItems.Count > 0)
            {
                e.CanExecute = true;
            }
            e.Handled = true;
        }

        private void CommandBindingDelete_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            DeleteItems();
        }

        /// <summary>
        /// Whether a move is possible for the current selection is left to NGUI.CanMoveUp and
        /// NGUI.CanMoveDown.
        /// </summary>
        private void CommandBindingMoveUp_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            e.Handled = true;
            e.CanExecute = NGUI.CanMoveUp(listBoxLinks);
        }
        private void CommandBindingMoveDown_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            e.Handled = true;
            e.CanExecute = NGUI.CanMoveDown(listBoxLinks);
        }

        /// <summary>
        /// Each move handler reorders the list through NGUI and then raises ListChanged once.
        /// </summary>
        private void CommandBindingMoveUp_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            NGUI.MoveUp<ListItemLink>(listBoxLinks);
            RaiseEvent(new RoutedEventArgs(ListChangedEvent, this));
        }
        private void CommandBindingMoveDown_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            NGUI.MoveDown<ListItemLink>(listBoxLinks);
            RaiseEvent(new RoutedEventArgs(ListChangedEvent, this));
        }
        private void CommandBindingMoveToTop_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            NGUI.MoveToTop<ListItemLink>(listBoxLinks);
            RaiseEvent(new RoutedEventArgs(ListChangedEvent, this));
        }
        private void CommandBindingMoveToBottom_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            NGUI.MoveToBottom<ListItemLink>(listBoxLinks);
            RaiseEvent(new RoutedEventArgs(ListChangedEvent, this));
        }

        private void CommandBindingCopy_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            CopyToClipboard(false);
        }

        /// <summary>
        /// Double-clicks that hit no ListBoxItem, such as clicks on empty list area, are ignored so
        /// they do not open the editor for an item that is only selected.
        /// </summary>
        private void listBoxLinks_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            if (NGUI.GetParent<ListBoxItem>(e.OriginalSource as DependencyObject) == null)
                return;

            EditItem();
        }

        /// <summary>
        /// The effect starts as None. Only data dragged from this same list box can be moved.
        /// Hovering over an unselected item draws the drop marker and allows Move. Hovering over a
        /// selected item, which is part of the drag, clears the marker and leaves the effect None.
        /// </summary>
        private void listBoxLinks_DragOver(object sender, DragEventArgs e)
        {
            e.Handled = true;
            e.Effects = DragDropEffects.None;

            DragDataListItemLink data = e.Data.GetData(typeof(DragDataListItemLink)) as DragDataListItemLink;
            // The cast to object makes this a reference comparison, so data dragged from any other
            // control is refused.
            if (data != null && (object)data.InvokingControl == sender)
            {
                ListBoxItem closestListBoxItem = NGUI.GetParent<ListBoxItem>(e.OriginalSource as DependencyObject);
                if (closestListBoxItem != null)
                {
                    if (!closestListBoxItem.IsSelected)
                    {
                        int indexDropTarget = ((ListBox)sender).ItemContainerGenerator.IndexFromContainer(closestListBoxItem);
                        // The flag is true when the target lies below the drag start. For example,
                        // with DragIndex 2, hovering at index 5 passes true and hovering at index
                        // 1 passes false.
                        NGUI.DrawDropMarker(listBoxLinks, closestListBoxItem, indexDropTarget > data.DragIndex);
                        e.Effects = DragDropEffects.Move;
                    }
                    else
                    {
                        NGUI.DrawDropMarker(listBoxLinks, null, false);
                    }
                }
            }
        }

        /// <summary>
        /// Drop repeats the DragOver checks, then has NGUI.ApplyManualSort move the dragged items
        /// within ListItems to the target index. The flag here uses &gt;=, so a target equal to
        /// DragIndex counts as below, unlike in DragOver.
        /// </summary>
        private void listBoxLinks_Drop(object sender, DragEventArgs e)
        {
            DragDataListItemLink data = e.Data.GetData(typeof(DragDataListItemLink)) as DragDataListItemLink;
            if (data != null && (object)data.InvokingControl == sender)
            {
                ListBoxItem closestListBoxItem = NGUI.GetParent<ListBoxItem>(e.OriginalSource as DependencyObject);
                if (closestListBoxItem != null)
                {
                    // Get target index
                    int indexDropTarget = ((ListBox)sender).ItemContainerGenerator.IndexFromContainer(closestListBoxItem);

                    // Move items
                    NGUI.ApplyManualSort(ListItems,data.DraggedItems, indexDropTarget, indexDropTarget >= data.DragIndex);

                    // This asks WPF to run the CanExecute handlers again, because the new order
                    // changes whether moving up or down is possible.
                    CommandManager.InvalidateRequerySuggested();

                    RaiseEvent(new RoutedEventArgs(ListChangedEvent, this));
                }
            }
        }

        /// <summary>
        /// The drag carries the selected items, this list box and its DragIndex. DoDragDrop blocks
        /// until the drag ends; the marker is then cleared and the list box's Dragging flag is
        /// reset. With no selection, no drag starts.
        /// </summary>
        private void listBoxLinks_Drag(object sender, MouseEventArgs e)
        {
            List<ListItemLink> selectedItems = NGUI.GetSelectedItems<ListItemLink>(listBoxLinks);
            if (selectedItems.Count > 0)
            {
                DataObject dataObject = new DataObject();
                dataObject.SetData(typeof(DragDataListItemLink), new DragDataListItemLink(listBoxLinks, selectedItems, listBoxLinks.DragIndex));

                DragDrop.DoDragDrop(this, dataObject, DragDropEffects.Move);

                NGUI.DrawDropMarker(listBoxLinks, null, false);
                listBoxLinks.Dragging = false;
            }
        }

        /// <summary>
        /// Paste reads the private format as a string, turns it into links with StringToItems and
        /// inserts them through InsertItems. Clipboard data in any other form is ignored.
        /// </summary>
        private void CommandBindingPaste_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            DataObject data = Clipboard.GetDataObject() as DataObject;
            if (data != null && data.GetDataPresent(DataFormatUnderConstructionLinkItem)) 
            {
                // Take text from clipboard
                string strItems = data.GetData(DataFormatUnderConstructionLinkItem) as string;
                if (strItems != null)
                {
                    // Convert into Item list
                    IEnumerable<ListItemLink> pasteItems = NGPluginUnderConstructionSettings.StringToItems(strItems);
                    
                    // And finally insert into the list
                    InsertItems(pasteItems);
                }
            }
        }

        private void CommandBindingCut_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            CopyToClipboard(true);
        }

        /// <summary>
        /// Copy and Cut share this handler: both are enabled only while at least one item is
        /// selected.
        /// </summary>
        private void CommandBindingCopyCut_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = listBoxLinks.SelectedItems.Count > 0;
            e.Handled = true;
        }

        /// <summary>
        /// When the format is missing, the event is left unhandled and CanExecute keeps its default
        /// of false.
        /// </summary>
        private void CommandBindingPaste_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            // Is there valid data in clipboard?
            DataObject data = Clipboard.GetDataObject() as DataObject;
            if (data != null && data.GetDataPresent(DataFormatUnderConstructionLinkItem)) 
            {
                e.CanExecute = true;
                e.Handled = true;
            }
        }

        /// <summary>
        /// The prompt comes from resources. With one selected item it uses confirmDeleteSingle;
        /// otherwise it uses confirmDeleteMulti with the count as its format argument, so three
        /// selected items fill in 3. The dialog title is confirmDelete, and only OK deletes.
        /// </summary>
        private void DeleteItems()
        {
            string confirm = "";
            if (listBoxLinks.SelectedItems.Count == 1)
            {
                confirm = (string)this.FindResource("confirmDeleteSingle");
            }
            else
            {
                confirm = string.Format((string)this.FindResource("confirmDeleteMulti"), listBoxLinks.SelectedItems.Count);
            }

            if (MessageBox.Show(confirm, (string)this.FindResource("confirmDelete"), MessageBoxButton.OKCancel, MessageBoxImage.Question) == MessageBoxResult.OK)
            {
                // The selection is copied to an array first, because removing items from ListItems
                // can change SelectedItems while the loop would still be reading it.
                ListItemLink[] items = new ListItemLink[listBoxLinks.SelectedItems.Count];
                listBoxLinks.SelectedItems.CopyTo(items, 0);
                foreach (ListItemLink item in items)
                {
                    ListItems.Remove(item);
                    // ListChanged is raised once per removed item, so deleting three links raises
                    // it three times.
                    RaiseEvent(new RoutedEventArgs(ListChangedEvent, this));
                }
            }
        }

        /// <summary>
        /// The new link is appended only when WindowEditLink.Show returns true. On cancel the list
        /// stays unchanged. After a confirmed add, the link becomes the selection and is scrolled
        /// into view.
        /// </summary>
        private void AddNew()
        {
            ListItemLink iLink = new ListItemLink();
            if (WindowEditLink.Show(Session, iLink, this))
            {
                ListItems.Add(iLink);
                listBoxLinks.SelectedItem = iLink;
                listBoxLinks.ScrollIntoView(iLink);
                RaiseEvent(new RoutedEventArgs(ListChangedEvent, this));
            }
        }

        /// <summary>
        /// The selected object itself is passed to the window and no item is replaced. ListChanged
        /// is raised only when Show returns true.
        /// </summary>
        private void EditItem()
        {
            ListItemLink iLink = listBoxLinks.SelectedItem as ListItemLink;
            if (iLink != null && WindowEditLink.Show(Session, iLink, this))
            {
                RaiseEvent(new RoutedEventArgs(ListChangedEvent, this));
            }
        }
        
        /// <summary>
        /// Pasted links go right after the first selected item, or at the end when nothing is
        /// selected. For example, with five links and index 1 selected, two pasted links land at 2
        /// and 3; with nothing selected they land at 5 and 6.
        /// </summary>
        private void InsertItems(IEnumerable<ListItemLink> Links)
        {
            int insertIndex = 0;

            if (listBoxLinks.SelectedIndex != -1)
            {
                // ... after selected item
                insertIndex = listBoxLinks.SelectedIndex + 1;
            }
            else
            {
                // ... at the end
                insertIndex = ListItems.Count;
            }

            // The old selection is cleared so that afterwards only the inserted links are
            // selected, in their pasted order.
            listBoxLinks.UnselectAll();
            foreach (ListItemLink item in Links)
            {
                ListItems.Insert(insertIndex, item);
                insertIndex++;

                listBoxLinks.SelectedItems.Add(item);
            }

            // ListChanged is raised once for the whole paste, even when the pasted list was empty.
            RaiseEvent(new RoutedEventArgs(ListChangedEvent, this));
        }

        /// <summary>
        /// The selection is written to a fresh clipboard object as ItemsToString text. A cut then
        /// removes the same links without asking for confirmation and raises ListChanged once,
        /// unlike Delete, which asks first and raises it per item.
        /// </summary>
        private void CopyToClipboard(bool cut)
        {
            List<ListItemLink> selectedItems = NGUI.GetSelectedItems<ListItemLink>(listBoxLinks);

            Clipboard.Clear();
            DataObject dataObj = new DataObject();

            dataObj.SetData(DataFormatUnderConstructionLinkItem, NGPluginUnderConstructionSettings.ItemsToString(selectedItems));

            Clipboard.SetDataObject(dataObj);

            if (cut)
            {
                foreach (ListItemLink item in selectedItems)
                {
                    ListItems.Remove(item);
                }
                RaiseEvent(new RoutedEventArgs(ListChangedEvent, this));
            }
        }
        
    }

    /// <summary>
    /// These are the custom routed commands for the list's actions, each owned by this class. Their
    /// CanExecute and Executed handlers are the methods above.
    /// </summary>
    public static class ListBoxLinksEditableCommands
    {
        public static readonly RoutedUICommand Edit = new RoutedUICommand("Edit", "Edit", typeof(ListBoxLinksEditableCommands));
        public static readonly RoutedUICommand Delete = new RoutedUICommand("Delete", "Delete", typeof(ListBoxLinksEditableCommands));

        public static readonly RoutedUICommand AddNew = new RoutedUICommand("Add New", "AddNew", typeof(ListBoxLinksEditableCommands));

        public static readonly RoutedUICommand MoveUp = new RoutedUICommand("Move up", "MoveUp", typeof(ListBoxLinksEditableCommands));
        public static readonly RoutedUICommand MoveDown = new RoutedUICommand("Move down", "MoveDown", typeof(ListBoxLinksEditableCommands));
        public static readonly RoutedUICommand MoveToTop = new RoutedUICommand("Move top", "MoveToTop", typeof(ListBoxLinksEditableCommands));
        public static readonly RoutedUICommand MoveToBottom = new RoutedUICommand("Move bottom", "MoveToBottom", typeof(ListBoxLinksEditableCommands));
    }
}
