/*
 * Declares nine routed UI commands for editing, adding, deleting, reordering and sorting list
 * items. Each has a display text, a name, and this class as owner type.
 */
using System.Windows.Input;

namespace NGPluginParagraphTableNS
{
	public static class ListBoxEditableListCommands
	{
		/// <summary>
		/// These are static fields, so every control shares the same command objects, and each
		/// control attaches its own handlers through command bindings.
		/// </summary>
		public static readonly RoutedUICommand Edit = new RoutedUICommand("Edit", "Edit", typeof(ListBoxEditableListCommands));
		public static readonly RoutedUICommand Delete = new RoutedUICommand("Delete", "Delete", typeof(ListBoxEditableListCommands));
		public static readonly RoutedUICommand AddNew = new RoutedUICommand("Add New", "AddNew", typeof(ListBoxEditableListCommands));

		public static readonly RoutedUICommand MoveUp = new RoutedUICommand("Move up", "MoveUp", typeof(ListBoxEditableListCommands));
		public static readonly RoutedUICommand MoveDown = new RoutedUICommand("Move down", "MoveDown", typeof(ListBoxEditableListCommands));
		public static readonly RoutedUICommand MoveToTop = new RoutedUICommand("Move top", "MoveToTop", typeof(ListBoxEditableListCommands));
		public static readonly RoutedUICommand MoveToBottom = new RoutedUICommand("Move bottom", "MoveToBottom", typeof(ListBoxEditableListCommands));

		public static readonly RoutedUICommand SortAscending = new RoutedUICommand("Sort ascending", "SortAscending", typeof(ListBoxEditableListCommands));
		public static readonly RoutedUICommand SortDescending = new RoutedUICommand("Sort descending", "SortDescending", typeof(ListBoxEditableListCommands));
	}
}
