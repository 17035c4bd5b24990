/*
 * Declares a fixed set of WPF routed UI commands as shared static instances, each created with a
 * display text, a name and this class as owner. Controls attach handlers to them through
 * CommandBindings, which match by instance, so every binding and every command source must refer
 * to these same fields.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace ZalvaRo.UI
{
    public static class ListBoxEditablePagesCommands
    {
        /// <summary>
        /// Only the first argument is display text; it differs from the name for the move and
        /// edit-properties commands, e.g. MoveUp is shown as "Move up".
        /// </summary>
        public static readonly RoutedUICommand Add = new RoutedUICommand("Add", "Add", typeof(ListBoxEditablePagesCommands));
        public static readonly RoutedUICommand AddProduct = new RoutedUICommand("AddProduct", "AddProduct", typeof(ListBoxEditablePagesCommands));
        public static readonly RoutedUICommand Delete = new RoutedUICommand("Delete", "Delete", typeof(ListBoxEditablePagesCommands));
        /// <summary>
        /// These move commands are separate objects from the like-named ones in
        /// ListViewSortableTopicsCommands; a binding for one never handles the other, because
        /// routed commands match by reference, not by name.
        /// </summary>
        public static readonly RoutedUICommand MoveUp = new RoutedUICommand("Move up", "MoveUp", typeof(ListBoxEditablePagesCommands));
        public static readonly RoutedUICommand MoveDown = new RoutedUICommand("Move down", "MoveDown", typeof(ListBoxEditablePagesCommands));
        public static readonly RoutedUICommand MoveToTop = new RoutedUICommand("Move top", "MoveToTop", typeof(ListBoxEditablePagesCommands));
        public static readonly RoutedUICommand MoveToBottom = new RoutedUICommand("Move bottom", "MoveToBottom", typeof(ListBoxEditablePagesCommands));
        public static readonly RoutedUICommand EditProperties = new RoutedUICommand("Edit Properties", "EditProperties", typeof(ListBoxEditablePagesCommands));
        public static readonly RoutedUICommand Edit = new RoutedUICommand("Edit", "Edit", typeof(ListBoxEditablePagesCommands));
        public static readonly RoutedUICommand Move = new RoutedUICommand("Move", "Move", typeof(ListBoxEditablePagesCommands));
        public static readonly RoutedUICommand Copy = new RoutedUICommand("Copy", "Copy", typeof(ListBoxEditablePagesCommands));
        public static readonly RoutedUICommand Refresh = new RoutedUICommand("Refresh", "Refresh", typeof(ListBoxEditablePagesCommands));
        public static readonly RoutedUICommand ShowRevisions = new RoutedUICommand("Show Revisions", "ShowRevisions", typeof(ListBoxEditablePagesCommands));
        /// <summary>
        /// From AddRevision to the end, the name is reused unchanged as the display text.
        /// </summary>
        public static readonly RoutedUICommand AddRevision = new RoutedUICommand("AddRevision", "AddRevision", typeof(ListBoxEditablePagesCommands));
        public static readonly RoutedUICommand EditRevision = new RoutedUICommand("EditRevision", "EditRevision", typeof(ListBoxEditablePagesCommands));
        public static readonly RoutedUICommand SetIndex = new RoutedUICommand("SetIndex", "SetIndex", typeof(ListBoxEditablePagesCommands));
        public static readonly RoutedUICommand CreateLandingPage = new RoutedUICommand("CreateLandingPage", "CreateLandingPage", typeof(ListBoxEditablePagesCommands));
    }
}
