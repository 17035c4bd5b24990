/*
 * Declares the table's routed UI commands as shared static objects that menus, buttons and key
 * bindings can refer to. Each is owned by FlexTableCommands, and none does anything until a
 * CommandBinding for it handles execution.
 */
using System.Windows.Input;

namespace NGPluginParagraphTableNS
{
	public static class FlexTableCommands
	{
		/// <summary>
		/// Text and name are the same string for every command here, so any control that displays a
		/// command's Text shows this identifier.
		/// </summary>
		public static readonly RoutedUICommand SelectRow = new RoutedUICommand("SelectRow", "SelectRow", typeof(FlexTableCommands));
		public static readonly RoutedUICommand SelectColumn = new RoutedUICommand("SelectColumn", "SelectColumn", typeof(FlexTableCommands));
		public static readonly RoutedUICommand EditTableProperties = new RoutedUICommand("EditTableProperties", "EditTableProperties", typeof(FlexTableCommands));
		public static readonly RoutedUICommand SetCellFormat = new RoutedUICommand("SetCellFormat", "SetCellFormat", typeof(FlexTableCommands));
		public static readonly RoutedUICommand Edit = new RoutedUICommand("Edit", "Edit", typeof(FlexTableCommands));
		public static readonly RoutedUICommand RemoveRows = new RoutedUICommand("RemoveRows", "RemoveRows", typeof(FlexTableCommands));
		public static readonly RoutedUICommand RemoveColumns = new RoutedUICommand("RemoveColumns", "RemoveColumns", typeof(FlexTableCommands));
		public static readonly RoutedUICommand InsertRows = new RoutedUICommand("InsertRows", "InsertRows", typeof(FlexTableCommands));
		public static readonly RoutedUICommand InsertColumns = new RoutedUICommand("InsertColumns", "InsertColumns", typeof(FlexTableCommands));
		public static readonly RoutedUICommand SetColumnWidth = new RoutedUICommand("SetColumnWidth", "SetColumnWidth", typeof(FlexTableCommands));
		/// <summary>
		/// No input gestures are attached in this class, so any shortcut for zooming must come from
		/// InputBindings.
		/// </summary>
		public static readonly RoutedUICommand ZoomIn = new RoutedUICommand("ZoomIn", "ZoomIn", typeof(FlexTableCommands));
		public static readonly RoutedUICommand ZoomOut = new RoutedUICommand("ZoomOut", "ZoomOut", typeof(FlexTableCommands));
		public static readonly RoutedUICommand ZoomReset = new RoutedUICommand("ZoomReset", "ZoomReset", typeof(FlexTableCommands));
		public static readonly RoutedUICommand Increase = new RoutedUICommand("Increase", "Increase", typeof(FlexTableCommands));
		public static readonly RoutedUICommand Decrease = new RoutedUICommand("Decrease", "Decrease", typeof(FlexTableCommands));
		/// <summary>
		/// The toggle commands are plain routed commands with no state of their own. Whether a
		/// feature is on must be tracked by whatever handles them.
		/// </summary>
		public static readonly RoutedUICommand ToggleSortable = new RoutedUICommand("ToggleSortable", "ToggleSortable", typeof(FlexTableCommands));
		public static readonly RoutedUICommand ToggleFilterable = new RoutedUICommand("ToggleFilterable", "ToggleFilterable", typeof(FlexTableCommands));
		public static readonly RoutedUICommand ToggleSearchable = new RoutedUICommand("ToggleSearchable", "ToggleSearchable", typeof(FlexTableCommands));
	}
}
