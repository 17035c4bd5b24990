/*
 * Routed commands for the custom field list: add, edit, delete, and four reorder moves. Each uses
 * the same string for its text and its name and is owned by this class. ListBoxCustomFields
 * supplies CanExecute and Executed handlers named after them.
 */
using System.Windows.Input;

namespace ZalvaRo.UI
{
    public static class ListBoxCustomFieldsCommands
    {
        public static readonly RoutedUICommand Add = new RoutedUICommand("Add", "Add",
            typeof(ListBoxCustomFieldsCommands));
        /// <summary>
        /// Edit is present here but not among the attachment commands, since custom fields are
        /// changed through an editing window.
        /// </summary>
        public static readonly RoutedUICommand Edit = new RoutedUICommand("Edit", "Edit",
            typeof(ListBoxCustomFieldsCommands));
        public static readonly RoutedUICommand Delete = new RoutedUICommand("Delete", "Delete",
            typeof(ListBoxCustomFieldsCommands));
        public static readonly RoutedUICommand MoveToTop = new RoutedUICommand("MoveToTop", "MoveToTop",
            typeof(ListBoxCustomFieldsCommands));
        public static readonly RoutedUICommand MoveUp = new RoutedUICommand("MoveUp", "MoveUp",
            typeof(ListBoxCustomFieldsCommands));
        public static readonly RoutedUICommand MoveDown = new RoutedUICommand("MoveDown", "MoveDown",
            typeof(ListBoxCustomFieldsCommands));
        public static readonly RoutedUICommand MoveToBottom = new RoutedUICommand("MoveToBottom", "MoveToBottom",
            typeof(ListBoxCustomFieldsCommands));
    }
}
