/*
 * Declares the routed commands that ListBoxCouponItems answers with its command-binding handlers
 * for adding, editing, deleting, reordering and toggling include-children on entries.
 */
using System.Windows.Input;

namespace ZalvaRo.UI {
    /// <summary>
    /// Every command passes the same string as its text and its name, and uses this class as owner
    /// type.
    /// </summary>
    public static class ListBoxCouponItemsCommands {
        public static readonly RoutedUICommand AddProduct = new RoutedUICommand("AddProduct", "AddProduct", typeof(ListBoxCouponItemsCommands));
        public static readonly RoutedUICommand AddFolder = new RoutedUICommand("AddFolder", "AddFolder", typeof(ListBoxCouponItemsCommands));
        public static readonly RoutedUICommand Edit = new RoutedUICommand("Edit", "Edit", typeof(ListBoxCouponItemsCommands));
        public static readonly RoutedUICommand IncludeChildrenOn = new RoutedUICommand("IncludeChildrenOn", "IncludeChildrenOn", typeof(ListBoxCouponItemsCommands));
        public static readonly RoutedUICommand IncludeChildrenOff = new RoutedUICommand("IncludeChildrenOff", "IncludeChildrenOff", typeof(ListBoxCouponItemsCommands));
        public static readonly RoutedUICommand Delete = new RoutedUICommand("Delete", "Delete", typeof(ListBoxCouponItemsCommands));
        public static readonly RoutedUICommand MoveToTop = new RoutedUICommand("MoveToTop", "MoveToTop", typeof(ListBoxCouponItemsCommands));
        public static readonly RoutedUICommand MoveUp = new RoutedUICommand("MoveUp", "MoveUp", typeof(ListBoxCouponItemsCommands));
        public static readonly RoutedUICommand MoveDown = new RoutedUICommand("MoveDown", "MoveDown", typeof(ListBoxCouponItemsCommands));
        public static readonly RoutedUICommand MoveToBottom = new RoutedUICommand("MoveToBottom", "MoveToBottom", typeof(ListBoxCouponItemsCommands));
    }
}
