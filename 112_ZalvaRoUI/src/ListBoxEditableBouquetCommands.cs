/*
 * Declares a fixed set of WPF routed commands for an editable list: deleting, adding pages, topics
 * and pictures, reordering, sorting, editing, properties, cropping and cleanup. Each command only
 * carries its text and name and holds no logic. Invoking one raises routed events up the element
 * tree, and nothing runs unless an element there binds a handler to it.
 */
using System.Windows.Input;

namespace ZalvaRo.UI
{
    /// <summary>
    /// A static class, so the commands are shared single instances that XAML and code can both
    /// reference and compare by identity.
    /// </summary>
    public static class ListBoxEditableBouquetCommands
    {
        /// <summary>
        /// The first argument is the display text that menus show, the second is the command name,
        /// and the owner type ties both to this class.
        /// </summary>
        public static readonly RoutedUICommand Delete = new RoutedUICommand("Delete", "Delete", typeof(ListBoxEditableBouquetCommands));
        public static readonly RoutedUICommand AddPage = new RoutedUICommand("Add Page", "AddPage", typeof(ListBoxEditableBouquetCommands));
        public static readonly RoutedUICommand AddTopic = new RoutedUICommand("Add Topic", "AddTopic", typeof(ListBoxEditableBouquetCommands));
        public static readonly RoutedUICommand AddPicture = new RoutedUICommand("Add Picture", "AddPicture", typeof(ListBoxEditableBouquetCommands));
        public static readonly RoutedUICommand MoveUp = new RoutedUICommand("Move up", "MoveUp", typeof(ListBoxEditableBouquetCommands));
        public static readonly RoutedUICommand MoveDown = new RoutedUICommand("Move down", "MoveDown", typeof(ListBoxEditableBouquetCommands));
        /// <summary>
        /// The display text "Move top" differs from the name MoveToTop, so anything that matches by
        /// name must use the second argument.
        /// </summary>
        public static readonly RoutedUICommand MoveToTop = new RoutedUICommand("Move top", "MoveToTop", typeof(ListBoxEditableBouquetCommands));
        public static readonly RoutedUICommand MoveToBottom = new RoutedUICommand("Move bottom", "MoveToBottom", typeof(ListBoxEditableBouquetCommands));
        public static readonly RoutedUICommand Sort = new RoutedUICommand("Sort", "Sort", typeof(ListBoxEditableBouquetCommands));
        public static readonly RoutedUICommand Edit = new RoutedUICommand("Edit", "Edit", typeof(ListBoxEditableBouquetCommands));
        public static readonly RoutedUICommand Properties = new RoutedUICommand("Properties", "Properties", typeof(ListBoxEditableBouquetCommands));
        public static readonly RoutedUICommand Crop = new RoutedUICommand("Crop", "Crop", typeof(ListBoxEditableBouquetCommands));
        public static readonly RoutedUICommand Cleanup = new RoutedUICommand("Cleanup", "Cleanup", typeof(ListBoxEditableBouquetCommands));
    }
}
