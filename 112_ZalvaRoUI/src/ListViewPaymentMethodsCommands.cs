namespace ZalvaRo.UI
{
    using System.Windows.Input;

    /// <summary>
    /// Defines the commands that are available to the List View Payment Methods user control.
    /// </summary>
    public static class ListViewPaymentMethodsCommands
    {
        /// <summary>
        /// Command to add a new payment method.
        /// </summary>
        public static readonly RoutedUICommand Add = new RoutedUICommand("Add", "Add", typeof(ListViewPaymentMethodsCommands));

        /// <summary>
        /// Command to edit the selected payment method.
        /// </summary>
        public static readonly RoutedUICommand Edit = new RoutedUICommand("Edit", "Edit", typeof(ListViewPaymentMethodsCommands));

        /// <summary>
        /// Command to delete the selected payment methods.
        /// </summary>
        public static readonly RoutedUICommand Delete = new RoutedUICommand("Delete", "Delete", typeof(ListViewPaymentMethodsCommands));

        
        /// <summary>
        /// Command to move the selected item to the top.
        /// </summary>
        public static readonly RoutedUICommand MoveToTop = new RoutedUICommand("MoveToTop", "MoveToTop", typeof(ListViewPaymentMethodsCommands));

        /// <summary>
        /// Command to move the selected item up one place.
        /// </summary>
        public static readonly RoutedUICommand MoveUp = new RoutedUICommand("MoveUp", "MoveUp", typeof(ListViewPaymentMethodsCommands));

        /// <summary>
        /// Command to move the selected item down one place.
        /// </summary>
        public static readonly RoutedUICommand MoveDown = new RoutedUICommand("MoveDown", "MoveDown", typeof(ListViewPaymentMethodsCommands));

        /// <summary>
        /// Command to move the selected item to the bottom.
        /// </summary>
        public static readonly RoutedUICommand MoveToBottom = new RoutedUICommand("MoveToBottom", "MoveToBottom", typeof(ListViewPaymentMethodsCommands));


        /// <summary>
        /// Command to sort the items.
        /// </summary>
        public static readonly RoutedUICommand Sort = new RoutedUICommand("Sort", "Sort", typeof(ListViewPaymentMethodsCommands));


        /// <summary>
        /// Command to save payment methods.
        /// </summary>
        public static readonly RoutedUICommand Save = new RoutedUICommand("Save", "Save", typeof(ListViewPaymentMethodsCommands));
        
        /// <summary>
        /// Command to open saved payment methods.
        /// </summary>
        public static readonly RoutedUICommand Open = new RoutedUICommand("Open", "Open", typeof(ListViewPaymentMethodsCommands));
    }
}
