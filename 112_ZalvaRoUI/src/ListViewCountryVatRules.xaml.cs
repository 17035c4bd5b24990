/*
 * A WPF user control for editing country VAT rules, held in an NGCountryVatRules collection and
 * shown through a view sorted by VatRateIn in descending order. Add, edit and delete arrive as
 * routed commands from ListViewCountryVatRulesCommands, and add and edit use
 * WindowEditCountryVatRule. A new rule is given the first shop VAT rate that no existing rule uses
 * yet. The control keeps no file load or save of its own.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace ZalvaRo.UI
{
    /// <summary>
    /// Interaction logic for ListViewCountryVatRules.xaml
    /// </summary>
    public partial class ListViewCountryVatRules : UserControl
    {
        /// <summary>
        /// Dependency property for the host to bind; it must point to a session with shop settings
        /// before Add is used, because AddItem reads VatRates through it.
        /// </summary>
        public static readonly DependencyProperty SessionProperty =
            DependencyProperty.Register("Session", typeof(NGSession), typeof(ListViewCountryVatRules),
                                        new UIPropertyMetadata(null));

        #region Public properties

        public NGSession Session
        {
            get => (NGSession)GetValue(SessionProperty);
            set => SetValue(SessionProperty, value);
        }

        public NGCountryVatRules Items { get; private set; }

        public System.Windows.Data.CollectionViewSource ItemsSorted { get; private set; }
        #endregion

        #region Constructor

        public ListViewCountryVatRules()
        {
            InitializeComponent();

            // Set up data binding
            Items = new NGCountryVatRules();

            ItemsSorted = new System.Windows.Data.CollectionViewSource { Source = Items };
            // Descending, so the rule with the highest VatRateIn appears first.
            ItemsSorted.SortDescriptions.Add(new SortDescription("VatRateIn", ListSortDirection.Descending));
        }

        #endregion

        #region Data change event handling

        private void CommandBindingAdd_Executed(object sender, ExecutedRoutedEventArgs e)
            => AddItem();

        private void CommandBindingDelete_CanExecute(object sender, CanExecuteRoutedEventArgs e)
            => e.CanExecute = innerListBox.SelectedItems.Count > 0;

        private void CommandBindingDelete_Executed(object sender, ExecutedRoutedEventArgs e)
            => DeleteItems();

        /// <summary>
        /// The selection is copied first, because each Remove also shrinks SelectedItems, which
        /// must not change while it is being enumerated.
        /// </summary>
        private void DeleteItems()
        {
            var itemsToRemove = new System.Collections.Generic.List<NGCountryVatRule>();

            foreach (NGCountryVatRule c in innerListBox.SelectedItems)
            {
                itemsToRemove.Add(c);
            }

            foreach (NGCountryVatRule c in itemsToRemove)
            {
                Items.Remove(c);
            }
        }

        private void CommandBindingEdit_Executed(object sender, ExecutedRoutedEventArgs e)
            => EditItem();

        private void CommandBindingEdit_CanExecute(object sender, CanExecuteRoutedEventArgs e)
            => e.CanExecute = innerListBox.SelectedItem != null;

        #endregion

        #region Private methods

        /// <summary>
        /// The loop walks Settings.VatRates in order and takes the first rate that no rule has as
        /// VatRateIn. For example, with rates 19, 9 and 5 and existing rules for 19 and 5, it picks
        /// 9. If every rate is already used, or the list is empty, VatRateIn keeps whatever the new
        /// NGCountryVatRule starts with.
        /// </summary>
        private void AddItem()
        {
            var r = new NGCountryVatRule();

            // Get first rate not already used
            foreach (var vatRate in Session.SettingsShopController.Settings.VatRates)
            {
                if (Items.FirstOrDefault(x => x.VatRateIn == vatRate) == null)
                {
                    r.VatRateIn = vatRate;

                    break;
                }
            }

            // The rule is added only when the dialog returns true, and is then selected and
            // scrolled into view.
            if (WindowEditCountryVatRule.Show(r, Items, Session, this))
            {
                Items.Add(r);

                innerListBox.SelectedItem = r;
                innerListBox.ScrollIntoView(r);
            }
        }

        /// <summary>
        /// Refresh re-sorts after a confirmed edit, since a changed VatRateIn does not reorder the
        /// view by itself.
        /// </summary>
        private void EditItem()
        {
            var r = innerListBox.SelectedItem as NGCountryVatRule;

            if (r != null)
            {
                if (WindowEditCountryVatRule.Show(r, Items, Session, this))
                {
                    ItemsSorted.View.Refresh();
                }
            }
        }

        private void innerListBox_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            // Only double-clicks that land inside a row start editing.
            var item = NGUI.GetParent<ListBoxItem>(e.OriginalSource as DependencyObject);

            if (item != null)
            {
                EditItem();
            }
        }

        #endregion
    }

    #region Command definitions

    public static class ListViewCountryVatRulesCommands
    {
        public static readonly RoutedUICommand Add = new RoutedUICommand("Add", "Add", typeof(ListViewCountryVatRulesCommands));
        public static readonly RoutedUICommand Edit = new RoutedUICommand("Edit", "Edit", typeof(ListViewCountryVatRulesCommands));
        public static readonly RoutedUICommand Delete = new RoutedUICommand("Delete", "Delete", typeof(ListViewCountryVatRulesCommands));
    }

    #endregion
}
