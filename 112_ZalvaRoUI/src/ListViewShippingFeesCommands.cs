/*
 * Declares the Add, Edit and Delete routed commands handled by ListViewShippingFees, each using
 * its name as its display text.
 */
using System.Windows;
using System.Windows.Input;

namespace ZalvaRo.UI
{
    public static class ListViewShippingFeesCommands
    {
        public static readonly RoutedUICommand Add = new RoutedUICommand("Add", "Add", typeof(ListViewShippingFeesCommands));
        public static readonly RoutedUICommand Edit = new RoutedUICommand("Edit", "Edit", typeof(ListViewShippingFeesCommands));
        public static readonly RoutedUICommand Delete = new RoutedUICommand("Delete", "Delete", typeof(ListViewShippingFeesCommands));
    }
}
