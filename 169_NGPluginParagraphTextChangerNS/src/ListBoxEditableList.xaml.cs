/*
 * A UserControl for editing an ordered list of HTML text items shown in innerListBox. Routed
 * command handlers reorder, sort, add, edit, delete, copy, cut and paste items, and drag and drop
 * moves the selected items to another place in the same list. Every change is made on the
 * ListItems collection, while the list box's current selection decides which items a command acts
 * on and where new items go. Editing runs through WindowEditText.Show with the Session, and a null
 * result leaves the list unchanged. Copied items go to the clipboard twice: as an HTML string
 * array in a private format and as plain text.
 */
using ZalvaRo;
using ZalvaRo.UI;
using System;
using System.Windows.Controls;
using System.Windows.Markup;
using System.Windows.Input;
using System.Collections.ObjectModel;
using System.Windows;
using System.Linq;
using System.Collections.Generic;
using System.ComponentModel;


namespace NGPluginParagraphTextChangerNS
{
    public partial class ListBoxEditableList : UserControl, IComponentConnector
    {
        /// <summary>
        /// The metadata default is null because a collection given there would be shared by every
        /// instance; the constructor gives each control its own collection.
        /// </summary>
        public static readonly DependencyProperty ListItemsProperty = DependencyProperty.Register("ListItems", typeof(ObservableCollection<ListItemHTML>), typeof(ListBoxEditableList), new UIPropertyMetadata(null));
        public static readonly DependencyProperty SessionProperty = DependencyProperty.Register("Session", typeof(NGSession), typeof(ListBoxEditableList), new UIPropertyMetadata(null));
        /// <summary>
        /// Defaults to 5 seconds when nothing sets the property.
        /// </summary>
        public static readonly DependencyProperty DelayProperty = DependencyProperty.Register("Delay", typeof(int), typeof(ListBoxEditableList), new UIPropertyMetadata(5));

        /// <summary>
        /// Clipboard format name under which CopyToClipboard stores a string array of HTML and
        /// paste reads it back in preference to plain text.
        /// </summary>
        private const string DataFormatParagraphListItem = "w2dng.paragraphlist.item";

        /// <summary>
        /// Default constructor
        /// </summary>
        public ListBoxEditableList()
        {
            // Set before InitializeComponent so the collection already exists while the control's
            // markup is being built.
            this.ListItems = new ObservableCollection<ListItemHTML>();
            InitializeComponent();
        }

        /// <summary>
        /// Holds the list items that should be displayed.
        /// </summary>
        [Category("Common Properties")]
        public ObservableCollection<ListItemHTML> ListItems
        {
            get { return (ObservableCollection<ListItemHTML>)GetValue(ListItemsProperty); }
            set { SetValue(ListItemsProperty, value); }
        }


        /// <summary>
        /// The NG session object reflecting the dynamic knowledge this NextGen system already has.
        /// </summary>
        [Category("Common Properties")]
        public NGSession Session
        {
            get { return (NGSession)GetValue(SessionProperty); }
            set { SetValue(SessionProperty, value); }
        }

        /// <summary>
        /// Seconds each text stays before the next one is shown; edited with the slider below the list.
        /// </summary>
        [Category("Common Properties")]
        public int Delay
        {
            get { return (int)GetValue(DelayProperty); }
            set { SetValue(DelayProperty, value); }
        }

        #region Event Handler

        private void CommandBindingMoveUp_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            // Marking the query handled stops it from routing further up, so the answer comes from
            // this list box's state alone.
            e.Handled = true;
            e.CanExecute = NGUI.CanMoveUp(this.innerListBox);
        }

        private void CommandBindingMoveDown_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            e.Handled = true;
            e.CanExecute = NGUI.CanMoveDown(this.innerListBox);
        }

        /// <summary>
        /// The move handlers pass the whole reordering to the NGUI helpers, which work on
        /// innerListBox and its selection with ListItemHTML as the item type.
        /// </summary>
        private void CommandBindingMoveUp_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            NGUI.MoveUp<ListItemHTML>(innerListBox);
        }

        private void CommandBindingMoveDown_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            NGUI.MoveDown<ListItemHTML>(innerListBox);
        }

        private void CommandBindingMoveToTop_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            NGUI.MoveToTop<ListItemHTML>(innerListBox);
        }

        private void CommandBindingMoveToBottom_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            NGUI.MoveToBottom<ListItemHTML>(innerListBox);
        }

        private void CommandBindingSort_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            e.Handled = true;

            // A list of zero or one item has nothing to sort, so the sort commands are disabled.
            e.CanExecute = this.ListItems.Count > 1;
        }

        private void CommandBindingSort_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            // The flag passed to ComparerAlpha is true only for the exact parameter string "Desc";
            // any other string or a null parameter gives false.
            bool direction = (e.Parameter as string) == "Desc";

            // Sorts a copy and then moves items inside the existing ObservableCollection, so it
            // keeps its item instances and raises Move notifications instead of being replaced.
            List<ListItemHTML> sorted = this.ListItems.ToList();
            sorted.Sort(new ListItemHTML.ComparerAlpha(direction));

            // Items are visited in their final order, so every earlier position already holds its
            // final item. Example: [C,A,B] sorted to [A,B,C]: A moves 1→0 giving [A,C,B], then B
            // moves 2→1 giving [A,B,C], and C is already at 2.
            foreach (var par in sorted)
            {
                int indexSource = this.ListItems.IndexOf(par);
                int indexDest = sorted.IndexOf(par);
                if (indexSource != indexDest)
                {
                    this.ListItems.Move(indexSource, indexDest);
                }
            }
        }

        private void CommandBindingCopy_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            CopyToClipboard(false);
        }

        private void CommandBindingPaste_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            DataObject data = Clipboard.GetDataObject() as DataObject;
            if (data != null)
            {
                // The private format is checked first, so items copied from this control come back
                // with their exact HTML and not the plain-text form stored alongside it.
                if (data.GetDataPresent(DataFormatParagraphListItem))
                {
                    // Data under the private format that is not a string array is ignored, and
                    // nothing is pasted.
                    string[] html = data.GetData(DataFormatParagraphListItem) as string[];
                    if (html != null)
                    {
                        InsertItems(html);
                    }
                }
                else if (data.GetDataPresent(DataFormats.UnicodeText))
                {
                    string text = data.GetData(DataFormats.UnicodeText) as string;
                    // Each line of plain text becomes one item. An empty line, including the one
                    // after a final newline, still goes through the loop and becomes an item.
                    string[] htmls = text.Split(new char[] { '\n' });
                    if (htmls.Length > 0)
                    {
                        for (int i = 0; i < htmls.Length; i++)
                        {
                            // Removes the carriage return that remains after splitting Windows
                            // line ends only on '\n'.
                            htmls[i] = htmls[i].Replace("\r", string.Empty);
                            // A line whose second character is a tab loses its first two
                            // characters; for example "x\tText" becomes "Text". Any tabs left
                            // after that are removed and the line is trimmed.
                            if (htmls[i].Length > 2 && htmls[i][1] == '\t')
                            {
                                htmls[i] = htmls[i].Substring(2);
                            }
                            htmls[i] = htmls[i].Replace("\t", string.Empty);
                            // The cleaned line is converted to HTML, so plain text pasted in is
                            // stored in the same HTML form as items made in the editor.
                            htmls[i] = HTMLSerializer.PlainTextToHTML(htmls[i].Trim());
                        }

                        InsertItems(htmls);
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
            // Copy and cut need at least one selected item.
            e.CanExecute = this.innerListBox.SelectedItems.Count > 0;
            e.Handled = true;
        }

        private void CommandBindingPaste_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            // If the clipboard offers neither format, the query is left unhandled and CanExecute
            // keeps its default of false.
            DataObject data = Clipboard.GetDataObject() as DataObject;
            if (data != null)
            {
                if (data.GetDataPresent(DataFormatParagraphListItem) || data.GetDataPresent(DataFormats.UnicodeText))
                {
                    e.CanExecute = true;
                    e.Handled = true;
                }
            }
        }

        private void CommandBindingEdit_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = innerListBox.SelectedItem != null;
            e.Handled = true;
        }

        private void CommandBindingDelete_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = false;
            // Delete needs a non-null selection with at least one item.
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

        /// <summary>
        /// On mouse double click on an item, opens the editor for the selected item.
        /// </summary>
        private void InnerListBox_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            // A double click on empty space finds no ListBoxItem ancestor, so no editor opens.
            ListBoxItem item = NGUI.GetParent<ListBoxItem>(e.OriginalSource as DependencyObject);
            if (item != null)
            {
                EditItem();
            }
        }

        /// <summary>
        /// Allows dropping dragged items only within the same ListBox, outside the current selection.
        /// </summary>
        private void InnerListBox_DragOver(object sender, DragEventArgs e)
        {
            e.Handled = true;
            // Starts as None, so a drag that did not start in this list box, or that is over no
            // item, is refused.
            e.Effects = DragDropEffects.None;
            // Only data packed by innerListBox_Drag under the DragDataListItemHTML type is
            // accepted.
            DragDataListItemHTML data = e.Data.GetData(typeof(DragDataListItemHTML)) as DragDataListItemHTML;
            if (data != null)
            {
                if (data.InvokingControl == (ListBox)sender)
                {
                    ListBoxItem nodeItem = NGUI.GetParent<ListBoxItem>(e.OriginalSource as DependencyObject);
                    if (nodeItem != null)
                    {
                        // Hovering over an item that is itself part of the dragged selection
                        // clears the marker and leaves the effect at None.
                        if (!nodeItem.IsSelected)
                        {
                            int index = ((ListBox)sender).ItemContainerGenerator.IndexFromContainer(nodeItem);
                            // The last argument is true when the target lies after the drag's
                            // start index. Example: a drag started at index 2 gives true over
                            // index 5 and false over index 0.
                            NGUI.DrawDropMarker(this.innerListBox, nodeItem, index > data.DragIndex);
                            e.Effects = DragDropEffects.Move;
                        }
                        else
                        {
                            // We are in a ListBox part, in the range of selected items
                            NGUI.DrawDropMarker(this.innerListBox, null, false);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Moves the dragged items to the drop position.
        /// </summary>
        private void InnerListBox_Drop(object sender, DragEventArgs e)
        {
            DragDataListItemHTML data = e.Data.GetData(typeof(DragDataListItemHTML)) as DragDataListItemHTML;
            if (data != null && data.InvokingControl == (ListBox)sender)
            {
                ListBoxItem nodeItem = NGUI.GetParent<ListBoxItem>(e.OriginalSource as DependencyObject);
                if (nodeItem != null)
                {
                    int index = ((ListBox)sender).ItemContainerGenerator.IndexFromContainer(nodeItem);
                    // Reorders ListItems by moving the dragged items to the target index. The flag
                    // compares that index with the drag's start index using >=, while DragOver
                    // uses > for the marker.
                    NGUI.ApplyManualSort<ListItemHTML>(ListItems, data.DraggedItems, index, index >= data.DragIndex);

                    // Asks WPF to query every command's CanExecute again, so the move and sort
                    // commands reflect the new order without waiting for the next input.
                    CommandManager.InvalidateRequerySuggested();
                }
            }
        }

        #endregion

        #region Copy&Cut&Paste
        /// <summary>
        /// Copies the currently selected ListItemHTMLs to clipboard, as HTML in DataFormatParagraphListItem for internal use and as plain text.
        /// </summary>
        private void CopyToClipboard(bool cut)
        {
            // Selected items in the order NGUI returns them. The html array and the plain-text
            // lines are filled in that same order.
            List<ListItemHTML> items = NGUI.GetSelectedItems<ListItemHTML>(innerListBox);
            string[] html = new string[items.Count];
            System.Text.StringBuilder plain = new System.Text.StringBuilder();

            // Copy the data into the data string array
            int i = 0;
            foreach (var item in items)
            {
                html[i] = item.HTML;
                i++;
                plain.AppendLine(item.PlainText);

                if (cut)
                {
                    // Cut removes each item from ListItems while the loop walks the separate items
                    // list, so the removal does not disturb the enumeration. The clipboard is
                    // filled after the removals.
                    this.ListItems.Remove(item as ListItemHTML);
                }
            }

            // The custom HTML array and the Unicode text go into one DataObject, so a paste in
            // this control restores the exact HTML while other programs receive one plain-text
            // line per item.
            Clipboard.Clear();
            DataObject dataObj = new DataObject();
            dataObj.SetData(DataFormatParagraphListItem, html); // Custom, array of HTML strings
            dataObj.SetText(plain.ToString()); // Fallback to unicode
            Clipboard.SetDataObject(dataObj);
        }

        #endregion

        #region Edit, Add, Delete

        /// <summary>
        /// Opens the text editor for the selected item and applies the edited HTML.
        /// </summary>
        private void EditItem()
        {
            // With several items selected, only SelectedItem is edited, which is the first of the
            // selected items.
            ListItemHTML item = innerListBox.SelectedItem as ListItemHTML;
            if (item != null)
            {
                // A null result means the editor was cancelled, and the item keeps its HTML.
                string html = WindowEditText.Show(this.Session, item.HTML, false, this);
                if (html != null)
                {
                    item.HTML = html;
                }
            }
        }

        /// <summary>
        /// Opens the text editor and adds the new item to the list after the current selection.
        /// </summary>
        private void AddNewItem()
        {
            // Opens the editor on empty text; a null result adds nothing.
            string html = WindowEditText.Show(this.Session, "", false, this);
            if (html != null)
            {
                InsertItem(html);
            }
        }

        /// <summary>
        /// Inserts one new item directly after the selected item, or at the end when nothing is
        /// selected. Example: with index 2 selected, the item goes to index 3.
        /// </summary>
        private void InsertItem(string html)
        {
            ListItemHTML item = new ListItemHTML(html);
            if (innerListBox.SelectedIndex == -1)
            {
                // No item selected - add at end of list
                ListItems.Add(item);
            }
            else
            {
                // Insert after current selection
                ListItems.Insert(innerListBox.SelectedIndex + 1, item);
            }
            // Selecting the new item makes the next add go after it, so items added one after
            // another keep their order.
            innerListBox.SelectedItem = item;

            // Scroll selected item into view
            innerListBox.ScrollIntoView(innerListBox.SelectedItem);
        }

        /// <summary>
        /// Adds the items (strings containing HTML) after current selection item, all inserted items get selected.
        /// </summary>
        private void InsertItems(string[] htmls)
        {
            // The insert position must be read before UnselectAll, because clearing the selection
            // resets SelectedIndex to -1.
            int index = 0;
            if (innerListBox.SelectedIndex != -1)
            {
                // Insert after current selection
                index = innerListBox.SelectedIndex + 1;
            }
            else
            {
                // Insert at end of list
                index = ListItems.Count;
            }

            // Remove current selection, if any
            innerListBox.UnselectAll();

            foreach (string html in htmls)
            {
                // Sort in all html items as new ListItemHTMLs
                var par = new ListItemHTML(html);
                // The index advances after each insert, so pasted items keep their clipboard
                // order. Example: with index 1 selected, three items land at 2, 3 and 4, and all
                // three end up selected.
                ListItems.Insert(index, par);
                index++;

                // Select new
                innerListBox.SelectedItems.Add(par);
            }
        }

        /// <summary>
        /// Deletes the ListItemHTMLs currently selected.
        /// </summary>
        private void DeleteItems()
        {
            string confirm = "";
            // The message for a single item comes straight from the resources. For several items,
            // the resource text is formatted with the selection count as its argument.
            if (innerListBox.SelectedItems.Count == 1)
            {
                confirm = (string)FindResource("confirmDeleteSingle");
            }
            else
            {
                confirm = string.Format((string)FindResource("confirmDeleteMulti"), innerListBox.SelectedItems.Count);
            }
            MessageBoxResult mbr = MessageBox.Show(confirm, (string)FindResource("confirmDelete"), MessageBoxButton.OKCancel, MessageBoxImage.Question);
            if (mbr == MessageBoxResult.OK)
            {
                // The selection is copied into an array first, because each removal from ListItems
                // also changes SelectedItems while the loop runs.
                ListItemHTML[] remove = new ListItemHTML[innerListBox.SelectedItems.Count];
                innerListBox.SelectedItems.CopyTo(remove, 0);
                foreach (var item in remove)
                    this.ListItems.Remove(item as ListItemHTML);
            }
        }
        #endregion

        #region DragDrop

        private void innerListBox_Drag(object sender, MouseEventArgs e)
        {
            // A drag starts only when items are selected. It carries the list box, the selected
            // items and the list box's DragIndex, which DragOver and Drop compare against the
            // target.
            List<ListItemHTML> items = NGUI.GetSelectedItems<ListItemHTML>(this.innerListBox);
            if (items.Count > 0)
            {
                DataObject dataObj = new DataObject();
                dataObj.SetData(typeof(DragDataListItemHTML), new DragDataListItemHTML(this.innerListBox, items, innerListBox.DragIndex));

                // DoDragDrop blocks until the drop ends or is cancelled. The marker is cleared and
                // the list box's Dragging flag is reset only afterwards.
                DragDrop.DoDragDrop(this, dataObj, DragDropEffects.Move);
                NGUI.DrawDropMarker(this.innerListBox, null, false);
                this.innerListBox.Dragging = false;
            }
        }
        #endregion

    }

    /// <summary>
    /// Routed commands for this control. The first argument of each is its display text and the
    /// second its name; the event handlers above decide whether a command can run and what it does.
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
