/*
 * Declares Add, Edit and Delete as routed UI commands owned by this static class. Each command
 * uses its name as both its display text and its command name.
 */
using System.Windows;
using System.Windows.Input;

namespace ZalvaRo.UI
{
    public static class ListBoxLandingPagesCommands
    {
        public static readonly RoutedUICommand Add = new RoutedUICommand("Add", "Add", typeof(ListBoxLandingPagesCommands));
        public static readonly RoutedUICommand Edit = new RoutedUICommand("Edit", "Edit", typeof(ListBoxLandingPagesCommands));
        public static readonly RoutedUICommand Delete = new RoutedUICommand("Delete", "Delete", typeof(ListBoxLandingPagesCommands));
    }
}
