/*
 * A WPF user control that edits an ordered list of custom fields. Users add, edit, delete and
 * reorder entries through routed commands, by double-clicking an entry, or by dragging within the
 * same list. New and existing fields go through a modal editing window that also receives the
 * whole collection. Unlike the attachments list, nothing is loaded in the background: a field is
 * complete once the window accepts it.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;


namespace ZalvaRo.UI
{
    public partial class ListBoxCustomFields : UserControl
    {
        public static readonly DependencyProperty TextNoItemsProperty =
            DependencyProperty.Register("TextNoItems",
                typeof(string), typeof(ListBoxCustomFields),
                new UIPropertyMetadata(""));

        /// <summary>
        /// The setter is private, so the collection instance the control creates in its constructor
        /// stays the one it edits.
        /// </summary>
        public NGCustomFields Items { get; private set; }

        public string TextNoItems
        {
            get { return (string)GetValue(TextNoItemsProperty); }
            set { SetValue(TextNoItemsProperty, value); }
        }

        public ListBoxCustomFields()
        {
            InitializeComponent();
            Items = new NGCustomFields();
        }

        private void CommandBinding_Executed(object sender, ExecutedRoutedEventArgs e)
        {
        }

        private void CommandBindingAdd_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            this.AddItem();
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

        /// <summary>
        /// The selection is copied before removing, because each removal from Items also changes
        /// SelectedItems, the collection being enumerated.
        /// </summary>
        private void DeleteItems()
        {
            List<NGCustomField> listRemove = new List<NGCustomField>();
            foreach (NGCustomField customField in innerListBox.SelectedItems)
            {
                listRemove.Add(customField);
            }
            foreach (NGCustomField customField in listRemove)
            {
                Items.Remove(customField);
            }
        }

        private void CommandBindingEdit_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            this.EditItem();
        }

        /// <summary>
        /// Edit works on SelectedItem, so it is enabled whenever at least one entry is selected.
        /// </summary>
        private void CommandBindingEdit_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = innerListBox.SelectedItem != null;
        }

        private void CommandBindingMoveDown_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            // Handling the query here keeps it from routing further once this list has decided.
            e.Handled = true;
            e.CanExecute = NGUI.CanMoveDown(innerListBox);
        }

        private void CommandBindingMoveToBottom_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            NGUI.MoveToBottom<NGCustomField>(innerListBox);
        }

        private void CommandBindingMoveUp_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            e.Handled = true;
            e.CanExecute = NGUI.CanMoveUp(innerListBox);
        }

        private void CommandBindingMoveToTop_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            NGUI.MoveToTop<NGCustomField>(innerListBox);
        }

        private void CommandBindingMoveDown_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            NGUI.MoveDown<NGCustomField>(innerListBox);
        }

        private void CommandBindingMoveUp_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            NGUI.MoveUp<NGCustomField>(innerListBox);
        }

        /// <summary>
        /// A blank field is edited first and added only when the window returns true, so cancelling
        /// discards it and leaves Items unchanged. The accepted field is then selected and scrolled
        /// into view.
        /// </summary>
        private void AddItem()
        {
            NGCustomField customField = new NGCustomField();
            if (WindowEditCustomerField.Show(customField, Items, this))
            {
                Items.Add(customField);
                innerListBox.SelectedItem = customField;
                innerListBox.ScrollIntoView(customField);
            }
        }

        /// <summary>
        /// The selected instance is handed to the window directly, so any change it makes lands on
        /// the object already in Items. The window's return value is not used here.
        /// </summary>
        private void EditItem()
        {
            NGCustomField customField = innerListBox.SelectedItem as NGCustomField;
            if (customField != null)
            {
                WindowEditCustomerField.Show(customField, Items, this);
            }
        }

        /// <summary>
        /// A double-click on empty space below the entries finds no ListBoxItem and opens nothing.
        /// </summary>
        private void innerListBox_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            ListBoxItem listBoxItem = NGUI.GetParent<ListBoxItem>(e.OriginalSource as DependencyObject);
            if (listBoxItem != null)
            {
                this.EditItem();
            }
        }

        /// <summary>
        /// Only this list's own sort payload, dropped over an unselected entry, is shown as a Move
        /// with a marker. The marker goes before or after that entry depending on whether it lies
        /// above or below the drag start.
        /// </summary>
        private void InnerListBox_DragOver(object sender, DragEventArgs e)
        {
            e.Handled = true;
            e.Effects = DragDropEffects.None;

            DragDataSortManual<NGCustomField> data = e.Data.GetData(typeof(DragDataSortManual<NGCustomField>))
                as DragDataSortManual<NGCustomField>;

            if ((data != null) && (data.InvokingControl == (ListBox)sender))
            {
                ListBoxItem listBoxItem = NGUI.GetParent<ListBoxItem>(e.OriginalSource as DependencyObject);
                if (listBoxItem != null)
                {
                    if (!listBoxItem.IsSelected)
                    {
                        int index = ((ListBox)sender).ItemContainerGenerator.IndexFromContainer(listBoxItem);
                        NGUI.DrawDropMarker(innerListBox, listBoxItem, index > data.DragIndex);
                        e.Effects = DragDropEffects.Move;
                    }
                    else
                    {
                        NGUI.DrawDropMarker(innerListBox, null, false);
                    }
                }
            }
        }

        /// <summary>
        /// The target index and whether it lies below the drag start index tell ApplyManualSort
        /// where to reinsert the dragged fields in Items.
        /// </summary>
        private void InnerListBox_Drop(object sender, DragEventArgs e)
        {
            DragDataSortManual<NGCustomField> data = e.Data.GetData(typeof(DragDataSortManual<NGCustomField>)) as DragDataSortManual<NGCustomField>;
            if ((data != null) && (data.InvokingControl == (ListBox)sender))
            {
                ListBoxItem listBoxItem = NGUI.GetParent<ListBoxItem>(e.OriginalSource as DependencyObject);
                if (listBoxItem != null)
                {
                    int index = ((ListBox)sender).ItemContainerGenerator.IndexFromContainer(listBoxItem);
                    NGUI.ApplyManualSort(Items, data.DraggedItems, index, index > data.DragIndex);
                }
            }
        }

        /// <summary>
        /// The dragged fields and the start index travel in the data object. Because DoDragDrop
        /// blocks until the drag ends, the marker and Dragging flag are reset only afterwards.
        /// </summary>
        private void innerListBox_Drag(object sender, MouseEventArgs e)
        {
            List<NGCustomField> customFields = NGUI.GetSelectedItems<NGCustomField>(innerListBox);
            if (customFields.Count > 0)
            {
                DataObject dragData = new DataObject();
                dragData.SetData(typeof(DragDataSortManual<NGCustomField>),
                    new DragDataSortManual<NGCustomField>(innerListBox, customFields, innerListBox.DragIndex));
                DragDrop.DoDragDrop(this, dragData, DragDropEffects.Move);
                NGUI.DrawDropMarker(innerListBox, null, false);
                innerListBox.Dragging = false;
            }
        }
    }
}
