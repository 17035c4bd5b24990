/*
 * Declares the routed commands the checkable realm list binds to its add, delete, edit, check and
 * uncheck handlers; each uses the same string for display text and name, with this class as owner.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace ZalvaRo.UI
{
    public static class ListBoxCheckableRealmsCommands
    {
        public static readonly RoutedUICommand Add = new RoutedUICommand("Add", "Add", typeof(ListBoxCheckableRealmsCommands));
        public static readonly RoutedUICommand Delete = new RoutedUICommand("Delete", "Delete", typeof(ListBoxCheckableRealmsCommands));
        public static readonly RoutedUICommand Edit = new RoutedUICommand("Edit", "Edit", typeof(ListBoxCheckableRealmsCommands));
        public static readonly RoutedUICommand CheckSelected = new RoutedUICommand("CheckSelected", "CheckSelected", typeof(ListBoxCheckableRealmsCommands));
        public static readonly RoutedUICommand UncheckSelected = new RoutedUICommand("UncheckSelected", "UncheckSelected", typeof(ListBoxCheckableRealmsCommands));
    }
}
