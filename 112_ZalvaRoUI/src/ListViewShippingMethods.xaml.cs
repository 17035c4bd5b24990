/*
 * A WPF user control for editing an ordered list of shipping methods held in NGShippingMethods,
 * with no sorted view, so reordering happens on Items or through helper methods on innerListBox.
 * Methods can be added, edited, duplicated, deleted, moved by command or by drag and drop, and
 * sorted. Add and edit open WindowEditShippingMethod with the Countries and Session dependency
 * properties, which the host sets. Dragging packs the selected methods into a DragDataSortManual
 * object, DragOver shows where they would land, and Drop hands them to Items.ApplyManualSort.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace ZalvaRo.UI
{
    /// <summary>
    /// Interaction logic for ListViewShippingMethods.xaml
    /// </summary>
    public partial class ListViewShippingMethods : UserControl
    {
        public static readonly DependencyProperty SessionProperty =
            DependencyProperty.Register("Session", typeof(NGSession), typeof(ListViewShippingMethods),
                                        new UIPropertyMetadata(null));

        /// <summary>
        /// Passed unchanged to the edit window; it stays null until the host sets or binds it.
        /// </summary>
        public static readonly DependencyProperty CountriesProperty =
            DependencyProperty.Register("Countries", typeof(NGCountries), typeof(ListViewShippingMethods),
                                        new UIPropertyMetadata(null));

        #region Public properties

        public NGSession Session
        {
            get => (NGSession)GetValue(SessionProperty);
            set => SetValue(SessionProperty, value);
        }

        public NGCountries Countries
        {
            get => (NGCountries)GetValue(CountriesProperty);
            set => SetValue(CountriesProperty, value);
        }

        public NGShippingMethods Items { get; private set; }
        #endregion

        #region Constructor

        public ListViewShippingMethods()
        {
            InitializeComponent();

            Items = new NGShippingMethods();
        }

        #endregion

        #region Data change event handling

        private void CommandBinding_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            // Default command, do nothing
        }

        private void CommandBindingAdd_Executed(object sender, ExecutedRoutedEventArgs e)
            => AddItem();

        private void CommandBinding_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
        }

        private void CommandBindingDelete_CanExecute(object sender, CanExecuteRoutedEventArgs e)
            => e.CanExecute = innerListBox.SelectedItems.Count > 0;

        private void CommandBindingDelete_Executed(object sender, ExecutedRoutedEventArgs e)
            => DeleteItems();

        private void DeleteItems()
        {
            var itemsToRemove = new System.Collections.Generic.List<NGShippingMethod>();

            foreach (NGShippingMethod c in innerListBox.SelectedItems)
            {
                itemsToRemove.Add(c);
            }

            foreach (NGShippingMethod c in itemsToRemove)
            {
                Items.Remove(c);
            }
        }

        private void CommandBindingEdit_Executed(object sender, ExecutedRoutedEventArgs e)
            => EditItem();

        private void CommandBindingEdit_CanExecute(object sender, CanExecuteRoutedEventArgs e)
            => e.CanExecute = innerListBox.SelectedItem != null;

        /// <summary>
        /// Handled is set so the query stops here and the answer comes only from
        /// innerListBox.CanMoveDown; the move-up check below works the same way.
        /// </summary>
        private void CommandBindingMoveDown_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            e.Handled = true;
            e.CanExecute = innerListBox.CanMoveDown();
        }

        private void CommandBindingMoveToBottom_Executed(object sender, ExecutedRoutedEventArgs e)
            => innerListBox.MoveToBottom<NGShippingMethod>();

        private void CommandBindingMoveUp_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            e.Handled = true;
            e.CanExecute = innerListBox.CanMoveUp();
        }

        private void CommandBindingMoveToTop_Executed(object sender, ExecutedRoutedEventArgs e)
            => innerListBox.MoveToTop<NGShippingMethod>();

        private void CommandBindingMoveDown_Executed(object sender, ExecutedRoutedEventArgs e)
            => innerListBox.MoveDown<NGShippingMethod>();
 
        private void CommandBindingMoveUp_Executed(object sender, ExecutedRoutedEventArgs e)
            => innerListBox.MoveUp<NGShippingMethod>();
       
        #endregion

        #region Private methods

        /// <summary>
        /// A new method starts with the shop's default VAT rate and is added only if the dialog
        /// returns true.
        /// </summary>
        private void AddItem()
        {
            var newItem = new NGShippingMethod() { VatRate = Session.SettingsShopController.Settings.DefaultVatRate };

            if (WindowEditShippingMethod.Show(newItem, Countries, Session, this))
            {
                Items.Add(newItem);

                innerListBox.SelectedItem = newItem;
                innerListBox.ScrollIntoView(newItem);
            }
        }

        /// <summary>
        /// Unlike AddItem, the dialog's result is not checked here: the item is edited in place and
        /// there is no sorted view to refresh.
        /// </summary>
        private void EditItem()
        {
            var item = innerListBox.SelectedItem as NGShippingMethod;

            if (item != null)
            {
                WindowEditShippingMethod.Show(item, Countries, Session, this);
            }
        }

        private void innerListBox_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            var item = NGUI.GetParent<ListBoxItem>(e.OriginalSource as DependencyObject);

            if (item != null)
            {
                EditItem();
            }
        }

        /// <summary>
        /// The effect starts as None and only becomes Move when all three checks pass: the data is
        /// this control's drag type, it was started by this same list, and the pointer is over a
        /// row that is not selected. Over a selected row the marker is cleared.
        /// </summary>
        private void InnerListBox_DragOver(object sender, DragEventArgs e)
        {
            e.Handled = true;
            e.Effects = DragDropEffects.None;

            var dragData = e.Data.GetData(typeof(DragDataSortManual<NGShippingMethod>)) as DragDataSortManual<NGShippingMethod>;

            if (dragData != null && dragData.InvokingControl == (ListView)sender)
            {
                var overItem = NGUI.GetParent<ListViewItem>(e.OriginalSource as DependencyObject);

                if (overItem != null)
                {
                    if (overItem.IsSelected)
                    {
                        innerListBox.DrawDropMarker(null);
                    }
                    else
                    {
                        var overIndex = ((ListBox)sender).ItemContainerGenerator.IndexFromContainer(overItem);

                        // The flag is true when the target row lies below the row the drag started
                        // from. For example, dragging from index 2 over index 5 gives true, and
                        // over index 1 gives false.
                        innerListBox.DrawDropMarker(overItem, overIndex > dragData.DragIndex);
                        e.Effects = DragDropEffects.Move;
                    }
                }
            }
        }

        /// <summary>
        /// The target index and the same below-the-start flag are worked out again from the drop
        /// point and passed with the dragged items to ApplyManualSort, which reorders Items.
        /// </summary>
        private void InnerListBox_Drop(object sender, DragEventArgs e)
        {
            var dragData = e.Data.GetData(typeof(DragDataSortManual<NGShippingMethod>)) as DragDataSortManual<NGShippingMethod>;

            if (dragData != null && dragData.InvokingControl == (ListView)sender)
            {
                var overItem = NGUI.GetParent<ListBoxItem>(e.OriginalSource as DependencyObject);

                if (overItem != null)
                {
                    var overIndex = ((ListBox)sender).ItemContainerGenerator.IndexFromContainer(overItem);

                    Items.ApplyManualSort(dragData.DraggedItems, overIndex, overIndex > dragData.DragIndex);
                }
            }
        }

        /// <summary>
        /// The payload is stored under the DragDataSortManual type as key, which is the key
        /// DragOver and Drop look up. It carries the list box, the selected methods and DragIndex.
        /// </summary>
        private void innerListBox_Drag(object sender, MouseEventArgs e)
        {
            var draggedItems = innerListBox.GetSelectedItems<NGShippingMethod>();

            if (draggedItems.Count > 0)
            {
                var d = new DataObject();
                d.SetData(typeof(DragDataSortManual<NGShippingMethod>), new DragDataSortManual<NGShippingMethod>(innerListBox, draggedItems, innerListBox.DragIndex));

                // DoDragDrop blocks until the drag ends, so the marker is cleared and Dragging
                // reset afterwards, whether the drop succeeded or was cancelled.
                DragDrop.DoDragDrop(this, d, DragDropEffects.Move);

                innerListBox.DrawDropMarker(null);
                innerListBox.Dragging = false;
            }
        }

        /// <summary>
        /// Reorders Items itself through NGShippingMethods.Sort, so any order made by moving or
        /// dragging is overwritten.
        /// </summary>
        private void CommandBindingSort_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            Items.Sort();
        }

        private void CommandBindingDuplicate_Executed(object sender, ExecutedRoutedEventArgs e)
            => DuplicateItems();

        /// <summary>
        /// The selected methods are gathered first, because the selection is then cleared and
        /// refilled with the copies, which would change SelectedItems while it was being
        /// enumerated. Afterwards only the new copies are selected.
        /// </summary>
        private void DuplicateItems()
        {
            var newItems = new System.Collections.Generic.List<NGShippingMethod>();

            foreach (var c in innerListBox.SelectedItems)
            {
                if (c is NGShippingMethod)
                {
                    newItems.Add(c as NGShippingMethod);
                }
            }

            // Deselect all items
            innerListBox.SelectedItems.Clear();

            // Process and copy selected items
            foreach (var newItem in newItems)
            {
                var newItem2 = newItem.Clone();

                // Resources here is the control's own dictionary, not a search through its parents
                // as FindResource does. If "copy" is missing there, the lookup gives null and the
                // caption just gains a trailing space.
                newItem2.Caption += " " + (string)Resources["copy"];
                // A fresh short local UID is assigned so the copy does not share its identity with
                // the original.
                newItem2.ObjectUID = NG.CreateLocalUIDShort();

                Items.Add(newItem2);

                innerListBox.SelectedItems.Add(newItem2);

                innerListBox.ScrollIntoView(newItem2);
            }
        }

        private void CommandBindingDuplicate_CanExecute(object sender, CanExecuteRoutedEventArgs e)
            => e.CanExecute = innerListBox.SelectedItems.Count > 0;

        #endregion

        private void InnerListBox_DragLeave(object sender, DragEventArgs e)
        {
        }
    }

    #region Command definitions

    /// <summary>
    /// Routed commands handled by this control's command bindings; each uses the same string for
    /// its text and its name.
    /// </summary>
    public static class ListViewShippingMethodsCommands
    {
        public static readonly RoutedUICommand Add = new RoutedUICommand("Add", "Add", typeof(ListViewShippingMethodsCommands));
        public static readonly RoutedUICommand Duplicate = new RoutedUICommand("Duplicate", "Duplicate", typeof(ListViewShippingMethodsCommands));
        public static readonly RoutedUICommand Edit = new RoutedUICommand("Edit", "Edit", typeof(ListViewShippingMethodsCommands));
        public static readonly RoutedUICommand Delete = new RoutedUICommand("Delete", "Delete", typeof(ListViewShippingMethodsCommands));
        public static readonly RoutedUICommand MoveToTop = new RoutedUICommand("MoveToTop", "MoveToTop", typeof(ListViewShippingMethodsCommands));
        public static readonly RoutedUICommand MoveUp = new RoutedUICommand("MoveUp", "MoveUp", typeof(ListViewShippingMethodsCommands));
        public static readonly RoutedUICommand MoveDown = new RoutedUICommand("MoveDown", "MoveDown", typeof(ListViewShippingMethodsCommands));
        public static readonly RoutedUICommand MoveToBottom = new RoutedUICommand("MoveToBottom", "MoveToBottom", typeof(ListViewShippingMethodsCommands));
        public static readonly RoutedUICommand Sort = new RoutedUICommand("Sort", "Sort", typeof(ListViewShippingMethodsCommands));
    }

    #endregion
}
