/*
 * Lets the user keep an ordered list of packaging unit names, stored as plain strings in Items.
 * Routed add, edit, delete and move commands change the list, and drag and drop within
 * innerListBox sorts it by hand. WindowEditPackagingUnit is shown with the current Items and a
 * starting text, and returns the entered string, or null when nothing should change. Strings are
 * immutable and compared by value, so an edit replaces the entry at the selected index instead of
 * changing an object. Selection, removal and scrolling all find entries by string equality.
 * Reordering and drop markers go through NGUI helpers.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace ZalvaRo.UI
{
    public partial class ListBoxPackagingUnits : UserControl
    {
        /// <summary>
        /// Created once in the constructor. The private setter means callers always modify this
        /// same collection.
        /// </summary>
        public ObservableCollection<string> Items { get; private set; }

        public ListBoxPackagingUnits()
        {
            InitializeComponent();

            Items = new ObservableCollection<string>();
        }

        private void CommandBinding_Executed(object sender, ExecutedRoutedEventArgs e)
        {

        }

        private void CommandBindingAdd_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            AddItem();
        }

        private void CommandBinding_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {

        }

        private void CommandBindingDelete_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = innerListBox.SelectedItems.Count > 0;
        }

        private void CommandBindingDelete_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            DeleteItems();
        }

        private void DeleteItems()
        {
            // The selection is copied first, because removing from Items changes SelectedItems
            // during enumeration. Remove deletes the first equal string, so with two equal entries
            // the earlier one is removed.
            List<string> selectedObjects = new List<string>();

            foreach (string o in innerListBox.SelectedItems)
                selectedObjects.Add(o);

            foreach (var o in selectedObjects)
                Items.Remove(o);
        }

        private void CommandBindingEdit_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            EditItem();
        }

        private void CommandBindingEdit_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = innerListBox.SelectedItem != null;
        }

        private void CommandBindingMoveDown_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            e.Handled = true;
            e.CanExecute = NGUI.CanMoveDown(innerListBox);
        }

        private void CommandBindingMoveToBottom_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            NGUI.MoveToBottom<string>(innerListBox);
        }

        private void CommandBindingMoveUp_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            e.Handled = true;
            e.CanExecute = NGUI.CanMoveUp(innerListBox);
        }

        private void CommandBindingMoveToTop_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            NGUI.MoveToTop<string>(innerListBox);
        }

        private void CommandBindingMoveDown_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            NGUI.MoveDown<string>(innerListBox);
        }

        private void CommandBindingMoveUp_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            NGUI.MoveUp<string>(innerListBox);
        }

        private void AddItem()
        {
            // An empty string opens the dialog blank. A null result means nothing is added.
            string packagingUnit = WindowEditPackagingUnit.Show(Items, "", this);

            if (packagingUnit != null)
            {
                Items.Add(packagingUnit);

                // markiere das neue Objekt in der ListBox
                innerListBox.SelectedItem = packagingUnit;
                innerListBox.ScrollIntoView(packagingUnit);
            }
        }

        private void EditItem()
        {
            // The as-cast yields null when nothing is selected, and then the edit is skipped.
            string packagingUnit = innerListBox.SelectedItem as string;

            if (packagingUnit != null)
            {
                string packagingUnitNew = WindowEditPackagingUnit.Show(Items, packagingUnit, this);

                // Skips cancelled dialogs (null) and unchanged text, so a no-op edit raises no
                // replace notification.
                if (packagingUnitNew != null && packagingUnitNew != packagingUnit)
                {
                    // Assigning at SelectedIndex replaces the entry without moving it. For
                    // example, changing entry 2 from Box to Crate leaves entries 0, 1 and 3 where
                    // they were.
                    Items[innerListBox.SelectedIndex] = packagingUnitNew;
    
                    // markiere das geänderte Objekt in der ListBox
                    innerListBox.SelectedItem = packagingUnitNew;
                    innerListBox.ScrollIntoView(packagingUnitNew);
                }
            }
        }

        private void innerListBox_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            // check whether mouse was pressed within an item
            ListBoxItem item = NGUI.GetParent<ListBoxItem>(e.OriginalSource as DependencyObject);

            if (item != null)
            {
                EditItem();
            }
        }

        private void InnerListBox_DragOver(object sender, DragEventArgs e)
        {
            e.Handled = true;
            // Defaults to no effect, so only a valid reorder over an unselected item shows the
            // move cursor.
            e.Effects = DragDropEffects.None;

            // Only a payload of exactly this generic type is found; anything else yields null and
            // is ignored.
            DragDataSortManual<string> dragData = e.Data.GetData(typeof(DragDataSortManual<string>)) as DragDataSortManual<string>;

            if ((dragData != null) && (dragData.InvokingControl == (ListBox)sender)) // nur innerhalb der gleichen ListBox sortieren
            {
                ListBoxItem item = NGUI.GetParent<ListBoxItem>(e.OriginalSource as DependencyObject);

                if (item != null)
                {
                    if (!item.IsSelected)
                    {
                        int itemIndex = ((ListBox)sender).ItemContainerGenerator.IndexFromContainer(item);
                        // The marker goes after the target when its index exceeds DragIndex, and
                        // before it otherwise. Dragging from 0 onto 3 draws it after item 3.
                        NGUI.DrawDropMarker(innerListBox, item, (itemIndex > dragData.DragIndex));
                        e.Effects = DragDropEffects.Move;
                    }
                    else
                    {
                        NGUI.DrawDropMarker(innerListBox, null, false);
                    }
                }
            }
        }

        private void InnerListBox_Drop(object sender, DragEventArgs e)
        {
            DragDataSortManual<string> dragData = e.Data.GetData(typeof(DragDataSortManual<string>)) as DragDataSortManual<string>;

            if ((dragData != null) && (dragData.InvokingControl == (ListBox)sender))
            {
                ListBoxItem item = NGUI.GetParent<ListBoxItem>(e.OriginalSource as DependencyObject);
                int itemIndex = ((ListBox)sender).ItemContainerGenerator.IndexFromContainer(item);

                if (item != null)
                {
                    // The dragged strings are reinserted at the target index: after it for a
                    // downward drag, before it for an upward one, using the same comparison as
                    // DragOver.
                    NGUI.ApplyManualSort<string>(Items, dragData.DraggedItems, itemIndex, itemIndex > dragData.DragIndex);
                }
            }
        }

        private void innerListBox_Drag(object sender, MouseEventArgs e)
        {
            // Only selected entries are carried. An empty selection starts no drag.
            List<string> data = NGUI.GetSelectedItems<string>(innerListBox);

            if (data.Count > 0)
            {
                DataObject dataObject = new DataObject();
                dataObject.SetData(typeof(DragDataSortManual<string>), new DragDataSortManual<string>(innerListBox, data, innerListBox.DragIndex));
                // DoDragDrop blocks until the drag ends, so the cleanup below runs afterwards in
                // every case.
                DragDrop.DoDragDrop(this, dataObject, DragDropEffects.Move);
                NGUI.DrawDropMarker(innerListBox, null, false);
                innerListBox.Dragging = false;
            }
        }
    }

    /// <summary>
    /// Static routed commands. Each uses its name as display text, with this class as owner type.
    /// </summary>
    public static class ListBoxPackagingUnitsCommands
    {
        public static readonly RoutedUICommand Add = new RoutedUICommand("Add", "Add", typeof(ListBoxPackagingUnitsCommands));
        public static readonly RoutedUICommand Edit = new RoutedUICommand("Edit", "Edit", typeof(ListBoxPackagingUnitsCommands));
        public static readonly RoutedUICommand Delete = new RoutedUICommand("Delete", "Delete", typeof(ListBoxPackagingUnitsCommands));

        public static readonly RoutedUICommand MoveToTop = new RoutedUICommand("MoveToTop", "MoveToTop", typeof(ListBoxPackagingUnitsCommands));
        public static readonly RoutedUICommand MoveUp = new RoutedUICommand("MoveUp", "MoveUp", typeof(ListBoxPackagingUnitsCommands));
        public static readonly RoutedUICommand MoveDown = new RoutedUICommand("MoveDown", "MoveDown", typeof(ListBoxPackagingUnitsCommands));
        public static readonly RoutedUICommand MoveToBottom = new RoutedUICommand("MoveToBottom", "MoveToBottom", typeof(ListBoxPackagingUnitsCommands));
    }
}
