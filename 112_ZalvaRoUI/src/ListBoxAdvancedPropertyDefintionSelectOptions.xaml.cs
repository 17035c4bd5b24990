/*
 * Edits an ordered, observable list of select options through routed commands, a double-click and
 * drag-and-drop inside the inner list box. Items is the shared collection that all handlers
 * change. Adding and editing go through a modal dialog that receives the option and the whole
 * collection. After a confirmed add or edit, and on set-default, every other option loses its
 * default flag when the chosen one is default. Reordering is handed to NGUI helpers, and the
 * CanExecute handlers enable delete, edit, move and set-default from the list box's current
 * selection.
 */
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
namespace ZalvaRo.UI
{
    /// <summary>
    /// Interaktionslogik für ListBoxAdvancedPropertyDefintionSelectOptions.xaml
    /// </summary>
    public partial class ListBoxAdvancedPropertyDefintionSelectOptions : UserControl
    {
        /// <summary>
        /// Assigned only in the constructor (the setter is private); callers read and change its
        /// contents rather than replacing it.
        /// </summary>
        public ObservableCollection<ListBoxAdvancedPropertyDefintionSelectOption> Items { get; private set; }

        public ListBoxAdvancedPropertyDefintionSelectOptions()
        {
            InitializeComponent();
            this.Items = new ObservableCollection<ListBoxAdvancedPropertyDefintionSelectOption>();
        }

        #region Commands

        void CommandBinding_Executed(object sender, ExecutedRoutedEventArgs e)
        {
        }

        void CommandBindingAdd_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            AddItem();
        }

        void CommandBinding_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
        }

        void CommandBindingDelete_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            // Enabled for any selection of one or more items, because delete removes every
            // selected option.
            e.CanExecute = (this.innerListBox.SelectedItems.Count > 0);
        }

        void CommandBindingDelete_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            DeleteItems();
        }
        void DeleteItems()
        {
            // The selection is copied first because removing an item from Items also changes
            // SelectedItems, and changing a collection while enumerating it throws.
            var list = new System.Collections.Generic.List<ListBoxAdvancedPropertyDefintionSelectOption>();
            foreach (ListBoxAdvancedPropertyDefintionSelectOption item in this.innerListBox.SelectedItems)
                list.Add(item);

            foreach (var item in list)
                this.Items.Remove(item);
        }

        void CommandBindingEdit_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            EditItem();
        }

        void CommandBindingEdit_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            // Edit works on SelectedItem, the first selected entry, so it is enabled as soon as
            // anything is selected.
            e.CanExecute = (this.innerListBox.SelectedItem != null);
        }

        void CommandBindingMoveDown_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
 	        // Marking the query handled stops it routing further up the tree, so an outer binding
 	        // for the same command cannot change the answer.
 	        e.Handled = true;
            e.CanExecute = NGUI.CanMoveDown(this.innerListBox);
        }

        void CommandBindingMoveToBottom_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            NGUI.MoveToBottom<ListBoxAdvancedPropertyDefintionSelectOption>(this.innerListBox);
        }

        void CommandBindingMoveUp_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            e.Handled = true;
            e.CanExecute = NGUI.CanMoveUp(this.innerListBox);
        }

        void CommandBindingMoveToTop_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            NGUI.MoveToTop<ListBoxAdvancedPropertyDefintionSelectOption>(this.innerListBox);
        }

        void CommandBindingMoveDown_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            NGUI.MoveDown<ListBoxAdvancedPropertyDefintionSelectOption>(this.innerListBox);
        }

        void CommandBindingMoveUp_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            NGUI.MoveUp<ListBoxAdvancedPropertyDefintionSelectOption>(this.innerListBox);
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// A new option becomes default when the list is empty, so the first option added starts
        /// flagged; the dialog may still change that. If the dialog is cancelled the option is
        /// discarded and Items stays unchanged.
        /// </summary>
        void AddItem()
        {
            var item = new ListBoxAdvancedPropertyDefintionSelectOption();
            if (this.Items.Count == 0)
                item.IsDefault = true;
            if (WindowEditAdvancedPropertyOption.Show(item, this.Items, this))
            {
                this.Items.Add(item);
                // Selects and scrolls to the new option so the user sees where it was appended.
                this.innerListBox.SelectedItem = item;
                this.innerListBox.ScrollIntoView(item);

                // Keeps the default unique: with A as default and B, adding C as default leaves
                // only C flagged.
                if (item.IsDefault)
                    foreach (var subitem in this.Items)
                        subitem.IsDefault = subitem == item;
            }
        }
        void EditItem()
        {
            // The option is already in Items and is edited in place, so after a confirmed dialog
            // only the default rule has to be applied.
            var item = this.innerListBox.SelectedItem as ListBoxAdvancedPropertyDefintionSelectOption;
            if (item != null)
                if (WindowEditAdvancedPropertyOption.Show(item, this.Items, this))
                if (item.IsDefault)
                    foreach (var subitem in this.Items)
                        subitem.IsDefault = subitem == item;
        }
        #endregion

        #region InnerListBoxEvents
        private void innerListBox_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            // Only a double-click that starts inside a ListBoxItem opens the editor;
            // double-clicking empty space in the list does nothing.
            if (NGUI.GetParent<ListBoxItem>(e.OriginalSource as DependencyObject) != null)
                EditItem();
        }

        private void InnerListBox_DragOver(object sender, System.Windows.DragEventArgs e)
        {
            // Effects starts as None, so every early return below refuses the drop.
            e.Handled = true;
            e.Effects = DragDropEffects.None;

            //Prüfen, dass an die richtige ListBox übergeben wurde
            var draggedData = e.Data.GetData(typeof(DragDataSortManual<ListBoxAdvancedPropertyDefintionSelectOption>)) as DragDataSortManual<ListBoxAdvancedPropertyDefintionSelectOption>;
            // Accepts only drag data of this option type whose InvokingControl is this same list
            // box; data from any other list is refused.
            if (draggedData == null || draggedData.InvokingControl != sender as ListBox) return;

            var parentListBoxItem = NGUI.GetParent<ListBoxItem>(e.OriginalSource as DependencyObject);

            // Outside any item the marker is left as it was and the effect stays None.
            if (parentListBoxItem != null)
            {
                //Zeichnungsmarker einfügen
                if (!parentListBoxItem.IsSelected)
                {
                    //Index holen
                    int dropIndex = ((ListBox)sender).ItemContainerGenerator.IndexFromContainer(parentListBoxItem);

                    // The third argument is whether the target lies below the drag start: dragging
                    // from index 1 over index 3 gives true, over index 0 gives false.
                    NGUI.DrawDropMarker(this.innerListBox, parentListBoxItem, dropIndex > draggedData.DragIndex);
                    e.Effects = DragDropEffects.Move;
                }
                else //Marker entfernen
                    NGUI.DrawDropMarker(this.innerListBox, null, false);
            }
        }

        private void InnerListBox_Drop(object sender, System.Windows.DragEventArgs e)
        {
            //Prüfen, dass an die richtige ListBox übergeben wurde
            var draggedData = e.Data.GetData(typeof(DragDataSortManual<ListBoxAdvancedPropertyDefintionSelectOption>)) as DragDataSortManual<ListBoxAdvancedPropertyDefintionSelectOption>;
            // Repeats the check from DragOver, because a drop must be validated on its own.
            if (draggedData != null && draggedData.InvokingControl == sender as ListBox)
            {
                var parentListBoxItem = NGUI.GetParent<ListBoxItem>(e.OriginalSource as DependencyObject);
                int dropIndex = ((ListBox)sender).ItemContainerGenerator.IndexFromContainer(parentListBoxItem);

                // A drop on empty space, outside any item, changes nothing.
                if (parentListBoxItem != null)
                {
                    //Sortiervorgang starten
                    NGUI.ApplyManualSort<ListBoxAdvancedPropertyDefintionSelectOption>(this.Items, draggedData.DraggedItems, dropIndex, dropIndex > draggedData.DragIndex);
                }
            }
        }

        private void innerListBox_Drag(object sender, MouseEventArgs e)
        {
            // With no selected items no drag starts.
            var draggedItems = NGUI.GetSelectedItems<ListBoxAdvancedPropertyDefintionSelectOption>(this.innerListBox);

            if (draggedItems.Count > 0)
            {
                var dragData = new DataObject();
                dragData.SetData(typeof(DragDataSortManual<ListBoxAdvancedPropertyDefintionSelectOption>), new DragDataSortManual<ListBoxAdvancedPropertyDefintionSelectOption>(this.innerListBox, draggedItems, this.innerListBox.DragIndex));
                // DoDragDrop blocks until the drag ends, so the marker removal and the reset of
                // Dragging run after both a drop and a cancel.
                DragDrop.DoDragDrop(this, dragData, DragDropEffects.Move);
                //Marker entfernen
                NGUI.DrawDropMarker(this.innerListBox, null, false);
                this.innerListBox.Dragging = false;
            }
        }

		void CommandBindingSetDefault_Executed(object sender, ExecutedRoutedEventArgs e)
		{
            // Makes the selected option the only default by clearing the flag on all others.
            var item = this.innerListBox.SelectedItem as ListBoxAdvancedPropertyDefintionSelectOption;
            foreach (var subitem in this.Items)
                subitem.IsDefault = subitem == item;
		}

        void CommandBindingSetDefault_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            // Enabled only for a selected option that is not already default; the cast expects
            // every list entry to be of this option type.
            e.CanExecute = this.innerListBox.SelectedItem !=  null && !((ListBoxAdvancedPropertyDefintionSelectOption)this.innerListBox.SelectedItem).IsDefault;
        }

        #endregion
    }




    /// <summary>
    /// Routed commands served by the handlers above. A RoutedUICommand does nothing by itself: it
    /// routes through the element tree to a CommandBinding whose Executed and CanExecute handlers
    /// do the work.
    /// </summary>
    public static class ListBoxAdvancedPropertyDefintionSelectOptionsCommands
    {
        public static readonly RoutedUICommand Add = new RoutedUICommand("Add", "Add", typeof(ListBoxAdvancedPropertyDefintionSelectOptionsCommands));
        public static readonly RoutedUICommand Edit = new RoutedUICommand("Edit", "Edit", typeof(ListBoxAdvancedPropertyDefintionSelectOptionsCommands));
        public static readonly RoutedUICommand SetDefault = new RoutedUICommand("SetDefault", "SetDefault", typeof(ListBoxAdvancedPropertyDefintionSelectOptionsCommands));
        public static readonly RoutedUICommand Delete = new RoutedUICommand("Delete", "Delete", typeof(ListBoxAdvancedPropertyDefintionSelectOptionsCommands));
        public static readonly RoutedUICommand MoveToTop = new RoutedUICommand("MoveToTop", "MoveToTop", typeof(ListBoxAdvancedPropertyDefintionSelectOptionsCommands));
        public static readonly RoutedUICommand MoveUp = new RoutedUICommand("MoveUp", "MoveUp", typeof(ListBoxAdvancedPropertyDefintionSelectOptionsCommands));
        public static readonly RoutedUICommand MoveDown = new RoutedUICommand("MoveDown", "MoveDown", typeof(ListBoxAdvancedPropertyDefintionSelectOptionsCommands));
        public static readonly RoutedUICommand MoveToBottom = new RoutedUICommand("MoveToBottom", "MoveToBottom", typeof(ListBoxAdvancedPropertyDefintionSelectOptionsCommands));

    }
}  
