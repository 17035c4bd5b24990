/*
 * Declares a fixed set of routed UI commands: add, edit, delete, move to top, up, down or to
 * bottom, open, save, sort and set a VAT rule. Each one is a static readonly RoutedUICommand, so
 * markup and code-behind that refer to a command by this class share one instance per action.
 * Command bindings then decide what runs and when each command is enabled.
 */
using System.Windows.Input;

namespace ZalvaRo.UI {
	public static class ListViewCountriesCommands {
		/// <summary>
		/// Each command uses the same string for its display text and its name, and names this
		/// class as the owner type.
		/// </summary>
		public static readonly RoutedUICommand Add = new RoutedUICommand("Add", "Add", typeof(ListViewCountriesCommands));
		public static readonly RoutedUICommand Edit = new RoutedUICommand("Edit", "Edit", typeof(ListViewCountriesCommands));
		public static readonly RoutedUICommand Delete = new RoutedUICommand("Delete", "Delete", typeof(ListViewCountriesCommands));
		public static readonly RoutedUICommand MoveToTop = new RoutedUICommand("MoveToTop", "MoveToTop", typeof(ListViewCountriesCommands));
		public static readonly RoutedUICommand MoveUp = new RoutedUICommand("MoveUp", "MoveUp", typeof(ListViewCountriesCommands));
		public static readonly RoutedUICommand MoveDown = new RoutedUICommand("MoveDown", "MoveDown", typeof(ListViewCountriesCommands));
		public static readonly RoutedUICommand MoveToBottom = new RoutedUICommand("MoveToBottom", "MoveToBottom", typeof(ListViewCountriesCommands));
		public static readonly RoutedUICommand Open = new RoutedUICommand("Open", "Open", typeof(ListViewCountriesCommands));
		public static readonly RoutedUICommand Save = new RoutedUICommand("Save", "Save", typeof(ListViewCountriesCommands));
		public static readonly RoutedUICommand Sort = new RoutedUICommand("Sort", "Sort", typeof(ListViewCountriesCommands));
		public static readonly RoutedUICommand SetVatRule = new RoutedUICommand("SetVatRule", "SetVatRule", typeof(ListViewCountriesCommands));
	}
}
