/*
 * Routed commands for the attachments list: add, delete, and four reorder moves. Each uses the
 * same string for its text and its name and is owned by this class. ListBoxAttachments provides
 * CanExecute and Executed handlers named after them.
 */
using System.Windows.Input;

namespace ZalvaRo.UI
{
    /// <summary>
    /// There is no Edit command here, since attachments are only chosen by UID and never edited in
    /// place.
    /// </summary>
    public static class ListBoxAttachmentsCommands
    {
        public static readonly RoutedUICommand Add = new RoutedUICommand("Add", "Add",
            typeof(ListBoxAttachmentsCommands));
        public static readonly RoutedUICommand Delete = new RoutedUICommand("Delete", "Delete",
            typeof(ListBoxAttachmentsCommands));
        public static readonly RoutedUICommand MoveToTop = new RoutedUICommand("MoveToTop", "MoveToTop",
            typeof(ListBoxAttachmentsCommands));
        public static readonly RoutedUICommand MoveUp = new RoutedUICommand("MoveUp", "MoveUp",
            typeof(ListBoxAttachmentsCommands));
        public static readonly RoutedUICommand MoveDown = new RoutedUICommand("MoveDown", "MoveDown",
            typeof(ListBoxAttachmentsCommands));
        public static readonly RoutedUICommand MoveToBottom = new RoutedUICommand("MoveToBottom", "MoveToBottom",
            typeof(ListBoxAttachmentsCommands));
    }
}
