/*
 * Lets the user keep an ordered list of advanced property definition categories in Items. Routed
 * commands add, edit, delete and reorder entries, and drag and drop inside innerListBox reorders
 * them by hand. Add and Edit open WindowEditAdvancedPropertyCategory with the entry, the whole
 * collection and the Session, and a new entry joins Items only if that dialog returns true.
 * Reordering and drop markers go through NGUI helpers working on innerListBox. The drag data
 * records its source control, so drops that started in another list are refused. The companion
 * static class supplies the routed command objects.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace ZalvaRo.UI
{
    public partial class ListBoxAdvancedPropertyDefintionCategories : UserControl
    {
        /// <summary>
        /// Registered with empty metadata, so Session is null until a parent sets or binds it. Here
        /// it is only passed on to the edit dialog.
        /// </summary>
        public static readonly DependencyProperty SessionProperty = DependencyProperty.Register("Session", typeof(NGSession), typeof(ListBoxAdvancedPropertyDefintionCategories), new UIPropertyMetadata());

        public NGSession Session
        {
            get { return (NGSession)GetValue(SessionProperty); }
            set { SetValue(SessionProperty, value); }
        }

        /// <summary>
        /// Created once in the constructor and never replaced, because the setter is private.
        /// Callers therefore add to and remove from this same instance.
        /// </summary>
        public NGAdvancedPropertyDefinitionCategories Items { get; private set; }

        public ListBoxAdvancedPropertyDefintionCategories()
        {
            InitializeComponent();
            
            Items = new NGAdvancedPropertyDefinitionCategories();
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
            // Delete handles multi-selection, so it is enabled as soon as one or more entries are
            // selected.
            e.CanExecute = innerListBox.SelectedItems.Count > 0;
        }

        private void CommandBindingDelete_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            DeleteItems();
        }

        private void DeleteItems()
        {
            // The selection is copied first. Removing an entry from Items also drops it from
            // SelectedItems, and changing that collection while enumerating it would throw.
            List<NGAdvancedPropertyDefinitionCategory> selectedObjects = new List<NGAdvancedPropertyDefinitionCategory>();

            foreach (NGAdvancedPropertyDefinitionCategory o in innerListBox.SelectedItems)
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
            // Edit works on a single entry, the one in SelectedItem, so only whether it is present
            // matters.
            e.CanExecute = innerListBox.SelectedItem != null;
        }

        private void CommandBindingMoveDown_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            // Marking the query handled stops it from routing further up, so no outer handler can
            // change this answer for the same command.
            e.Handled = true;
            e.CanExecute = NGUI.CanMoveDown(innerListBox);
        }

        private void CommandBindingMoveToBottom_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            NGUI.MoveToBottom<NGAdvancedPropertyDefinitionCategory>(innerListBox);
        }

        private void CommandBindingMoveUp_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            e.Handled = true;
            e.CanExecute = NGUI.CanMoveUp(innerListBox);
        }

        private void CommandBindingMoveToTop_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            NGUI.MoveToTop<NGAdvancedPropertyDefinitionCategory>(innerListBox);
        }

        private void CommandBindingMoveDown_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            NGUI.MoveDown<NGAdvancedPropertyDefinitionCategory>(innerListBox);
        }

        private void CommandBindingMoveUp_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            NGUI.MoveUp<NGAdvancedPropertyDefinitionCategory>(innerListBox);
        }

        private void AddItem()
        {
            // The new category gets its Id before the dialog sees it. It is not yet part of Items
            // while the dialog is open.
            NGAdvancedPropertyDefinitionCategory definition = new NGAdvancedPropertyDefinitionCategory();
            definition.Id = NG.CreateLocalUIDShort();

            if (WindowEditAdvancedPropertyCategory.Show(definition, Items, Session, this))
            {
                // Runs only when the dialog reports success. A cancelled dialog leaves Items
                // untouched, and the new object is discarded.
                Items.Add(definition);

                // markiere das neue Objekt in der ListBox
                innerListBox.SelectedItem = definition;
                innerListBox.ScrollIntoView(definition);
            }
        }

        private void EditItem()
        {
            // The dialog edits the selected object in place, so its return value needs no handling
            // here.
            NGAdvancedPropertyDefinitionCategory definition = innerListBox.SelectedItem as NGAdvancedPropertyDefinitionCategory;

            if (definition != null)
                WindowEditAdvancedPropertyCategory.Show(definition, Items, Session, this);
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
            // Starting from None means any case that is not a valid reorder shows the no-drop
            // cursor.
            e.Effects = DragDropEffects.None;

            // Drag data is looked up by its exact generic type, so a payload of any other type
            // yields null and is rejected.
            DragDataSortManual<NGAdvancedPropertyDefinitionCategory> dragData = e.Data.GetData(typeof(DragDataSortManual<NGAdvancedPropertyDefinitionCategory>)) as DragDataSortManual<NGAdvancedPropertyDefinitionCategory>;

            if ((dragData != null) && (dragData.InvokingControl == (ListBox)sender)) // nur innerhalb der gleichen ListBox sortieren
            {
                ListBoxItem item = NGUI.GetParent<ListBoxItem>(e.OriginalSource as DependencyObject);

                if (item != null)
                {
                    // An item that is itself selected is part of the dragged set, so hovering over
                    // it clears the marker and keeps the None effect.
                    if (!item.IsSelected)
                    {
                        int itemIndex = ((ListBox)sender).ItemContainerGenerator.IndexFromContainer(item);
                        // The marker goes after the target when the target lies below the drag
                        // start, and before it otherwise. Dragging from index 1 onto index 4
                        // passes true; dragging from 4 onto 1 passes false.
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
            DragDataSortManual<NGAdvancedPropertyDefinitionCategory> dragData = e.Data.GetData(typeof(DragDataSortManual<NGAdvancedPropertyDefinitionCategory>)) as DragDataSortManual<NGAdvancedPropertyDefinitionCategory>;

            if ((dragData != null) && (dragData.InvokingControl == (ListBox)sender))
            {
                ListBoxItem item = NGUI.GetParent<ListBoxItem>(e.OriginalSource as DependencyObject);
                int itemIndex = ((ListBox)sender).ItemContainerGenerator.IndexFromContainer(item);

                if (item != null)
                {
                    // The same below-start comparison as in DragOver decides whether the dragged
                    // entries land after or before the target index.
                    NGUI.ApplyManualSort<NGAdvancedPropertyDefinitionCategory>(Items, dragData.DraggedItems, itemIndex, itemIndex > dragData.DragIndex);
                }
            }
        }

        private void innerListBox_Drag(object sender, MouseEventArgs e)
        {
            // Only the currently selected entries are dragged. With nothing selected, no drag
            // starts.
            List<NGAdvancedPropertyDefinitionCategory> data = NGUI.GetSelectedItems<NGAdvancedPropertyDefinitionCategory>(innerListBox);

            if (data.Count > 0)
            {
                DataObject dataObject = new DataObject();
                // The payload records innerListBox as the invoking control, along with its
                // DragIndex. DragOver and Drop compare against both.
                dataObject.SetData(typeof(DragDataSortManual<NGAdvancedPropertyDefinitionCategory>), new DragDataSortManual<NGAdvancedPropertyDefinitionCategory>(innerListBox, data, innerListBox.DragIndex));
                // DoDragDrop returns only once the drag has ended, so the marker is cleared and
                // Dragging is reset after every drag, whether it was dropped or cancelled.
                DragDrop.DoDragDrop(this, dataObject, DragDropEffects.Move);
                NGUI.DrawDropMarker(innerListBox, null, false);
                innerListBox.Dragging = false;
            }
        }
    }

    /// <summary>
    /// Static routed commands. Each one passes its name as both text and name, with this class as
    /// owner type.
    /// </summary>
    public static class ListBoxAdvancedPropertyDefintionCategoriesCommands
    {
        public static readonly RoutedUICommand Add = new RoutedUICommand("Add", "Add", typeof(ListBoxAdvancedPropertyDefintionCategoriesCommands));
        public static readonly RoutedUICommand Edit = new RoutedUICommand("Edit", "Edit", typeof(ListBoxAdvancedPropertyDefintionCategoriesCommands));
        public static readonly RoutedUICommand Delete = new RoutedUICommand("Delete", "Delete", typeof(ListBoxAdvancedPropertyDefintionCategoriesCommands));

        public static readonly RoutedUICommand MoveToTop = new RoutedUICommand("MoveToTop", "MoveToTop", typeof(ListBoxAdvancedPropertyDefintionCategoriesCommands));
        public static readonly RoutedUICommand MoveUp = new RoutedUICommand("MoveUp", "MoveUp", typeof(ListBoxAdvancedPropertyDefintionCategoriesCommands));
        public static readonly RoutedUICommand MoveDown = new RoutedUICommand("MoveDown", "MoveDown", typeof(ListBoxAdvancedPropertyDefintionCategoriesCommands));
        public static readonly RoutedUICommand MoveToBottom = new RoutedUICommand("MoveToBottom", "MoveToBottom", typeof(ListBoxAdvancedPropertyDefintionCategoriesCommands));
    }
}
