/*
 * Edits an observable list of picture items shown in listBoxPictures, with adding, pasting and
 * external drops refused once they would take the list past five items. Routed command handlers
 * pass add, edit, delete, move, copy, cut, paste and settings actions to private helpers. Drag and
 * drop either reorders items dragged within this same list box or inserts NGPicture objects
 * carried in a DragDataMovableMulti payload. Copy and paste turn the selection into a string under
 * a custom clipboard format through NGPluginParagraphPictures.ItemsToString and StringToItems.
 * Session and Settings are passed on to the edit and settings windows, and inserted items become
 * the new selection.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Xml.Linq;
using ZalvaRo;
using ZalvaRo.UI;

namespace NGPluginParagraphPicturesNS
{
    /// <summary>
    /// Interaction logic for ListBoxPicturesEditable.xaml
    /// </summary>
    public partial class ListBoxPicturesEditable : UserControl
    {
        /// <summary>
        /// CopyToClipboard writes under this format name, and both paste handlers look for the same
        /// name, so all three stay in step only through this constant.
        /// </summary>
        private const String DataFormatParagraphPicturesItem = "w2dng.paragraphpictures.item";
        /// <summary>
        /// The default is null on purpose, because a collection given as metadata default would be
        /// one object shared by every instance of the control.
        /// </summary>
        public static readonly DependencyProperty ListItemsProperty = DependencyProperty.Register("ListItems", typeof(ObservableCollection<ListItemPicture>), typeof(ListBoxPicturesEditable), new UIPropertyMetadata(null));
        public static readonly DependencyProperty SessionProperty = DependencyProperty.Register("Session", typeof(NGSession), typeof(ListBoxPicturesEditable), new UIPropertyMetadata(null));
        public static readonly DependencyProperty SettingsProperty = DependencyProperty.Register("Settings", typeof(Settings), typeof(ListBoxPicturesEditable), new UIPropertyMetadata(null));

        public ObservableCollection<ListItemPicture> ListItems
        {
            get { return (ObservableCollection<ListItemPicture>)GetValue(ListItemsProperty); }
            set { SetValue(ListItemsProperty, value); }
        }

        [Category("Common Properties")]
        public NGSession Session
        {
            get { return (NGSession)GetValue(SessionProperty); }
            set { SetValue(SessionProperty, value); }
        }

        public Settings Settings
        {
            get { return (Settings)GetValue(SettingsProperty); }
            set { SetValue(SettingsProperty, value); }
        }

        public ListBoxPicturesEditable()
        {
            // Each control gets its own empty collection here, before InitializeComponent runs.
            ListItems = new ObservableCollection<ListItemPicture>();
            InitializeComponent();
        }

        private void CommandBindingAddNew_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            AddNew();
        }

        private void CommandBindingEdit_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            // Edit is enabled only with a selected item; EditItem still checks for null itself.
            e.Handled = true;
            e.CanExecute = listBoxPictures.SelectedItem != null;
        }

        private void CommandBindingEdit_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            EditItem();
        }

        private void CommandBindingDelete_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            // Delete needs at least one selected item, which DeleteItems relies on when it picks
            // between the single and the multi confirmation text.
            e.CanExecute = false;
            if (listBoxPictures.SelectedItems != null && listBoxPictures.SelectedItems.Count > 0)
            {
                e.CanExecute = true;
            }
            e.Handled = true;
        }

        private void CommandBindingDelete_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            DeleteItems();
        }

        private void CommandBindingMoveUp_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            e.Handled = true;
            e.CanExecute = NGUI.CanMoveUp(listBoxPictures);
        }

        private void CommandBindingMoveDown_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            e.Handled = true;
            e.CanExecute = NGUI.CanMoveDown(listBoxPictures);
        }

        private void CommandBindingMoveUp_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            NGUI.MoveUp<ListItemPicture>(listBoxPictures);
        }

        private void CommandBindingMoveDown_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            NGUI.MoveDown<ListItemPicture>(listBoxPictures);
        }

        private void CommandBindingMoveToTop_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            NGUI.MoveToTop<ListItemPicture>(listBoxPictures);
        }

        private void CommandBindingMoveToBottom_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            NGUI.MoveToBottom<ListItemPicture>(listBoxPictures);
        }

        private void CommandBindingCopy_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            CopyToClipboard(false); 
        }

        private void listBoxPictures_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            // A double click outside any ListBoxItem, for example on empty space below the last
            // item, is ignored, so the item that happens to be selected is not opened.
            ListBoxItem itempicture = NGUI.GetParent<ListBoxItem>(e.OriginalSource as DependencyObject);
            if (itempicture == null)
            {
                return;
            }
            EditItem();
        }

        private void listBoxPictures_DragOver(object sender, DragEventArgs e)
        {
            e.Handled = true;
            // Effects starts as None and becomes Move only if a case below accepts the payload: an
            // external payload with at least one NGPicture, or a reorder over an item that is not
            // selected.
            e.Effects = DragDropEffects.None;

            DragDataListItemPicture dragDataListItemPicture = e.Data.GetData(typeof(DragDataListItemPicture)) as DragDataListItemPicture;
            DragDataMovableMulti dragDataMovableMulti = e.Data.GetData(typeof(DragDataMovableMulti)) as DragDataMovableMulti;

            if (dragDataMovableMulti != null)
            {
                foreach (NGObjectNamed obj in dragDataMovableMulti.MovedObjects)
                {
                    if (obj is NGPicture)
                    {
                        e.Effects = DragDropEffects.Move;
                    }
                }
            }

            // Reordering is accepted only when the payload was started by this same list box, so a
            // drag from another control never reorders these items.
            if (dragDataListItemPicture != null && dragDataListItemPicture.InvokingControl == (ListBox)sender)
            {
                ListBoxItem itemUnder = NGUI.GetParent<ListBoxItem>(e.OriginalSource as DependencyObject);

                if (itemUnder != null)
                {
                    if (!itemUnder.IsSelected)
                    {
                        // The flag given to DrawDropMarker is whether the target lies after the
                        // index where the drag started; over a selected item the marker is cleared
                        // instead, and Effects keeps whatever the external check set.
                        int undericindex = ((ListBox)sender).ItemContainerGenerator.IndexFromContainer(itemUnder); 
                        NGUI.DrawDropMarker(listBoxPictures, itemUnder, undericindex > dragDataListItemPicture.DragIndex);
                        e.Effects = DragDropEffects.Move;
                        return;
                    }
                    NGUI.DrawDropMarker(listBoxPictures, null, false);
                }
            }
        }

        private void listBoxPictures_Drop(object sender, DragEventArgs e)
        {
            DragDataListItemPicture dragDataListItemPicture = e.Data.GetData(typeof(DragDataListItemPicture)) as DragDataListItemPicture;
            DragDataMovableMulti dragDataMovableMulti = e.Data.GetData(typeof(DragDataMovableMulti)) as DragDataMovableMulti;

            if (dragDataListItemPicture != null && dragDataListItemPicture.InvokingControl == (ListBox)sender)
            {
                ListBoxItem itemUnder = NGUI.GetParent<ListBoxItem>(e.OriginalSource as DependencyObject);
                if (itemUnder != null)
                {
                    int undericindex = ((ListBox)sender).ItemContainerGenerator.IndexFromContainer(itemUnder);
                    // Reorders the dragged items around the target index, then
                    // InvalidateRequerySuggested makes WPF recheck the move commands' CanExecute
                    // against the new order.
                    NGUI.ApplyManualSort<ListItemPicture>(ListItems, dragDataListItemPicture.DraggedItems, undericindex, undericindex >= dragDataListItemPicture.DragIndex);
                    CommandManager.InvalidateRequerySuggested();
                }
            }

            if (dragDataMovableMulti != null) 
            {
                // The whole drop is refused if it would pass five items, and MovedObjects.Count
                // also counts objects that are not pictures; for example 4 existing items plus 2
                // dropped objects gives 6, so nothing is inserted.
                if (ListItems.Count + dragDataMovableMulti.MovedObjects.Count> 5)
                {
                    MessageBox.Show((String)Resources["ressourceMaxText"], (String)Resources["ressourceMaxCaption"], MessageBoxButton.OK, MessageBoxImage.Warning);
                    return;
                }

                // Items go right after the selected item, or at the end when nothing is selected;
                // for example with index 1 selected in a list of 3, two pictures land at indexes 2
                // and 3.
                int insertindex = 0;
                if (this.listBoxPictures.SelectedIndex != -1)
                {
                    insertindex = this.listBoxPictures.SelectedIndex + 1;
                }
                else
                {
                    insertindex = this.ListItems.Count;
                }
                // Clearing the selection first leaves only the newly inserted pictures selected
                // afterwards.
                this.listBoxPictures.UnselectAll();

                foreach (var item in dragDataMovableMulti.MovedObjects)
                {
                    // Objects that are not NGPicture are skipped, and each picture is wrapped in a
                    // new ListItemPicture.
                    NGPicture pic = item as NGPicture;
                    if (pic != null)
                    {
                        ListItemPicture itempic = new ListItemPicture(pic);
                        ListItems.Insert(insertindex, itempic);
                        insertindex++;
                        listBoxPictures.SelectedItems.Add(itempic);
                    }
                }
            }
        }

        private void listBoxPictures_Drag(object sender, MouseEventArgs e)
        {
            // A drag starts only when items are selected, and the payload records this list box
            // and the index where the drag began, which DragOver and Drop compare against.
            var draggedItems = NGUI.GetSelectedItems<ListItemPicture>(listBoxPictures);
            if (draggedItems.Count > 0)
            {
                DataObject dataObject = new DataObject();
                dataObject.SetData(typeof(DragDataListItemPicture), new DragDataListItemPicture(listBoxPictures, draggedItems, listBoxPictures.DragIndex));
                // DoDragDrop blocks until the drop ends, so the marker is cleared and the Dragging
                // flag reset only once the whole operation is over, whether or not it was dropped.
                DragDrop.DoDragDrop(this, dataObject, DragDropEffects.Move);
                NGUI.DrawDropMarker(listBoxPictures, null, false);
                listBoxPictures.Dragging = false;
            }
        }

        private void CommandBindingPaste_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            DataObject data = Clipboard.GetDataObject() as DataObject;
            if (data != null && data.GetDataPresent(DataFormatParagraphPicturesItem))
            {
                string DataText = data.GetData(DataFormatParagraphPicturesItem) as string;
                if (DataText != null)
                {
                    // The parsed sequence is enumerated once here just to count it, and then again
                    // inside InsertItems.
                    IEnumerable<ListItemPicture> DataParagraphs = NGPluginParagraphPictures.StringToItems(DataText);
                    int Count = this.ListItems.Count;
                    foreach(ListItemPicture temp in DataParagraphs)
                    {
                        Count++;
                    }
                    // For example 3 existing items plus 3 pasted gives 6, so a warning is shown
                    // and nothing is inserted.
                    if (Count > 5)
                    {
                        MessageBox.Show((String)Resources["ressourceMaxText"], (String)Resources["ressourceMaxCaption"], MessageBoxButton.OK, MessageBoxImage.Warning);
                        return;
                    }
                    InsertItems(DataParagraphs);
                }
            }
        }

        private void CommandBindingCut_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            CopyToClipboard(true); 
        }

        private void CommandBindingCopyCut_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            // Copy and cut share this check: both need at least one selected item.
            e.CanExecute = listBoxPictures.SelectedItems.Count > 0;
            e.Handled = true;
        }

        private void CommandBindingPaste_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            // When the format is missing, CanExecute stays false and the event is left unhandled,
            // so the query keeps routing up the tree.
            DataObject data = Clipboard.GetDataObject() as DataObject;
            if (data != null && data.GetDataPresent(DataFormatParagraphPicturesItem))
            {
                e.CanExecute = true;
                e.Handled = true;
            }
        }

        private void DeleteItems()
        {
            String text;
            if (listBoxPictures.SelectedItems.Count == 1)
            {
                text = (String)FindResource("confirmDeleteSingle");
            }
            else
            {
                text = String.Format((String)FindResource("confirmDeleteMulti"), listBoxPictures.SelectedItems.Count);
            }
            if (MessageBox.Show(text, (String)FindResource("confirmDelete"), MessageBoxButton.OKCancel, MessageBoxImage.Question) == MessageBoxResult.OK)
            {
                // The selection is copied to an array first, because removing items from ListItems
                // also changes SelectedItems while it is being walked.
                ListItemPicture[] itemsToDelete = new ListItemPicture[listBoxPictures.SelectedItems.Count];
                listBoxPictures.SelectedItems.CopyTo(itemsToDelete, 0);

                foreach (var item in itemsToDelete)
                {
                    ListItems.Remove(item);
                }
            }
        }

        private void AddNew()
        {
            // Refuses at five, before the edit window opens, so the user never fills in an item
            // that cannot be added.
            if (this.ListItems.Count >= 5)
            {
                MessageBox.Show((String)Resources["ressourceMaxText"], (String)Resources["ressourceMaxCaption"], MessageBoxButton.OK, MessageBoxImage.Warning);
                return;
            }


            ListItemPicture item = new ListItemPicture();
            // The new item is added only when the edit window returns true; unlike InsertItem it
            // always goes at the end, and then it is selected and scrolled into view.
            if (WindowEditPictureItem.Show(Session, Settings, item, this))
            {
                ListItems.Add(item);
                listBoxPictures.SelectedItem = item;
                listBoxPictures.ScrollIntoView(item);
            }
        }

        private void EditItem()
        {
            ListItemPicture item = listBoxPictures.SelectedItem as ListItemPicture;
            if (item != null)
            {
                // The selected item is edited in place, and the window's result is not used here.
                WindowEditPictureItem.Show(Session, Settings, item, this);
            }
        }

        private void InsertItem(ListItemPicture item)
        {
            if (listBoxPictures.SelectedIndex == -1)
            {
                // if there is no selection insert at the end.
                ListItems.Add(item);
            } else 
            {
                // insert after current item.
                ListItems.Insert(listBoxPictures.SelectedIndex + 1, item);
            }
            // The inserted item replaces the selection and is scrolled into view.
            listBoxPictures.SelectedItem = item;
            listBoxPictures.ScrollIntoView(listBoxPictures.SelectedItem);
        }

        /// <summary>
        /// No limit check here, so callers such as the paste handler must check the five item limit
        /// first.
        /// </summary>
        private void InsertItems(IEnumerable<ListItemPicture> Pictures)
        {
            int insertindex = 0;
            if (this.listBoxPictures.SelectedIndex != -1)
            {
                insertindex = this.listBoxPictures.SelectedIndex + 1;
            }
            else
            {
                insertindex = this.ListItems.Count;
            }
            this.listBoxPictures.UnselectAll();

            foreach (var temp in Pictures)
            {
                ListItems.Insert(insertindex, temp);
                insertindex++;
                listBoxPictures.SelectedItems.Add(temp);
            }
        }

        private void CopyToClipboard(bool cut)
        {
            var items = NGUI.GetSelectedItems<ListItemPicture>(listBoxPictures);
            // The clipboard is cleared and then set to a fresh DataObject that holds only the
            // serialized string under the custom format.
            Clipboard.Clear();

            DataObject data = new DataObject();
            data.SetData(DataFormatParagraphPicturesItem, NGPluginParagraphPictures.ItemsToString(items));

            Clipboard.SetDataObject(data);

            // For cut, the items are removed only after they have been written to the clipboard,
            // so the removal does not change the copied text.
            if (cut)
            {
                foreach (var item in items)
                {
                    ListItems.Remove(item);
                }
            }
        }

        private void CommandBindingSettings_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            WindowConfig.Show(Session, Settings, this);
        }
    }

    /// <summary>
    /// Routed commands for this control's actions; each one carries display text, a name and this
    /// class as owner.
    /// </summary>
    public static class ListBoxPicturesEditableCommands
    {
        public static readonly RoutedUICommand Edit = new RoutedUICommand("Edit", "Edit", typeof(ListBoxPicturesEditableCommands));
        public static readonly RoutedUICommand Delete = new RoutedUICommand("Delete", "Delete", typeof(ListBoxPicturesEditableCommands));
        public static readonly RoutedUICommand AddNew = new RoutedUICommand("Add New", "AddNew", typeof(ListBoxPicturesEditableCommands));
        public static readonly RoutedUICommand MoveUp = new RoutedUICommand("Move up", "MoveUp", typeof(ListBoxPicturesEditableCommands));
        public static readonly RoutedUICommand MoveDown = new RoutedUICommand("Move down", "MoveDown", typeof(ListBoxPicturesEditableCommands));
        public static readonly RoutedUICommand MoveToTop = new RoutedUICommand("Move top", "MoveToTop", typeof(ListBoxPicturesEditableCommands));
        public static readonly RoutedUICommand MoveToBottom = new RoutedUICommand("Move bottom", "MoveToBottom", typeof(ListBoxPicturesEditableCommands));

        public static readonly RoutedUICommand Settings = new RoutedUICommand("Settings", "Settings", typeof(ListBoxPicturesEditableCommands));
    }

}
