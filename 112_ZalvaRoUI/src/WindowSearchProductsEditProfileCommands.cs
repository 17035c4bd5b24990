/*
 * Declares the routed commands for editing search-product profiles: adding, deleting and
 * reordering (up, down, to top, to bottom), plus creating, saving, saving under a new name and
 * deleting whole profiles. Each is one static readonly instance, so every command source and
 * binding that names it shares the same object.
 */
using System.Windows.Input;

namespace ZalvaRo.UI
{
    public static class WindowSearchProductsEditProfileCommands
    {
        /// <summary>
        /// The first argument is the command's text and the second its name, here the same string,
        /// and the owner type records the class that declares it.
        /// </summary>
        public static readonly RoutedUICommand Add = new RoutedUICommand("Add", "Add", typeof(WindowSearchProductsEditProfileCommands));

        public static readonly RoutedUICommand New = new RoutedUICommand("New", "New", typeof(WindowSearchProductsEditProfileCommands));
        public static readonly RoutedUICommand Save = new RoutedUICommand("Save", "Save", typeof(WindowSearchProductsEditProfileCommands));
        public static readonly RoutedUICommand SaveAs = new RoutedUICommand("SaveAs", "SaveAs", typeof(WindowSearchProductsEditProfileCommands));
        public static readonly RoutedUICommand DeleteProfile = new RoutedUICommand("DeleteProfile", "DeleteProfile", typeof(WindowSearchProductsEditProfileCommands));
        
        public static readonly RoutedUICommand Delete = new RoutedUICommand("Delete", "Delete", typeof(WindowSearchProductsEditProfileCommands));

        public static readonly RoutedUICommand MoveUp = new RoutedUICommand("MoveUp", "MoveUp", typeof(WindowSearchProductsEditProfileCommands));
        public static readonly RoutedUICommand MoveDown = new RoutedUICommand("MoveDown", "MoveDown", typeof(WindowSearchProductsEditProfileCommands));
        public static readonly RoutedUICommand MoveToTop = new RoutedUICommand("MoveToTop", "MoveToTop", typeof(WindowSearchProductsEditProfileCommands));
        public static readonly RoutedUICommand MoveToBottom = new RoutedUICommand("MoveToBottom", "MoveToBottom", typeof(WindowSearchProductsEditProfileCommands));
    }
}
