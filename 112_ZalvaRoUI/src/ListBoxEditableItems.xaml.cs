/*
 * Edits an ordered list of strings held in Items: adding and editing go through an item dialog,
 * deleting asks for confirmation, and items can be reordered by drag and drop or move commands, or
 * copied, cut and pasted. Dragging packs the selected strings and the start index into a
 * DragDataSortManual payload. DragOver draws the insertion marker, and Drop reorders Items through
 * NGUI.ApplyManualSort. Clipboard text holds one string per line, so items copied from one list
 * paste into another. Each command handler is enabled only by the current selection or clipboard
 * content.
 */
using System;
using System.ComponentModel;
using System.Collections.ObjectModel;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;

namespace ZalvaRo.UI
{
    public partial class ListBoxEditableItems : UserControl
    {
        public static readonly DependencyProperty ItemImageProperty = DependencyProperty.Register
        (
            "ItemImage",
            typeof(ImageSource),
            typeof(ListBoxEditableItems),
            new UIPropertyMetadata(null)
        );

        /// <summary>
        /// The default is null; the constructor gives each instance its own empty collection.
        /// </summary>
        public static readonly DependencyProperty ItemsProperty = DependencyProperty.Register
        (
            "Items",
            typeof(ObservableCollection<string>),
            typeof(ListBoxEditableItems),
            new UIPropertyMetadata(null)
        );

        [Category("Common Properties")]
        public ImageSource ItemImage
        {
            get
            {
                return (ImageSource)this.GetValue(ListBoxEditableItems.ItemImageProperty);
            }
            set
            {
                this.SetValue(ListBoxEditableItems.ItemImageProperty, value);
            }
        }

        [Category("Common Properties")]
        public ObservableCollection<string> Items
        {
            get
            {
                return (ObservableCollection<string>)this.GetValue(ListBoxEditableItems.ItemsProperty);
            }
            set
            {
                this.SetValue(ListBoxEditableItems.ItemsProperty, value);
            }
        }


        public ListBoxEditableItems()
        {
            // Items is assigned before InitializeComponent so it is already non-null while the
            // markup loads.
            this.Items = new ObservableCollection<string>();
            this.InitializeComponent();
        }

        /// <summary>
        /// Starts a drag only when something is selected. DoDragDrop blocks until the drop finishes
        /// or is cancelled, so the marker cleanup and the Dragging reset afterwards run in both
        /// cases.
        /// </summary>
        private void listBoxItems_Drag(object sender, MouseEventArgs e)
        {
            List<string> draggedItems = NGUI.GetSelectedItems<string>(this.listBoxItems);
            if (draggedItems.Count > 0)
            {
                DataObject data = new DataObject();
                // The payload is keyed by its own type, so DragOver and Drop can pick it out and
                // ignore any other drag data.
                data.SetData(typeof(DragDataSortManual<string>), new DragDataSortManual<string>(this.listBoxItems, draggedItems, this.listBoxItems.DragIndex));
                DragDrop.DoDragDrop(this, data, DragDropEffects.Move | DragDropEffects.Copy | DragDropEffects.Link);
                NGUI.DrawDropMarker(listBoxItems, null, false);
                listBoxItems.Dragging = false;
            }
        }

        private void listBoxItems_DragOver(object sender, DragEventArgs e)
        {
            // This is a necessary workaround to display the insert mark on the correct list item.
            e.Handled = true;
            // Defaults to None, so no drop is shown unless a valid target below qualifies.
            e.Effects = DragDropEffects.None;
            DragDataSortManual<string> ddata = e.Data.GetData(typeof(DragDataSortManual<string>)) as DragDataSortManual<string>;
            if (ddata != null)
            {
                // retrieve the listview item which is the receiver of the drop
                ListBoxItem targetItem = NGUI.GetParent<ListBoxItem>(e.OriginalSource as DependencyObject);
                if (targetItem != null)
                {
                    // actively announce the allowance to drop this stuff on the item we just passed
                    if (!targetItem.IsSelected)
                    {
                        int targetIndex = ((ListBox)sender).ItemContainerGenerator.IndexFromContainer(targetItem);
                        // The flag is true when the hovered item lies below the drag start: with
                        // DragIndex 2, hovering index 5 passes true and index 1 passes false.
                        NGUI.DrawDropMarker(listBoxItems, targetItem, (targetIndex > ddata.DragIndex));
                        e.Effects = DragDropEffects.Move;
                    }
                    else
                    {
                        // Hovering an item that is itself selected clears the marker and leaves
                        // the effect at None.
                        NGUI.DrawDropMarker(listBoxItems, null, false);
                    }
                }
            }
        }

        private void listBoxItems_Drop(object sender, DragEventArgs e)
        {
            // Here we have a workaround needed for better user experience. Because we want
            // to highlight the location where the item is dropped we assume that is supposed
            // to be dropped BEFORE the item we are dropping it on. This way the user
            // will see the inner border of the item will be highlited.
            DragDataSortManual<string> ddata = e.Data.GetData(typeof(DragDataSortManual<string>)) as DragDataSortManual<string>;
            if (ddata != null)
            {
                // retrieve the listview item which is the receiver of the drop
                ListBoxItem targetItem = NGUI.GetParent<ListBoxItem>(e.OriginalSource as DependencyObject);
                if (targetItem != null)
                {
                    // IndexFromContainer returns -1 when the item is not a container of this list;
                    // the check below filters that out.
                    int targetIndex = ((ListBox)sender).ItemContainerGenerator.IndexFromContainer(targetItem);

                    // target item found, move the items
                    if (targetIndex != -1)
                    {
                        // The comparison here is >=, unlike the > in DragOver, so dropping onto
                        // the start index itself passes true. With DragIndex 2, targets 2 and 4
                        // pass true and target 1 passes false.
                        NGUI.ApplyManualSort<string>(this.Items, ddata.DraggedItems, targetIndex, (targetIndex >= ddata.DragIndex));
                        // Forces commands to re-evaluate CanExecute, so the move and delete
                        // commands reflect the new order at once.
                        CommandManager.InvalidateRequerySuggested();
                        NGUI.DrawDropMarker(listBoxItems, null);
                    }
                }
            }
        }

        private void CommandBindingAdd_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            this.AddItem();
        }

        private void CommandBindingMoveDown_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            e.Handled = true;
            e.CanExecute = NGUI.CanMoveDown(this.listBoxItems);
        }

        private void CommandBindingMoveToBottom_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            NGUI.MoveToBottom<string>(this.listBoxItems);
        }

        private void CommandBindingMoveUp_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            e.Handled = true;
            e.CanExecute = NGUI.CanMoveUp(this.listBoxItems);
        }

        private void CommandBindingMoveToTop_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            NGUI.MoveToTop<string>(this.listBoxItems);
        }

        private void CommandBindingMoveDown_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            NGUI.MoveDown<string>(this.listBoxItems);
        }

        private void CommandBindingMoveUp_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            NGUI.MoveUp<string>(this.listBoxItems);
        }


        private void CommandBindingDelete_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            // The null check covers queries that arrive before the named list element is
            // available.
            e.CanExecute = (this.listBoxItems != null) && (this.listBoxItems.SelectedItems.Count > 0);
            e.Handled = true;
        }

        private void CommandBindingDelete_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            this.DeleteItems();
        }

        private void CommandBindingEdit_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            this.EditItem();
        }

        private void CommandBindingEdit_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            // Edit works on a single item, so it only needs a valid SelectedIndex.
            e.CanExecute = (this.listBoxItems != null) && (this.listBoxItems.SelectedIndex != -1);
            e.Handled = true;
        }

        private void listBoxItems_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            ListBoxItem targetItem = NGUI.GetParent<ListBoxItem>(e.OriginalSource as DependencyObject);
            if (targetItem != null)
            {
                this.EditItem();
            }
        }

        private void CommandBindingCopy_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = (this.listBoxItems != null) && (this.listBoxItems.SelectedItems.Count > 0);
            e.Handled = true;
        }

        private void CommandBindingCopy_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            this.CopyToClipboard();
        }

        private void CommandBindingCut_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            this.CopyToClipboard();
            // Cut removes the selection straight after copying, without the confirmation that
            // Delete asks for.
            this.DeleteSelection();
        }

        private void CommandBindingPaste_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            this.PasteClipboard();
        }

        private void CommandBindingPaste_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            e.Handled = true;
            // Paste is offered whenever the clipboard holds any text; duplicates are filtered out
            // only when pasting.
            e.CanExecute = Clipboard.ContainsText();
        }

        /// <summary>
        /// Opens the edit dialog on the selected string and, unless it returns null, replaces that
        /// entry in place so its position is kept; the selection is then reset to the new value.
        /// </summary>
        private void EditItem()
        {
            if (this.listBoxItems.SelectedIndex == -1)
            {
                return;
            }

            string result = ZalvaRo.UI.WindowEditItem.Show(this.Items[this.listBoxItems.SelectedIndex], this.Items, this);
            if (result != null)
            {
                this.Items[this.listBoxItems.SelectedIndex] = result;
                // Clearing first drops any other selected entries, so only the edited one stays
                // selected.
                this.listBoxItems.SelectedItems.Clear();
                this.listBoxItems.SelectedItem = result;
            }
        }

        /// <summary>
        /// Asks with the localized delete text and caption; any answer other than OK leaves the
        /// list unchanged.
        /// </summary>
        private void DeleteItems()
        {
            if (MessageBox.Show
                (
                    (string)this.FindResource("delete"),
                    (string)this.FindResource("deleteCaption"),
                    MessageBoxButton.OKCancel,
                    MessageBoxImage.Question
                ) == MessageBoxResult.OK)
            {
                this.DeleteSelection();
            }
        }

        /// <summary>
        /// Copies the selection before removing, because each removal from Items also changes
        /// SelectedItems and would disturb a loop running over it.
        /// </summary>
        private void DeleteSelection()
        {
            List<string> selectedItems = new List<string>();
            foreach (string item in this.listBoxItems.SelectedItems)
            {
                selectedItems.Add(item);
            }
            foreach (string item in selectedItems)
            {
                this.Items.Remove(item);
            }
        }

        /// <summary>
        /// A null dialog result means the dialog was cancelled; otherwise the new string is
        /// appended at the end, selected and scrolled into view.
        /// </summary>
        private void AddItem()
        {
            string result = ZalvaRo.UI.WindowEditItem.Show(null, this.Items, this);
            if (result != null)
            {
                this.Items.Add(result);
                this.listBoxItems.SelectedItem = result;
                this.listBoxItems.ScrollIntoView(result);
            }
        }

        /// <summary>
        /// Writes the selected strings one per line in SelectedItems order, with no trailing
        /// newline: "a" and "b" become "a", Environment.NewLine, "b".
        /// </summary>
        private void CopyToClipboard()
        {
            StringBuilder sb = new StringBuilder();
            foreach (string item in this.listBoxItems.SelectedItems)
            {
                if (sb.Length > 0)
                {
                    sb.AppendLine();
                }
                sb.Append(item);
            }

            Clipboard.SetText(sb.ToString(), TextDataFormat.UnicodeText);
        }

        /// <summary>
        /// Splits the text on Environment.NewLine, drops empty lines and appends only strings not
        /// already in Items. For example, lines "x", blank, "x", "y" add x once and then y, because
        /// the check also sees items added earlier in the same paste.
        /// </summary>
        private void PasteClipboard()
        {
            if (Clipboard.ContainsText())
            {
                string[] clipboardData = Clipboard.GetText().Split(new string[] { Environment.NewLine }, StringSplitOptions.RemoveEmptyEntries);
                foreach (string item in clipboardData)
                {
                    if (!this.Items.Contains(item))
                    {
                        this.Items.Add(item);
                    }
                }
            }
        }

    }


}
