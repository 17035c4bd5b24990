/*
 * Declares the six routed commands for the advanced property list: Add, Delete and four move
 * commands, whose Executed and CanExecute handlers are in ListBoxAdvancedPropertyCollection. Each
 * command uses the same string as its display text and its name, and this class is its owner.
 */
using System.Windows;
using System.Windows.Input;

namespace ZalvaRo.UI
{
    public static class ListBoxAdvancedPropertyCollectionCommands
    {
        public static readonly RoutedUICommand Add = new RoutedUICommand("Add", "Add", typeof(ListBoxAdvancedPropertyCollectionCommands));
        public static readonly RoutedUICommand Delete = new RoutedUICommand("Delete", "Delete", typeof(ListBoxAdvancedPropertyCollectionCommands));
        public static readonly RoutedUICommand MoveToTop = new RoutedUICommand("MoveToTop", "MoveToTop", typeof(ListBoxAdvancedPropertyCollectionCommands));
        public static readonly RoutedUICommand MoveUp = new RoutedUICommand("MoveUp", "MoveUp", typeof(ListBoxAdvancedPropertyCollectionCommands));
        public static readonly RoutedUICommand MoveDown = new RoutedUICommand("MoveDown", "MoveDown", typeof(ListBoxAdvancedPropertyCollectionCommands));
        public static readonly RoutedUICommand MoveToBottom = new RoutedUICommand("MoveToBottom", "MoveToBottom", typeof(ListBoxAdvancedPropertyCollectionCommands));
    }
}
