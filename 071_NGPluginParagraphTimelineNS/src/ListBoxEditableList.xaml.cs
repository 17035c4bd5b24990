/*
 * An editable WPF list of timeline paragraph items that keeps the `ListItems` collection in step
 * with an inner list box. Routed commands for edit, add, delete, move, copy, cut, paste and
 * left/right arrange are each handled here. Most handlers pass work to a few helpers that change
 * `ListItems` and then reset the inner list box's selection. The clipboard carries each item's
 * string form under a private format, and paste rebuilds items from those strings. Drag-and-drop
 * carries the selected items and the drag start index, and drops are accepted only from the same
 * list box.
 */
using ZalvaRo.UI;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using Microsoft.Win32;
using System.Windows.Controls.Primitives;

namespace NGPluginParagraphTimelineNS
{
    /// <summary>
    /// Interaction logic for ListBoxEditableList.xaml
    /// </summary>
    public partial class ListBoxEditableList : UserControl
    {
        /// <summary>
        /// Copy and cut write a string array under this format name, and paste and its CanExecute
        /// only react when data in this format is present, so every side must use the same name.
        /// </summary>
        const string DataFormatParagraphTimlineItem = "w2dng.paragraphtimeline.item";

        public ListBoxEditableList()
        {
            // The metadata default for `ListItems` is null, so each instance gets its own
            // collection here; a collection placed in the metadata default would be shared by
            // every instance.
            ListItems = new ObservableCollection<ListItemTimeline>();
            InitializeComponent();
        }

        /// <summary>
        /// Because this is a dependency property, the collection can be replaced from outside, and
        /// every handler below then works on the new collection.
        /// </summary>
        public static readonly DependencyProperty ListItemsProperty =
            DependencyProperty.Register(nameof(ListItems), typeof(ObservableCollection<ListItemTimeline>),
            typeof(ListBoxEditableList), new UIPropertyMetadata(null));
        [System.ComponentModel.Category("Common Properties")]
        public ObservableCollection<ListItemTimeline> ListItems
        {
            get { return (ObservableCollection<ListItemTimeline>)GetValue(ListItemsProperty); }
            set { SetValue(ListItemsProperty, value); }
        }

        public static readonly DependencyProperty ColumnsProperty =
            DependencyProperty.Register(nameof(Columns), typeof(int),
            typeof(ListBoxEditableList), new UIPropertyMetadata(2));
        public int Columns
        {
            get { return (int)GetValue(ColumnsProperty); }
            set { SetValue(ColumnsProperty, value); }
        }

        #region "Common properties"

        public static readonly DependencyProperty ColorDarkProperty =
            DependencyProperty.Register(nameof(ColorDark), typeof(Color),
            typeof(ListBoxEditableList), new UIPropertyMetadata(Colors.Black));
        [System.ComponentModel.Category("Common Properties")]
        public Color ColorDark
        {
            get { return (Color)GetValue(ColorDarkProperty); }
            set { SetValue(ColorDarkProperty, value); }
        }
        public static readonly DependencyProperty AnimateProperty =
            DependencyProperty.Register(nameof(Animate), typeof(bool),
            typeof(ListBoxEditableList), new UIPropertyMetadata(false));
        [System.ComponentModel.Category("Common Properties")]
        public bool Animate
        {
            get { return (bool)GetValue(AnimateProperty); }
            set { SetValue(AnimateProperty, value); }
        }
        public static readonly DependencyProperty ColorBrightProperty =
            DependencyProperty.Register(nameof(ColorBright), typeof(Color),
            typeof(ListBoxEditableList), new UIPropertyMetadata(Colors.White));
        [System.ComponentModel.Category("Common Properties")]
        public Color ColorBright
        {
            get { return (Color)GetValue(ColorBrightProperty); }
            set { SetValue(ColorBrightProperty, value); }
        }
        public static readonly DependencyProperty SessionProperty =
            DependencyProperty.Register(nameof(Session), typeof(ZalvaRo.NGSession),
            typeof(ListBoxEditableList), new UIPropertyMetadata(null));
        [System.ComponentModel.Category("Common Properties")]
        public ZalvaRo.NGSession Session
        {
            get { return (ZalvaRo.NGSession)GetValue(SessionProperty); }
            set { SetValue(SessionProperty, value); }
        }

        #endregion


        #region Command Bindings
        /// <summary>
        /// Marking the query handled stops it routing further, so the inner list box alone decides
        /// whether the move is possible.
        /// </summary>
        private void CommandBindingMoveUp_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            e.Handled = true;
            e.CanExecute = innerListBox.CanMoveUp();
        }
        private void CommandBindingMoveDown_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            e.Handled = true;
            e.CanExecute = innerListBox.CanMoveDown();
        }
        private void CommandBindingMoveUp_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            innerListBox.MoveUp<ListItemTimeline>();
        }
        private void CommandBindingMoveDown_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            innerListBox.MoveDown<ListItemTimeline>();
        }
        private void CommandBindingMoveToTop_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            innerListBox.MoveToTop<ListItemTimeline>();
        }
        private void CommandBindingMoveToBottom_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            innerListBox.MoveToBottom<ListItemTimeline>();
        }

        private void CommandBindingCopy_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            CopyToClipboard(false);
        }
        private void CommandBindingPaste_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            // Only a real `DataObject` holding this format is used, and the payload must be a
            // string array or nothing is inserted.
            DataObject dataObject = Clipboard.GetDataObject() as DataObject;
            if (dataObject != null && dataObject.GetDataPresent(DataFormatParagraphTimlineItem))
            {
                string[] arrayHtmls = dataObject.GetData(DataFormatParagraphTimlineItem) as string[];
                if (arrayHtmls != null)
                    InsertItems(arrayHtmls);
            }
        }

        private void CommandBindingCut_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            CopyToClipboard(true);
        }

        private void CommandBindingCopyCut_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = innerListBox.SelectedItems.Count > 0;
            e.Handled = true;
        }
        /// <summary>
        /// When the format is absent the event is left unhandled with `CanExecute` at its default
        /// of false, so the query can still route to other handlers.
        /// </summary>
        private void CommandBindingPaste_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            DataObject dataObject = Clipboard.GetDataObject() as DataObject;
            if (dataObject != null && dataObject.GetDataPresent(DataFormatParagraphTimlineItem))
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
        /// <summary>
        /// Delete is enabled as soon as at least one item is selected; a null selection collection
        /// counts the same as an empty one.
        /// </summary>
        private void CommandBindingDelete_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = false;
            if (innerListBox.SelectedItems != null && innerListBox.SelectedItems.Count > 0)
            { e.CanExecute = true; }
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



        /// <summary>
        /// Editing happens only when the double-click lands inside a list item, so double-clicking
        /// empty space in the list does nothing.
        /// </summary>
        private void InnerListBox_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            var item = (e.OriginalSource as DependencyObject).GetParent<ListBoxItem>();
            if (item != null)
                EditItem();
        }


        /// <summary>
        /// The effect starts at `None`, so drags from other sources, and hovering over an already
        /// selected item, show no drop. The marker flag is whether the target lies after the drag
        /// start. For example, with `DragIndex` 2, hovering over index 5 passes true and hovering
        /// over index 1 passes false.
        /// </summary>
        private void InnerListBox_DragOver(object sender, DragEventArgs e)
        {
            DragDataListItemHTML control = (e.Data.GetData(typeof(DragDataListItemHTML))) as DragDataListItemHTML;
            e.Handled = true;
            e.Effects = DragDropEffects.None;
            if (control != null && control.InvokingControl == (ListBox)sender)
            {
                ListBoxItem item = (e.OriginalSource as DependencyObject).GetParent<ListBoxItem>();
                if (item != null)
                {
                    if (!item.IsSelected)
                    {
                        int index = ((ListBox)sender).ItemContainerGenerator.IndexFromContainer(item);
                        innerListBox.DrawDropMarker(item, index > control.DragIndex);
                        e.Effects = DragDropEffects.Move;
                    }
                    else
                        innerListBox.DrawDropMarker(null);
                }
            }

        }

        /// <summary>
        /// The same-source check from DragOver is repeated here. The target index, the dragged
        /// items and an "after start" flag go to `ApplyManualSort`. This flag uses `&gt;=`, so a
        /// target equal to the drag index counts as after, unlike the marker in DragOver.
        /// </summary>
        private void InnerListBox_Drop(object sender, DragEventArgs e)
        {
            DragDataListItemHTML control = (e.Data.GetData(typeof(DragDataListItemHTML))) as DragDataListItemHTML;
            if (control != null && control.InvokingControl == (ListBox)sender)
            {
                ListBoxItem item = (e.OriginalSource as DependencyObject).GetParent<ListBoxItem>();
                if (item != null)
                {
                    var visualParent = ((ListBox)sender).ItemContainerGenerator.IndexFromContainer(item);

                    ListItems.ApplyManualSort(control.DraggedItems, visualParent, visualParent >= control.DragIndex);

                    // Forces move, copy and delete command states to be re-queried, since the
                    // reorder changes what is possible.
                    CommandManager.InvalidateRequerySuggested();
                }
            }
        }


        #region "Basic Commands"

        /// <summary>
        /// Serialises the selected items with `ToString` into an array, in the order
        /// `GetSelectedItems` returns them. When cutting, each item is also removed from
        /// `ListItems` as it is serialised. The clipboard is cleared before the new data object is
        /// set.
        /// </summary>
        private void CopyToClipboard(bool cut)
        {
            var items = innerListBox.GetSelectedItems<ListItemTimeline>();
            string[] htmls = new string[items.Count];
            int pos = 0;
            foreach (var item in items)
            {
                htmls[pos] = item.ToString();
                pos++;

                if (cut)
                    ListItems.Remove(item);
            }

            Clipboard.Clear();

            DataObject dataObject = new DataObject();
            dataObject.SetData(DataFormatParagraphTimlineItem, htmls);
            Clipboard.SetDataObject(dataObject);


        }

        /// <summary>
        /// Opens the edit window on the single selected item. Unlike AddNewItem, the dialog's
        /// return value is not used here.
        /// </summary>
        void EditItem()
        {
            ListItemTimeline currentHTMLItem = innerListBox.SelectedItem as ListItemTimeline;
            if (currentHTMLItem != null)
            {
                WindowEditItem.Show(Session, currentHTMLItem, this);
            }
        }

        /// <summary>
        /// The new item is inserted only when the dialog returns true, so a cancelled dialog
        /// discards it.
        /// </summary>
        void AddNewItem()
        {
            ListItemTimeline item = new ListItemTimeline();
            if (WindowEditItem.Show(Session, item, this))
                InsertItem(item);
        }

        /// <summary>
        /// Inserts just after the current selection, or at the end when nothing is selected. For
        /// example, with index 3 selected the item goes to index 4. It is then selected and
        /// scrolled into view.
        /// </summary>
        void InsertItem(ListItemTimeline item)
        {
            if (innerListBox.SelectedIndex == -1)
                this.ListItems.Add(item);
            else
                this.ListItems.Insert(innerListBox.SelectedIndex + 1, item);

            innerListBox.SelectedItem = item;
            innerListBox.ScrollIntoView(innerListBox.SelectedItem);
        }

        /// <summary>
        /// Pasted items go in one contiguous block in clipboard order, starting after the selection
        /// or at the end. For example, with index 1 selected and three strings, the new items land
        /// at indices 2, 3 and 4.
        /// </summary>
        void InsertItems(string[] htmls)
        {
            int pos = 0;
            // The insert position is read before UnselectAll below, because that call resets
            // `SelectedIndex` to -1.
            if (innerListBox.SelectedIndex != -1)
                pos = innerListBox.SelectedIndex + 1;
            else
                pos = this.ListItems.Count;

            // Clearing the selection first leaves only the pasted items selected when the loop
            // ends.
            innerListBox.UnselectAll();
            foreach (var html in htmls)
            {
                ListItemTimeline newItem = new ListItemTimeline(html);

                this.ListItems.Insert(pos, newItem);
                pos++;

                innerListBox.SelectedItems.Add(newItem);
            }
        }

        /// <summary>
        /// Asks for confirmation using a singular or plural resource string. The plural one
        /// receives the selected count as format argument 0. Items are removed only when the user
        /// confirms with OK.
        /// </summary>
        void DeleteItems()
        {
            string confirmString = "";
            if (innerListBox.SelectedItems.Count == 1)
            {
                confirmString = (string)FindResource("confirmDeleteSingle");
            }
            else
            {
                confirmString = string.Format((string)FindResource("confirmDeleteMulti"), innerListBox.SelectedItems.Count);
            }
            MessageBoxResult result =
                MessageBox.Show(confirmString, (string)FindResource("confirmDelete"), MessageBoxButton.OKCancel, MessageBoxImage.Question);
            if (result == MessageBoxResult.OK)
            {
                // The selection is copied to an array first, because removing items from
                // `ListItems` also drops them from `SelectedItems` while the loop would still be
                // walking it.
                ListItemTimeline[] items = new ListItemTimeline[innerListBox.SelectedItems.Count];
                innerListBox.SelectedItems.CopyTo(items, 0);
                foreach (var item in items)
                    ListItems.Remove(item);
            }
        }


        #endregion


        /// <summary>
        /// Starts a move drag carrying the list box, the selected items and the inner list box's
        /// `DragIndex`, which DragOver and Drop compare against. `DoDragDrop` blocks until the drag
        /// ends, so the marker and the `Dragging` flag are reset only after the drop or cancel.
        /// </summary>
        private void innerListBox_Drag(object sender, MouseEventArgs e)
        {
            var draggedItems = innerListBox.GetSelectedItems<ListItemTimeline>();
            if (draggedItems.Count > 0)
            {
                DataObject data = new DataObject();
                data.SetData(typeof(DragDataListItemHTML),
                    new DragDataListItemHTML(innerListBox, draggedItems, innerListBox.DragIndex));
                DragDrop.DoDragDrop(this, data, DragDropEffects.Move);
                innerListBox.DrawDropMarker(null);
                innerListBox.Dragging = false; //failsafe
            }
        }

        #region Arrange

        /// <summary>
        /// Arrange is enabled only while at least one item is selected.
        /// </summary>
        private void CommandBindingArrange_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = false;
            if (innerListBox.SelectedItems.Count > 0)
                e.CanExecute = true;
            e.Handled = true;
        }


        /// <summary>
        /// "Left" or "Right" puts every selected item on that side. "LeftRight" and "RightLeft"
        /// alternate, starting with the first named side, so "RightLeft" with three items gives
        /// Right, Left, Right. Any other parameter, including null, sets every item to Left.
        /// </summary>
        private void CommandBindingArrange_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            string param = (string)e.Parameter;
            ListItemTimeline.Positions currentPosition = ListItemTimeline.Positions.Left;
            if (param == "Right" || param == "RightLeft")
                currentPosition = ListItemTimeline.Positions.Right;

            foreach (ListItemTimeline item in innerListBox.GetSelectedItems<ListItemTimeline>())
            {
                item.Position = currentPosition;
                if (param == "RightLeft" || param == "LeftRight")
                {
                    currentPosition = currentPosition == ListItemTimeline.Positions.Left ? ListItemTimeline.Positions.Right : ListItemTimeline.Positions.Left;

                }

            }
        }


        #endregion


    }

    /// <summary>
    /// Routed commands handled by the control's command bindings; each takes a display text, a
    /// command name and this owner type.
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
        public static readonly RoutedUICommand Arrange = new RoutedUICommand("Arrange", "Arrange", typeof(ListBoxEditableListCommands));

    }



    public class KeyValuePairIntString
    {
        public int Key { get; set; }
        public string Value { get; set; }
    }

}
