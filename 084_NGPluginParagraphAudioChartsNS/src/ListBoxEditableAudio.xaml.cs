/*
 * Wraps an inner list box, innerListBox, in a user control that edits an ObservableCollection of
 * ListItemAudio held in ListItems. Routed command handlers for copy, cut, paste, edit, add, delete
 * and moving items call private helpers that change ListItems and then reset the selection on
 * innerListBox. Clipboard data is a string made by NGPluginParagraphAudioCharts.ItemsToString and
 * read back by StringToItems under a private format key. Drag and drop handles two payloads:
 * reordering items dragged out of this same list box, and inserting new items for NGDownload
 * objects whose file names end in "mp3". Session must be set before Add New or Edit runs, because
 * both pass it on or read its DownloadController.
 */
using ZalvaRo;
using ZalvaRo.UI;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media;

namespace NGPluginParagraphAudioChartsNS
{
    public partial class ListBoxEditableAudio : UserControl
    {
        /// <summary>
        /// Copy, cut, paste and the paste CanExecute check all use this exact key, so only data
        /// stored under it by CopyToClipboard is accepted.
        /// </summary>
        private const string DataFormatParagraphAudioItem = "w2dng.paragraphaudio.item";


        #region Properties

        /// <summary>
        /// Has no default value and no change callback; the constructor assigns an empty
        /// collection. Insert positions are computed from innerListBox.SelectedIndex and then used
        /// as indices into ListItems, so the inner list must show ListItems in the same order.
        /// </summary>
        public static readonly DependencyProperty ListItemsProperty =
            DependencyProperty.Register(name: nameof(ListItems),
                propertyType: typeof(ObservableCollection<ListItemAudio>),
                ownerType: typeof(ListBoxEditableAudio),
                typeMetadata: new UIPropertyMetadata(propertyChangedCallback: null));

        [Category("Common Properties")]
        public ObservableCollection<ListItemAudio> ListItems { get => (ObservableCollection<ListItemAudio>)GetValue(ListItemsProperty); set => SetValue(ListItemsProperty, value); }


        /// <summary>
        /// Defaults to the grey RGB(85, 85, 85) and has no change callback.
        /// </summary>
        public static readonly DependencyProperty ColorIconProperty =
            DependencyProperty.Register(name: nameof(ColorIcon),
                propertyType: typeof(Color),
                ownerType: typeof(ListBoxEditableAudio),
                typeMetadata: new UIPropertyMetadata(propertyChangedCallback: null, defaultValue: Color.FromRgb(85, 85, 85)));

        public Color ColorIcon { get => (Color)GetValue(ColorIconProperty); set => SetValue(ColorIconProperty, value); }

        /// <summary>
        /// Marking the query handled stops it from bubbling to outer command bindings; NGUI decides
        /// from the current selection of innerListBox.
        /// </summary>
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
            // The generic argument matches the ListItemAudio element type of ListItems.
            NGUI.MoveUp<ListItemAudio>(innerListBox);
        }

        private void CommandBindingMoveDown_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            NGUI.MoveDown<ListItemAudio>(innerListBox);
        }

        private void CommandBindingMoveToTop_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            NGUI.MoveToTop<ListItemAudio>(innerListBox);
        }

        private void CommandBindingMoveToBottom_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            NGUI.MoveToBottom<ListItemAudio>(innerListBox);
        }
        /// <summary>
        /// Registered without a change callback, so setting it runs no code in this class.
        /// </summary>
        public NGStyleController StyleController { get => (NGStyleController)GetValue(StyleControllerProperty); set => SetValue(StyleControllerProperty, value); }

        public static readonly DependencyProperty StyleControllerProperty =
            DependencyProperty.Register(name: nameof(StyleController),
                propertyType: typeof(NGStyleController),
                ownerType: typeof(ListBoxEditableAudio),
                typeMetadata: new UIPropertyMetadata(propertyChangedCallback: null));


        /// <summary>
        /// Defaults to an empty string rather than null.
        /// </summary>
        public static readonly DependencyProperty SelectedStyleUidProperty =
            DependencyProperty.Register(name: nameof(SelectedStyleUid),
                propertyType: typeof(string),
                ownerType: typeof(ListBoxEditableAudio),
                typeMetadata: new UIPropertyMetadata(defaultValue: "")
            );

        public string SelectedStyleUid { get => (string)GetValue(SelectedStyleUidProperty); set => SetValue(SelectedStyleUidProperty, value); }


        /// <summary>
        /// AddNewItem uses Session for the download picker and for the DownloadController lookup,
        /// and EditItem hands it to the caption editor.
        /// </summary>
        public static readonly DependencyProperty SessionProperty =
            DependencyProperty.Register(name: nameof(Session),
                propertyType: typeof(NGSession),
                ownerType: typeof(ListBoxEditableAudio),
                typeMetadata: new UIPropertyMetadata(propertyChangedCallback: null));

        [Category("Common Properties")]
        public NGSession Session { get => (NGSession)GetValue(SessionProperty); set => SetValue(SessionProperty, value); }

        #endregion


        #region Event Handlers

        private void CommandBindingCopy_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            // Copy leaves the items in place; cut passes true so CopyToClipboard also removes
            // them.
            CopyToClipboard(false);
        }

        private void CommandBindingPaste_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            // The as-cast gives null for any clipboard object that is not a WPF DataObject, and
            // the paste then does nothing.
            DataObject dataObject = Clipboard.GetDataObject() as DataObject;
            if (dataObject != null)
            {
                if (dataObject.GetDataPresent(DataFormatParagraphAudioItem))
                {
                    string str = dataObject.GetData(DataFormatParagraphAudioItem) as string;
                    if (str != null)
                    {
                        // The parsed items go after the current selection, or at the end, through
                        // InsertItems.
                        IEnumerable<ListItemAudio> audios = NGPluginParagraphAudioCharts.StringToItems(str);
                        InsertItems(audios);
                    }
                }

            }
        }
        private void CommandBindingCut_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            CopyToClipboard(true);
        }
        /// <summary>
        /// Copy and Cut share this check: they are enabled only while at least one item is
        /// selected.
        /// </summary>
        private void CommandBindingCopyCut_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = innerListBox.SelectedItems.Count > 0;
            e.Handled = true;
        }
        private void CommandBindingPaste_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            // If the format is missing, the event is left unhandled, CanExecute keeps its default
            // of false, and bindings higher in the tree may still answer.
            DataObject dataObject = Clipboard.GetDataObject() as DataObject;
            if ((dataObject != null) && dataObject.GetDataPresent(DataFormatParagraphAudioItem))
            {
                e.CanExecute = true;
                e.Handled = true;
            }
        }
        private void CommandBindingEdit_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            // Edit works on SelectedItem alone, so when several items are selected only that one
            // is edited.
            e.CanExecute = innerListBox.SelectedItem != null;
            e.Handled = true;
        }
        private void CommandBindingDelete_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = false;
            // Delete is enabled whenever SelectedItems is non-null and not empty.
            if ((innerListBox.SelectedItems != null) && (innerListBox.SelectedItems.Count > 0))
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

        private void InnerListBox_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {

            // Only double-clicks whose source lies inside a ListBoxItem open the editor; clicks on
            // empty space in the list are ignored.
            var listBoxItem = NGUI.GetParent<ListBoxItem>(e.OriginalSource as DependencyObject);
            if (listBoxItem != null)
            {
                EditItem();
            }
        }

        private void InnerListBox_DragOver(object sender, DragEventArgs e)
        {
            e.Handled = true;

            // The effect starts as None and becomes Move in two cases only: an external payload
            // holding at least one mp3 download, or an internal reorder over an unselected item.
            e.Effects = DragDropEffects.None;

            // Each payload is null when the drag does not carry that type; both may be present at
            // once.
            DragDataListItemAudioCharts dragData = e.Data.GetData(typeof(DragDataListItemAudioCharts)) as DragDataListItemAudioCharts;
            DragDataMovableMulti dragDataFiles = e.Data.GetData(typeof(DragDataMovableMulti)) as DragDataMovableMulti;
            if (dragDataFiles != null)
            {
                foreach (NGObjectNamed target in dragDataFiles.MovedObjects)
                {
                    NGDownload NGDrawing = target as NGDownload;
                    if (NGDrawing != null)
                    {
                        // A case-insensitive suffix test with no dot, so "Song.MP3" passes; a
                        // payload of three downloads with a single mp3 among them still shows
                        // Move.
                        if (NGDrawing.File.Filename.EndsWith("mp3", StringComparison.InvariantCultureIgnoreCase))
                        {
                            e.Effects = DragDropEffects.Move;
                        }
                    }
                }
            }
            if (dragData != null)
            {
                // The reference compare limits the drop marker to drags started from this same
                // list box; items dragged from another control get no Move effect from this
                // branch.
                if (dragData.InvokingControl == (ListBox)sender)
                {
                    ListBoxItem target = NGUI.GetParent<ListBoxItem>(e.OriginalSource as DependencyObject);


                    if (target != null)
                    {
                        if (target.IsSelected == false)
                        {
                            // The last argument is true when the hovered index is greater than the
                            // drag start; dragging from index 2 gives true over index 5 and false
                            // over index 1.
                            int dropIndex = ((ListBox)sender).ItemContainerGenerator.IndexFromContainer(target);
                            NGUI.DrawDropMarker(innerListBox, target, dropIndex > dragData.DragIndex);
                            e.Effects = DragDropEffects.Move;
                        }
                        else
                        {
                            // Hovering one of the selected items clears the marker and leaves the
                            // effect at None.
                            NGUI.DrawDropMarker(innerListBox, null, false);
                        }
                    }
                }
            }

        }


        private void InnerListBox_Drop(object sender, DragEventArgs e)
        {

            // Smth is dragged from our ListBoxEditablePArs
            DragDataListItemAudioCharts dragData = e.Data.GetData(typeof(DragDataListItemAudioCharts)) as DragDataListItemAudioCharts;
            // Smth is dragged from Session Archive
            DragDataMovableMulti dragDataFiles = e.Data.GetData(typeof(DragDataMovableMulti)) as DragDataMovableMulti;

            // Reordering happens only for payloads created by innerListBox_Drag on this list box.
            if (dragData != null && dragData.InvokingControl == (ListBox)sender)
            {
                ListBoxItem target = NGUI.GetParent<ListBoxItem>(e.OriginalSource as DependencyObject);

                if (target != null)
                {

                    int dropIndex = ((ListBox)sender).ItemContainerGenerator.IndexFromContainer(target);
                    // Here the flag uses >=, so a drop on the drag start index itself passes true,
                    // while DragOver compares with >.
                    NGUI.ApplyManualSort<ListItemAudio>(ListItems, dragData.DraggedItems, dropIndex, dropIndex >= dragData.DragIndex);

                    // Forces WPF to query CanExecute again so that move up and move down reflect
                    // the new order at once.
                    CommandManager.InvalidateRequerySuggested();
                }
            }

            // This branch is independent of the reorder branch above and runs whenever the file
            // payload is present.
            if (dragDataFiles != null)
            {
                // With five items and index 1 selected, the files go in at 2, 3 and onward; with
                // nothing selected they start at index 5.
                int destIndex = 0;
                if (innerListBox.SelectedIndex != -1)
                {
                    destIndex = innerListBox.SelectedIndex + 1;
                }
                else
                {
                    destIndex = ListItems.Count;
                }

                // Clearing the selection first leaves only the newly inserted items selected
                // afterwards.
                innerListBox.UnselectAll();
                // Only NGDownload objects are taken; DragOver only checks that at least one is.
                foreach (NGDownload target in dragDataFiles.MovedObjects.OfType<NGDownload>())
                {
                    if (target != null)
                    {
                        // Downloads that fail the mp3 suffix test are skipped without any message.
                        if (target.File.Filename.EndsWith("mp3", StringComparison.InvariantCultureIgnoreCase))
                        {
                            ListItemAudio newItem = new ListItemAudio(target);
                            ListItems.Insert(destIndex, newItem);
                            // Advancing the index keeps the dropped files in the order of the
                            // payload.
                            destIndex++;

                            // Layout is updated so the container is generated right after Insert.
                            innerListBox.UpdateLayout();
                            // ContainerFromItem may still return null, so selection is only set
                            // when a container exists.
                            ListBoxItem listBoxItem =
                                (ListBoxItem)innerListBox.ItemContainerGenerator.ContainerFromItem(newItem);
                            if (listBoxItem != null)
                                listBoxItem.IsSelected = true;

                        }
                    }
                }
            }
        }
        #endregion


        #region  Members

        /// <summary>
        /// Clears the clipboard and stores the selected items as one string under the private
        /// format; when cut is true the items are removed from ListItems only after the clipboard
        /// write.
        /// </summary>
        private void CopyToClipboard(bool cut)

        {
            // selectedItems is a separate List, so removing entries from ListItems in the cut loop
            // does not change the sequence being enumerated.
            List<ListItemAudio> selectedItems = NGUI.GetSelectedItems<ListItemAudio>(innerListBox);

            Clipboard.Clear();
            var data = new DataObject();
            data.SetData(DataFormatParagraphAudioItem, NGPluginParagraphAudioCharts.ItemsToString(selectedItems));
            Clipboard.SetDataObject(data);

            if (cut == true)
            {
                foreach (ListItemAudio chart in selectedItems)
                {
                    ListItems.Remove(chart);
                }
            }
        }

        private void EditItem()
        {
            var selectedItem = innerListBox.SelectedItem as ListItemAudio;
            if (selectedItem != null)
            {
                // Opens the caption editor on the selected item, passing Session and this control.
                WindowEditCaption.Show(selectedItem, Session, this);
            }
        }

        private void AddNewItem()
        {
            // The user picks a download through WindowSelectDownload, filtered by the
            // ressourceMP3Filter resource, and the returned link is looked up in
            // Session.DownloadController.
            string link = WindowSelectDownload.SelectDownload(Session, "", (string)Resources["ressourceMP3Filter"], this);
            NGDownload download = Session.DownloadController.GetItem(link);
            // When GetItem returns null, nothing is added.
            if (download != null)
            {
                ListItemAudio listItemAudio = new ListItemAudio(download);
                InsertItem(listItemAudio);
            }
        }
        /// <summary>
        /// Puts a single item right after the selected one, or at the end when nothing is selected,
        /// then selects it and scrolls it into view.
        /// </summary>
        private void InsertItem(ListItemAudio item)
        {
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
        /// <summary>
        /// Paste counterpart of the file drop branch: items go in one after another starting after
        /// the selection, so pasting two items with index 3 selected puts them at 4 and 5.
        /// </summary>
        private void InsertItems(IEnumerable<ListItemAudio> audios)
        {
            int destIndex = 0;
            if (innerListBox.SelectedIndex != -1)
            {
                destIndex = innerListBox.SelectedIndex + 1;
            }
            else
            {
                destIndex = ListItems.Count;
            }

            // Clearing the selection first leaves only the pasted items selected.
            innerListBox.UnselectAll();
            foreach (ListItemAudio pItem in audios)
            {
                ListItems.Insert(destIndex, pItem);
                destIndex++;
                // Layout is updated so a container exists straight after insertion.
                innerListBox.UpdateLayout();
                ListBoxItem listBoxItem = (ListBoxItem)innerListBox.ItemContainerGenerator.ContainerFromItem(pItem);
                if (listBoxItem != null)
                    listBoxItem.IsSelected = true;
            }
        }

        /// <summary>
        /// Asks for confirmation before removing every selected item; Cancel leaves the list
        /// unchanged.
        /// </summary>
        private void DeleteItems()
        {
            string confirmationText = "";
            if (innerListBox.SelectedItems.Count == 1)
            {
                confirmationText = (string)FindResource("confirmDeleteSingle");
            }
            else
            {
                // The multi-item message is formatted with the number of selected items as
                // argument 0.
                confirmationText = string.Format((string)FindResource("confirmDeleteMulti"), innerListBox.SelectedItems.Count);
            }

            MessageBoxResult result = MessageBox.Show(confirmationText, (string)FindResource("confirmDelete"), MessageBoxButton.OKCancel, MessageBoxImage.Question);

            if (result == MessageBoxResult.OK)
            {
                // The selection is copied into an array first, because removing an item from
                // ListItems also changes SelectedItems while it is being enumerated.
                ListItemAudio[] selectedArray = new ListItemAudio[innerListBox.SelectedItems.Count];
                innerListBox.SelectedItems.CopyTo(selectedArray, 0);
                foreach (ListItemAudio pItem in selectedArray)
                {
                    ListItems.Remove(pItem);
                }
            }
        }
        #endregion


        public ListBoxEditableAudio()
        {
            // Assigned before InitializeComponent so the collection exists when the XAML is
            // loaded.
            ListItems = new ObservableCollection<ListItemAudio>();
            InitializeComponent();
        }

        /// <summary>
        /// Starts an internal drag when the selection is not empty, packing innerListBox, the
        /// selected items and innerListBox.DragIndex into the payload that DragOver and Drop
        /// compare against.
        /// </summary>
        private void innerListBox_Drag(object sender, MouseEventArgs e)
        {
            List<ListItemAudio> selectedItems = NGUI.GetSelectedItems<ListItemAudio>(innerListBox);
            if (selectedItems.Count > 0)
            {
                var dragData = new DataObject();
                dragData.SetData(typeof(DragDataListItemAudioCharts),
                    new DragDataListItemAudioCharts(innerListBox, selectedItems, innerListBox.DragIndex));

                // DoDragDrop blocks until the drag ends and offers only Move; afterwards the drop
                // marker is cleared and the Dragging flag on the inner list box is reset.
                DragDrop.DoDragDrop(this, dragData, DragDropEffects.Move);

                NGUI.DrawDropMarker(innerListBox, null, false);
                innerListBox.Dragging = false;
            }
        }
    }


    /// <summary>
    /// Static routed commands created once for the type; in each constructor the first argument is
    /// the display text and the second is the command name.
    /// </summary>
    public static class ListBoxEditableAudioCommands
    {
        public static readonly RoutedUICommand Edit =
            new RoutedUICommand("Edit", "Edit", typeof(ListBoxEditableAudioCommands));
        public static readonly RoutedUICommand Delete =
            new RoutedUICommand("Delete", "Delete", typeof(ListBoxEditableAudioCommands));
        public static readonly RoutedUICommand AddNew =
            new RoutedUICommand("Add New", "AddNew", typeof(ListBoxEditableAudioCommands));
        public static readonly RoutedUICommand MoveUp =
            new RoutedUICommand("Move up", "MoveUp", typeof(ListBoxEditableAudioCommands));
        public static readonly RoutedUICommand MoveDown =
            new RoutedUICommand("Move down", "MoveDown", typeof(ListBoxEditableAudioCommands));
        public static readonly RoutedUICommand MoveToTop =
            new RoutedUICommand("Move top", "MoveToTop", typeof(ListBoxEditableAudioCommands));
        public static readonly RoutedUICommand MoveToBottom =
            new RoutedUICommand("Move bottom", "MoveToBottom", typeof(ListBoxEditableAudioCommands));
    }
}
