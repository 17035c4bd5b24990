/*
 * Declares the two routed UI commands, ImportPictures and SelectAll, that the browser window
 * handles to import the selected results and to select every result.
 */
using System.Windows;
using System.Windows.Input;

namespace NGPluginStockPhotoBrowserNS
{
    public static class WindowStockPhotoBrowserCommands
    {
        public static readonly RoutedUICommand ImportPictures = new RoutedUICommand("ImportPictures", "ImportPictures", typeof(WindowStockPhotoBrowserCommands));
        public static readonly RoutedUICommand SelectAll = new RoutedUICommand("SelectAll", "SelectAll", typeof(WindowStockPhotoBrowserCommands));
    }
}
