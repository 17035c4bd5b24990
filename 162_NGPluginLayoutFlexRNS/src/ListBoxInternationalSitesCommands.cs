/*
 * Eight routed UI commands, each with identical text and name, that carry no logic of their own;
 * whatever CommandBinding handles them decides CanExecute and what runs.
 */
using System.Windows.Input;

namespace NGPluginLayoutFlexRNS
{
    public static class ListBoxInternationalSitesCommands
    {
        /// <summary>
        /// Each command is created with ZalvaRo.UI.ListBoxPackagingUnitsCommands as its owner type.
        /// Its first argument is the text shown in the UI.
        /// </summary>
        public static readonly RoutedUICommand Add = new RoutedUICommand("Add", "Add", typeof(ZalvaRo.UI.ListBoxPackagingUnitsCommands));
        public static readonly RoutedUICommand Edit = new RoutedUICommand("Edit", "Edit", typeof(ZalvaRo.UI.ListBoxPackagingUnitsCommands));
        public static readonly RoutedUICommand Delete = new RoutedUICommand("Delete", "Delete", typeof(ZalvaRo.UI.ListBoxPackagingUnitsCommands));
        public static readonly RoutedUICommand ViewLink = new RoutedUICommand("ViewLink", "ViewLink", typeof(ZalvaRo.UI.ListBoxPackagingUnitsCommands));
        public static readonly RoutedUICommand MoveToTop = new RoutedUICommand("MoveToTop", "MoveToTop", typeof(ZalvaRo.UI.ListBoxPackagingUnitsCommands));
        public static readonly RoutedUICommand MoveUp = new RoutedUICommand("MoveUp", "MoveUp", typeof(ZalvaRo.UI.ListBoxPackagingUnitsCommands));
        public static readonly RoutedUICommand MoveDown = new RoutedUICommand("MoveDown", "MoveDown", typeof(ZalvaRo.UI.ListBoxPackagingUnitsCommands));
        public static readonly RoutedUICommand MoveToBottom = new RoutedUICommand("MoveToBottom", "MoveToBottom", typeof(ZalvaRo.UI.ListBoxPackagingUnitsCommands));
    }
}
