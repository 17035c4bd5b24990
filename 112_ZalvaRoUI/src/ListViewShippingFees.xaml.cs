/*
 * Lists shipping fees sorted by MaxWeight and lets the user add, edit and delete them through
 * commands or by double-clicking. The control owns its NGShippingFees collection and shows it
 * through the ItemsSorted view. Adding and editing both go through WindowEditShippingFee, which
 * receives the fee, the whole collection, Session and this control.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;

namespace ZalvaRo.UI
{
    public partial class ListViewShippingFees : System.Windows.Controls.UserControl
    {
        public NGShippingFees Items { get; private set; }

        /// <summary>
        /// View over Items, set up in the constructor to sort by ascending MaxWeight.
        /// </summary>
        public CollectionViewSource ItemsSorted { get; private set; }

        public static readonly DependencyProperty SessionProperty = System.Windows.DependencyProperty.Register("Session", typeof(NGSession), typeof(ListViewShippingFees), new UIPropertyMetadata(null));
        public NGSession Session
        {
            get { return (NGSession)GetValue(SessionProperty); }
            set { SetValue(SessionProperty, value); }
        }

        public ListViewShippingFees()
        {
            InitializeComponent();
            Items = new NGShippingFees();
            ItemsSorted = new CollectionViewSource() { Source = this.Items };
            ItemsSorted.SortDescriptions.Add(new SortDescription(nameof(NGShippingFee.MaxWeight), ListSortDirection.Ascending));
        }

        void CommandBindingAdd_Executed(System.Object sender, System.Windows.Input.ExecutedRoutedEventArgs e)
        {
            AddItem();
        }

        void CommandBindingDelete_CanExecute(System.Object sender, System.Windows.Input.CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = innerListBox.SelectedItems.Count > 0;
        }

        void CommandBindingDelete_Executed(System.Object sender, System.Windows.Input.ExecutedRoutedEventArgs e)
        {
            DeleteItems();
        }

        void DeleteItems()
        {
            var items = new System.Collections.Generic.List<NGShippingFee>();
            // Selected items are copied before removal, because removing items changes
            // SelectedItems while it is being enumerated.
            foreach (NGShippingFee item in innerListBox.SelectedItems)
            {
                items.Add(item);
            }
            foreach (var item in items)
            {
                Items.Remove(item);
            }
        }

        void CommandBindingEdit_Executed(System.Object sender, System.Windows.Input.ExecutedRoutedEventArgs e)
        {
            EditItem();
        }

        void CommandBindingEdit_CanExecute(System.Object sender, System.Windows.Input.CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = innerListBox.SelectedItem != null;
        }

        void AddItem()
        {
            NGShippingFee item = new NGShippingFee();
            // The new fee joins Items only when the edit window returns true; otherwise it is
            // discarded.
            if (WindowEditShippingFee.Show(item, Items, Session, this))
            {
                Items.Add(item);
                innerListBox.SelectedItem = item;
                innerListBox.ScrollIntoView(item);
            }
        }

        void EditItem()
        {
            NGShippingFee item = innerListBox.SelectedItem as NGShippingFee;
            if (item != null)
            {
                if (WindowEditShippingFee.Show(item, Items, Session, this))
                {
                    // A sorted view does not re-sort when an item's property changes, so the
                    // refresh moves a fee whose MaxWeight was edited into its correct position.
                    ItemsSorted.View.Refresh();
                }
            }
        }

        void innerListBox_MouseDoubleClick(System.Object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            // Edits only when the double-click lands inside a row rather than on empty list space.
            // The fee edited is the current selection.
            var item = NGUI.GetParent<ListBoxItem>(e.OriginalSource as DependencyObject);
            if (item != null)
            {
                EditItem();
            }
        }
    }
}
