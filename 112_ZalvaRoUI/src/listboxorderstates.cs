/*
 * Shows the order states in a list and lets the user open an edit window for the selected state by
 * command or by double-click. The Reset command sets every caption back to its default after the
 * user confirms. Both routed commands are static fields, so bindings and command sources share the
 * same instances.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace ZalvaRo.UI
{
    public static class ListBoxOrderStatesCommands
    {
        public static readonly RoutedUICommand Edit = new RoutedUICommand("Edit", "Edit", typeof(ListBoxOrderStatesCommands));
        public static readonly RoutedUICommand Reset = new RoutedUICommand("Reset", "Reset", typeof(ListBoxOrderStatesCommands));
    }

    /// <summary>
    /// Eine Listbox zur Anzeige der Bestellstati
    /// </summary>
    public partial class ListBoxOrderStates : UserControl
    {
        /// <summary>
        /// Existierende Bestellstati
        /// </summary>
        public static readonly DependencyProperty OrderStatesProperty = DependencyProperty.Register("OrderStates", typeof(NGOrderState[]), typeof(ListBoxOrderStates),
            new UIPropertyMetadata(null));

        /// <summary>
        /// Ruft die verbundenen Zustände ab oder legt diese fest.
        /// </summary>
        public NGOrderState[] OrderStates
        {
            get { return (NGOrderState[])GetValue(OrderStatesProperty); }
            set { SetValue(OrderStatesProperty, value); }
        }

        /// <summary>
        /// Opens the edit window for the selected state. If nothing is selected, or the selection
        /// is not an order state, it only plays the exclamation sound.
        /// </summary>
        private void EditOrderState()
        {
            if (innerListBox.SelectedItem is NGOrderState orderState)
                WindowEditOrderState.Show(orderState, this);
            else System.Media.SystemSounds.Exclamation.Play();
        }

        /// <summary>
        /// Erzeugt eine neue Instanz der Klasse.
        /// </summary>
        public ListBoxOrderStates()
        {
            InitializeComponent();
        }

        private void innerListBox_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            // Only a double-click inside a list item opens the editor, so double-clicking empty
            // space does nothing.
            if (NGUI.GetParent<ListBoxItem>(e.OriginalSource as DependencyObject) != null) EditOrderState();
        }

        private void CommandBindingEdit_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            // The query is marked handled so it stops at this binding; Edit is enabled only while
            // an order state is selected.
            e.Handled = true;
            e.CanExecute = innerListBox.SelectedItem is NGOrderState;
        }

        private void CommandBindingEdit_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            EditOrderState();
        }

        private void CommandBindingReset_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            if (MessageBox.Show((string)Resources["ResetPrompt"], (string)Resources["ResetTitle"], MessageBoxButton.OKCancel, MessageBoxImage.Question) == MessageBoxResult.OK)
            {
                // This runs only when the user answers OK, and each state's Caption gets its
                // DefaultCaption back.
                foreach (var orderState in OrderStates) orderState.Caption = orderState.DefaultCaption;
            }
        }
    }
}
