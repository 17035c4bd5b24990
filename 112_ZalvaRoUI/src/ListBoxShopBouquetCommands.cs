/*
 * Routed commands for the shop entry list control, covering adding pages or products, editing,
 * deleting and moving entries. Each command's text and name are the same string.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Controls.Primitives;

namespace ZalvaRo.UI
{
    /// <summary>
    /// ListBoxShopBouquet binds its handlers to these commands in its markup, where the buttons or
    /// keys invoke them.
    /// </summary>
    public static class ListBoxShopBouquetCommands
    {
        public static readonly RoutedUICommand AddPage = new RoutedUICommand("AddPage", "AddPage", typeof(ListBoxShopBouquetCommands));
        public static readonly RoutedUICommand AddProduct = new RoutedUICommand("AddProduct", "AddProduct", typeof(ListBoxShopBouquetCommands));
        public static readonly RoutedUICommand Edit = new RoutedUICommand("Edit", "Edit", typeof(ListBoxShopBouquetCommands));
        public static readonly RoutedUICommand Delete = new RoutedUICommand("Delete", "Delete", typeof(ListBoxShopBouquetCommands));
        public static readonly RoutedUICommand MoveToTop = new RoutedUICommand("MoveToTop", "MoveToTop", typeof(ListBoxShopBouquetCommands));
        public static readonly RoutedUICommand MoveUp = new RoutedUICommand("MoveUp", "MoveUp", typeof(ListBoxShopBouquetCommands));
        public static readonly RoutedUICommand MoveDown = new RoutedUICommand("MoveDown", "MoveDown", typeof(ListBoxShopBouquetCommands));
        public static readonly RoutedUICommand MoveToBottom = new RoutedUICommand("MoveToBottom", "MoveToBottom", typeof(ListBoxShopBouquetCommands));
    }
}
