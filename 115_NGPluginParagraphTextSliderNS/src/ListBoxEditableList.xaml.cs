/*
 * Lets the user edit an ordered list of ListItemHTML entries held in ListItems and shown through
 * innerListBox. Routed command handlers move, sort, copy, cut, paste, edit, add and delete
 * entries. Each command's CanExecute handler checks a condition on the selection, the item count
 * or the clipboard. Paste and add share the rule of inserting after the current selection, or at
 * the end when nothing is selected. Mouse reordering starts in innerListBox_Drag, which packs the
 * selection and its start index into a DragDataListItemHTML. It ends in DragOver and Drop, which
 * accept only drags started from this same list box.
 */
using ZalvaRo;
using ZalvaRo.UI;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Linq;
using System.Collections.Generic;
using System.Text;
using System.Collections;

namespace NGPluginParagraphTextSliderNS
{
    public partial class ListBoxEditableList : UserControl
    {
        public ListBoxEditableList()
        {
            // Assigned before InitializeComponent so anything the XAML sets up finds a collection.
            // The registered default is null, so each control gets its own collection here rather
            // than sharing one through the metadata.
            this.ListItems = new ObservableCollection<ListItemHTML>();

            InitializeComponent();
        }

        /// <summary>
        /// Clipboard format under which copied items are stored as a string array of each item's
        /// ToString form. Paste checks it before plain text, so items copied inside the control
        /// come back through the one-argument ListItemHTML constructor.
        /// </summary>
        const string DataFormatParagraphListItem = "w2dng.paragraphlist.item";

        /// <summary>
        /// Registered with a null default; the constructor supplies the collection that every
        /// handler below reads and changes.
        /// </summary>
        public static readonly DependencyProperty ListItemsProperty = DependencyProperty.Register("ListItems", typeof(ObservableCollection<ListItemHTML>), typeof(ListBoxEditableList), new UIPropertyMetadata(null));

        [System.ComponentModel.Category("Common Properties")]
        public ObservableCollection<ListItemHTML> ListItems
        {
            get { return (ObservableCollection<ListItemHTML>)GetValue(ListItemsProperty); }
            set { SetValue(ListItemsProperty, value); }
        }

        /// <summary>
        /// Passed unchanged to the configuration window opened by ImageButton_Click.
        /// </summary>
        public static readonly DependencyProperty LayoutSettingsProperty = DependencyProperty.Register("LayoutSettings", typeof(WindowConfig.LayoutSettings), typeof(ListBoxEditableList), new UIPropertyMetadata(null));

        public WindowConfig.LayoutSettings LayoutSettings
        {
            get { return (WindowConfig.LayoutSettings)GetValue(LayoutSettingsProperty); }
            set { SetValue(LayoutSettingsProperty, value); }
        }

        /// <summary>
        /// Passed to both the edit window and the configuration window.
        /// </summary>
        public static readonly DependencyProperty SessionProperty = DependencyProperty.Register("Session", typeof(NGSession), typeof(ListBoxEditableList), new UIPropertyMetadata(null));

        [System.ComponentModel.Category("Common Properties")]
        public NGSession Session
        {
            get { return (NGSession)GetValue(SessionProperty); }
            set { SetValue(SessionProperty, value); }
        }

        #region Move
        private void CommandBindingMoveUp_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            // Marking the event handled makes the enabled state depend only on what innerListBox
            // reports.
            e.Handled = true;
            e.CanExecute = this.innerListBox.CanMoveUp();
        }

        private void CommandBindingMoveDown_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            e.Handled = true;
            e.CanExecute = this.innerListBox.CanMoveDown();
        }

        private void CommandBindingMoveUp_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            this.innerListBox.MoveUp<ListItemHTML>();
        }

        private void CommandBindingMoveDown_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            this.innerListBox.MoveDown<ListItemHTML>();
        }

        private void CommandBindingMoveToTop_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            this.innerListBox.MoveToTop<ListItemHTML>();
        }

        private void CommandBindingMoveToBottom_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            this.innerListBox.MoveToBottom<ListItemHTML>();
        }
        #endregion

        #region Sort

        private void CommandBindingSort_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            e.Handled = true;
            // Sorting needs at least two items, so an empty or single-item list disables the
            // command.
            e.CanExecute = this.ListItems.Count > 1;
        }

        private void CommandBindingSort_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            // Only the parameter string "Desc" sorts descending; a null or any other parameter
            // sorts ascending.
            bool descend = e.Parameter as string == "Desc";

            // Sorts a copy so that ListItems is rearranged with Move calls instead of being
            // replaced, keeping the same collection and the same item objects.
            List<ListItemHTML> orderedList = this.ListItems.ToList();
            orderedList.Sort(new ListItemHTML.ComparerAlpha(descend));

            // Rearrange
            foreach (ListItemHTML listItem in orderedList)
            {
                // Walking the sorted copy in order fixes positions from the top down; each item
                // moves to its final index without disturbing those already placed. For [C, A, B]
                // sorted to [A, B, C], A moves from 1 to 0 giving [A, C, B], then B moves from 2
                // to 1 giving [A, B, C], and C is already in place.
                int oldIndex = this.ListItems.IndexOf(listItem);
                int newIndex = orderedList.IndexOf(listItem);
                if (oldIndex != newIndex)
                {
                    this.ListItems.Move(oldIndex, newIndex);
                }
            }
        }
        #endregion

        #region Copy & Paste

        private void CommandBindingCopy_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            CopyToClipboard(false);
        }

        private void CommandBindingPaste_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            // If the clipboard object is not a DataObject, the cast gives null and nothing is
            // pasted.
            DataObject dataObject = Clipboard.GetDataObject() as DataObject;

            if (dataObject != null)
            {
                // The control's own format wins when both formats are present, which is the case
                // for anything written by CopyToClipboard.
                if (dataObject.GetDataPresent(DataFormatParagraphListItem))
                {
                    string[] data = dataObject.GetData(DataFormatParagraphListItem) as string[];

                    if (data != null)
                    {
                        var items = new List<ListItemHTML>();
                        foreach (string itemData in data)
                        {
                            items.Add(new ListItemHTML(itemData));
                        }

                        InsertItems(items);
                    }
                }
                else if (dataObject.GetDataPresent(DataFormats.UnicodeText))
                {
                    string text = dataObject.GetData(DataFormats.UnicodeText) as string;

                    // Splits on line feeds and strips carriage returns per line below, so both
                    // CRLF and LF text give one paragraph per line.
                    string[] paragraphs = text.Split(new char[] { '\n' });
                    var items = new List<ListItemHTML>();
                    if (paragraphs?.Length > 0)
                    {
                        for (int i = 0; i < paragraphs.Length; i++)
                        {
                            string para = paragraphs[i];
                            para = para.Replace("\r", string.Empty);

                            // A line whose second character is a tab loses its first two
                            // characters, so "-\tText" becomes "Text". Any tabs that remain are
                            // then removed.
                            if (para.Length > 2 && para[1] == '\t')
                            {
                                para = para.Substring(2);
                            }

                            para = para.Replace("\t", string.Empty);

                            // Blank and whitespace-only lines are skipped. Trimmed text is
                            // converted to HTML and paired with an empty second argument.
                            if (para.Trim() != "")
                            {
                                items.Add(new ListItemHTML(HTMLSerializer.PlainTextToHTML(para.Trim()), ""));
                            }
                        }

                        // Called even when every line was blank; nothing is inserted then, but
                        // InsertItems still clears the current selection.
                        InsertItems(items);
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
            // Copy and cut share this check, so both need at least one selected item.
            e.CanExecute = this.innerListBox.SelectedItems.Count > 0;
            e.Handled = true;
        }

        private void CommandBindingPaste_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            // Disable commands if clipboard paste is not possible
            DataObject dataObject = Clipboard.GetDataObject() as DataObject;

            // When neither format is on the clipboard, the event stays unhandled and CanExecute
            // keeps its default of false.
            if (dataObject != null)
            {
                if (dataObject.GetDataPresent(DataFormatParagraphListItem) || dataObject.GetDataPresent(DataFormats.UnicodeText))
                {
                    e.CanExecute = true;
                    e.Handled = true;
                }
            }
        }
        #endregion

        #region Edit & Create & Delete

        private void CommandBindingEdit_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            // Edit works on SelectedItem, so it is enabled whenever anything is selected.
            e.CanExecute = this.innerListBox.SelectedItem != null;
            e.Handled = true;
        }

        private void CommandBindingDelete_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = false;
            if (this.innerListBox.SelectedItems != null && this.innerListBox.SelectedItems.Count > 0)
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

        #region Drag and Drop events

        private void InnerListBox_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            // Edits only when a ListBoxItem is found from the click's original source; otherwise
            // the double-click does nothing.
            ListBoxItem listBoxItem = (e.OriginalSource as DependencyObject).GetParent<ListBoxItem>();
            if (listBoxItem != null)
            {
                EditItem();
            }
        }

        private void InnerListBox_DragOver(object sender, DragEventArgs e)
        {
            e.Handled = true;
            // Starts as handled with effect None, so every case that fails the checks below shows
            // no drop.
            e.Effects = DragDropEffects.None;

            DragDataListItemHTML data = e.Data.GetData(typeof(DragDataListItemHTML)) as DragDataListItemHTML;

            // Accepts only drags whose InvokingControl is this same list box; drags started
            // anywhere else keep effect None.
            if (data != null)
            {
                // Verify that this is a valid drop and then mark the drop target
                if (data.InvokingControl == (ListBox)sender)
                {
                    ListBoxItem listBoxItem = (e.OriginalSource as DependencyObject).GetParent<ListBoxItem>();

                    if (listBoxItem != null)
                    {
                        // Hovering over an unselected item draws the marker and allows a move.
                        // Hovering over part of the dragged selection clears the marker and leaves
                        // the effect at None.
                        if (!listBoxItem.IsSelected)
                        {
                            int currIndex = ((ListBox)sender).ItemContainerGenerator.IndexFromContainer(listBoxItem);
                            // The second argument says whether the hovered index lies after the
                            // index where the drag began.
                            this.innerListBox.DrawDropMarker(listBoxItem, currIndex > data.DragIndex);
                            e.Effects = DragDropEffects.Move;
                        }
                        else
                        {
                            this.innerListBox.DrawDropMarker(null, false);
                        }
                    }
                }
            }
        }

        private void InnerListBox_Drop(object sender, DragEventArgs e)
        {
            DragDataListItemHTML data = e.Data.GetData(typeof(DragDataListItemHTML)) as DragDataListItemHTML;
            if (data != null && data.InvokingControl == (ListBox)sender)
            {
                ListBoxItem listBoxItem = (e.OriginalSource as DependencyObject).GetParent<ListBoxItem>();
                if (listBoxItem != null)
                {
                    int currIndex = ((ListBox)sender).ItemContainerGenerator.IndexFromContainer(listBoxItem);

                    // The flag is true when the drop index is at or after the drag's start index.
                    // For example, dragging from 2 onto 5 passes true, and onto 1 passes false.
                    this.ListItems.ApplyManualSort<ListItemHTML>(data.DraggedItems, currIndex, currIndex >= data.DragIndex);

                    // Refresh the command states
                    CommandManager.InvalidateRequerySuggested();
                }
            }
        }
        #endregion

        #region Copy & Edit & Add

        /// <summary>
        /// Copy selected items to clipboard. If <paramref name="cut"/> is <see langword="true"/>, then selected items are removed from <see cref="innerListBox"/>.
        /// </summary>
        private void CopyToClipboard(bool cut)
        {
            // Each selected item goes to the clipboard twice. Its ToString form goes into the
            // custom-format array read back by paste, and its PlainText becomes one line of the
            // text format.
            var selectedItems = this.innerListBox.GetSelectedItems<ListItemHTML>();

            string[] data = new string[selectedItems.Count];
            StringBuilder sb = new StringBuilder();
            int i = 0;
            foreach (ListItemHTML item in selectedItems)
            {
                data[i] = item.ToString();
                i++;
                sb.AppendLine(item.PlainText);
                // Cut removes each item from ListItems as it is copied, so afterwards only the
                // clipboard holds it.
                if (cut)
                {
                    ListItems.Remove(item);
                }
            }

            // Clears the clipboard, then sets one data object that carries both formats.
            Clipboard.Clear();
            DataObject dataObject = new DataObject();
            dataObject.SetData(DataFormatParagraphListItem, data);
            dataObject.SetText(sb.ToString());
            Clipboard.SetDataObject(dataObject);
        }

        private void EditItem()
        {
            ListItemHTML listItem = this.innerListBox.SelectedItem as ListItemHTML;
            if (listItem != null)
            {
                // Hands the selected item object itself to the edit window; the window's return
                // value is not used here.
                WindowEditItem.Show(listItem, this.Session, this);
            }
        }

        private void AddNewItem()
        {
            // The blank item is added to the list only when the edit window returns true;
            // otherwise it is dropped.
            ListItemHTML listItem = new ListItemHTML("", "");
            if (WindowEditItem.Show(listItem, this.Session, this))
            {
                this.InsertItem(listItem);
            }
        }

        /// <summary>
        /// Inserts the item after selected item or at end of the list.
        /// </summary>
        private void InsertItem(ListItemHTML listItem)
        {
            // A SelectedIndex of -1 means nothing is selected, so the item goes to the end.
            // Otherwise it goes directly after the selection, so a selection at 2 inserts at 3.
            if (this.innerListBox.SelectedIndex == -1)
            {
                ListItems.Add(listItem);
            }
            else
            {
                ListItems.Insert(this.innerListBox.SelectedIndex + 1, listItem);
            }

            // The new item becomes the only selection and is scrolled into view.
            this.innerListBox.SelectedItem = listItem;
            this.innerListBox.ScrollIntoView(this.innerListBox.SelectedItem);
        }

        /// <summary>
        /// Inserts the items after selected item or at end of the list.
        /// </summary>
        private void InsertItems(IEnumerable<ListItemHTML> items)
        {
            int i = 0;
            // The insert index is read before UnselectAll, which would reset SelectedIndex to -1.
            if (this.innerListBox.SelectedIndex != -1)
            {
                i = this.innerListBox.SelectedIndex + 1;
            }
            else
            {
                i = ListItems.Count;
            }

            this.innerListBox.UnselectAll();

            // Incrementing i keeps the incoming order. With the selection at index 2 and three
            // items, they land at 3, 4 and 5, and those three become the new selection.
            foreach (var item in items)
            {
                ListItems.Insert(i, item);
                i++;
                this.innerListBox.SelectedItems.Add(item);
            }
        }

        private void DeleteItems()
        {
            string message = "";
            // One selected item uses a fixed message; otherwise the selection count is formatted
            // into the multi-item resource text.
            if (this.innerListBox.SelectedItems.Count == 1)
            {
                message = (string)FindResource("confirmDeleteSingle");
            }
            else
            {
                message = string.Format((string)FindResource("confirmDeleteMulti"), this.innerListBox.SelectedItems.Count);
            }

            // Nothing is removed unless the user confirms with OK.
            if (MessageBox.Show(message, (string)FindResource("confirmDelete"), MessageBoxButton.OKCancel, MessageBoxImage.Question) == MessageBoxResult.OK)
            {
                // The selection is copied into an array first, because removing an item from
                // ListItems also drops it from SelectedItems, which would change that collection
                // during the loop.
                ListItemHTML[] templates = new ListItemHTML[this.innerListBox.SelectedItems.Count];
                this.innerListBox.SelectedItems.CopyTo(templates, 0);

                foreach (ListItemHTML item in templates)
                {
                    ListItems.Remove(item);
                }
            }
        }
        #endregion

        private void innerListBox_Drag(object sender, MouseEventArgs e)
        {
            // Starts a drag only when something is selected. DoDragDrop blocks until the drop
            // finishes or is cancelled, and afterwards the marker is cleared and Dragging is
            // reset, whatever the outcome.
            var itemsToDrag = this.innerListBox.GetSelectedItems<ListItemHTML>();
            if (itemsToDrag.Count > 0)
            {
                DataObject data = new DataObject();
                data.SetData(typeof(DragDataListItemHTML), new DragDataListItemHTML(this.innerListBox, itemsToDrag, this.innerListBox.DragIndex));

                // Initiate the drag-and-drop operation.
                System.Windows.DragDrop.DoDragDrop(this, data, DragDropEffects.Move);
                this.innerListBox.DrawDropMarker(null, false);
                this.innerListBox.Dragging = false;
            }
        }

        private void ImageButton_Click(object sender, RoutedEventArgs e)
        {
            // Opens the configuration window with the current session and layout settings.
            WindowConfig.Show(this.Session, this.LayoutSettings, this);
        }

    }

    /// <summary>
    /// Routed commands for this control. For each one, the first argument is the display text and
    /// the second is the command name.
    /// </summary>
    public static class ListBoxEditableListCommands
    {
        public static readonly RoutedUICommand Edit = new RoutedUICommand("Edit", "Edit", typeof(ListBoxEditableListCommands));
        public static readonly RoutedUICommand Delete = new RoutedUICommand("Delete", "Delete", typeof(ListBoxEditableListCommands));
        public static readonly RoutedUICommand AddNew = new RoutedUICommand("Add New", "AddNew", typeof(ListBoxEditableListCommands));
        public static readonly RoutedUICommand MoveUp = new RoutedUICommand("Move up", "MoveUp", typeof(ListBoxEditableListCommands));
        public static readonly RoutedUICommand MoveDown = new RoutedUICommand("Move down", "MoveDown", typeof(ListBoxEditableListCommands));
        public static readonly RoutedUICommand MoveToTop = new RoutedUICommand("Move top", "MoveToTop", typeof(ListBoxEditableListCommands));
        public static readonly RoutedUICommand MoveToBottom = new RoutedUICommand("Move bottom", "MoveToBottom", typeof(ListBoxEditableListCommands));
        public static readonly RoutedUICommand SortAscending = new RoutedUICommand("Sort ascending", "SortAscending", typeof(ListBoxEditableListCommands));
        public static readonly RoutedUICommand SortDescending = new RoutedUICommand("Sort descending", "SortDescending", typeof(ListBoxEditableListCommands));
    }
}
