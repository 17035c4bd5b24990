/*
 * Shows sum discounts sorted by their From value and lets the user add, edit and delete them
 * through routed commands and double-click. Items holds the entries, and ItemsSorted wraps it in a
 * view ordered by From ascending. New and changed entries go through WindowEditSumDiscount, which
 * receives the entry, the whole collection and the Session. A new entry joins Items only when the
 * dialog returns true.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;

namespace ZalvaRo.UI
{
    public partial class ListViewSumDiscounts : UserControl
    {
        public static readonly DependencyProperty SessionProperty = DependencyProperty.Register("Session", typeof(NGSession), typeof(ListViewSumDiscounts), new UIPropertyMetadata());

        public NGSession Session
        {
            get { return (NGSession)GetValue(SessionProperty); }
            set { SetValue(SessionProperty, value); }
        }

        public NGSumDiscounts Items { get; private set; }
        /// <summary>
        /// A view over Items sorted ascending by From. The property is named by a string, so that
        /// string must match a property on the items.
        /// </summary>
        public CollectionViewSource ItemsSorted { get; private set; }

        public ListViewSumDiscounts()
        {
            InitializeComponent();

            Items = new NGSumDiscounts();
            ItemsSorted = new CollectionViewSource() { Source = Items };
            ItemsSorted.SortDescriptions.Add(new SortDescription("From", ListSortDirection.Ascending));
        }

        private void CommandBindingAdd_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            AddItem();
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
            List<NGSumDiscount> selectedObjects = new List<NGSumDiscount>();

            // Takes a snapshot first, since removing from Items also changes SelectedItems.
            foreach (NGSumDiscount o in innerListBox.SelectedItems)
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

        private void AddItem()
        {
            NGSumDiscount obj = new NGSumDiscount();

            // The dialog edits a fresh object. Only a true result adds it; otherwise the object is
            // dropped.
            if (WindowEditSumDiscount.Show(obj, Items, Session, this))
            {
                Items.Add(obj);

                // markiere das neue Objekt in der ListBox
                innerListBox.SelectedItem = obj;
                innerListBox.ScrollIntoView(obj);
            }
        }

        private void EditItem()
        {
            NGSumDiscount obj = innerListBox.SelectedItem as NGSumDiscount;

            if (obj != null)
                if (WindowEditSumDiscount.Show(obj, Items, Session, this))
                {
                    // An edit changes the object in place, and the sorted view does not re-sort by
                    // itself, so Refresh reapplies the From order. For example, changing From from
                    // 10 to 500 moves the entry after one whose From is 100.
                    ItemsSorted.View.Refresh();
                }
        }

        private void innerListBox_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            // check whether mouse was pressed within an item
            ListBoxItem item = NGUI.GetParent<ListBoxItem>(e.OriginalSource as DependencyObject);

            // Double-clicks on empty space outside any item are ignored.
            if (item != null)
            {
                EditItem();
            }
        }
   }

    /// <summary>
    /// Only Add, Edit and Delete exist here. The list's order comes from the From sort, not from
    /// manual moves.
    /// </summary>
    public static class ListViewSumDiscountsCommands
    {
        public static readonly RoutedUICommand Add = new RoutedUICommand("Add", "Add", typeof(ListViewSumDiscountsCommands));
        public static readonly RoutedUICommand Edit = new RoutedUICommand("Edit", "Edit", typeof(ListViewSumDiscountsCommands));
        public static readonly RoutedUICommand Delete = new RoutedUICommand("Delete", "Delete", typeof(ListViewSumDiscountsCommands));
    }
}
