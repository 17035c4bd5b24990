/*
 * Declares the routed UI commands for editing the button list: edit, delete, add new and four
 * reordering moves. Each is a static RoutedUICommand owned by this class.
 */
using ZalvaRo.UI;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;


namespace NGPluginParagraphButtonsNS {
    public static class ListBoxButtonsEditableCommands {
        /// <summary>
        /// The first argument is the display text and the second the command name.
        /// </summary>
        public static readonly RoutedUICommand Edit = new RoutedUICommand( "Edit", "Edit", typeof(ListBoxButtonsEditableCommands) );
        public static readonly RoutedUICommand Delete = new RoutedUICommand( "Delete", "Delete", typeof(ListBoxButtonsEditableCommands) );
        public static readonly RoutedUICommand AddNew = new RoutedUICommand( "Add New", "AddNew", typeof(ListBoxButtonsEditableCommands) );
        public static readonly RoutedUICommand MoveUp = new RoutedUICommand( "Move up", "MoveUp", typeof(ListBoxButtonsEditableCommands) );
        public static readonly RoutedUICommand MoveDown = new RoutedUICommand( "Move down", "MoveDown", typeof(ListBoxButtonsEditableCommands) );
        public static readonly RoutedUICommand MoveToTop = new RoutedUICommand( "Move top", "MoveToTop", typeof(ListBoxButtonsEditableCommands) );
        public static readonly RoutedUICommand MoveToBottom = new RoutedUICommand( "Move bottom", "MoveToBottom", typeof(ListBoxButtonsEditableCommands) );
    }
}
