/*
 * Declares the routed commands for the editable string list: add, delete, the four move commands
 * and edit. Each has this class as owner, and a command's display text can differ from its name,
 * as with "Move up" and MoveUp.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace ZalvaRo.UI
{
    public static class ListBoxEditableItemsCommands
    {
        public static readonly RoutedUICommand Add = new RoutedUICommand("Add", "Add", typeof(ListBoxEditableItemsCommands));
        public static readonly RoutedUICommand Delete = new RoutedUICommand("Delete", "Delete", typeof(ListBoxEditableItemsCommands));
        public static readonly RoutedUICommand MoveUp = new RoutedUICommand("Move up", "MoveUp", typeof(ListBoxEditableItemsCommands));
        public static readonly RoutedUICommand MoveDown = new RoutedUICommand("Move down", "MoveDown", typeof(ListBoxEditableItemsCommands));
        /// <summary>
        /// The display texts are "Move top" and "Move bottom", while the command names are
        /// MoveToTop and MoveToBottom.
        /// </summary>
        public static readonly RoutedUICommand MoveToTop = new RoutedUICommand("Move top", "MoveToTop", typeof(ListBoxEditableItemsCommands));
        public static readonly RoutedUICommand MoveToBottom = new RoutedUICommand("Move bottom", "MoveToBottom", typeof(ListBoxEditableItemsCommands));
        public static readonly RoutedUICommand Edit = new RoutedUICommand("Edit", "Edit", typeof(ListBoxEditableItemsCommands));
    }
}
