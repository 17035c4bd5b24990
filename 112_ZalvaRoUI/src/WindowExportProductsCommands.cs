/*
 * Declares the routed commands of the export products window as shared static instances, so that
 * XAML command references and the window's command bindings resolve to the same objects.
 */
using System.Windows.Input;

namespace ZalvaRo.UI {
#pragma warning disable IDE1006
	public static class WindowExportProductsCommands {

		public static readonly RoutedUICommand Add = new RoutedUICommand("Add", "Add", typeof(WindowExportProductsCommands));
		public static readonly RoutedUICommand Delete = new RoutedUICommand("Delete", "Delete", typeof(WindowExportProductsCommands));
		public static readonly RoutedUICommand Edit = new RoutedUICommand("Edit", "Edit", typeof(WindowExportProductsCommands));
		/// <summary>
		/// None of these commands is created with input gestures, so any keyboard shortcut for
		/// moving, saving or opening has to be added where the commands are bound.
		/// </summary>
		public static readonly RoutedUICommand MoveUp = new RoutedUICommand("MoveUp", "MoveUp", typeof(WindowExportProductsCommands));
		public static readonly RoutedUICommand MoveDown = new RoutedUICommand("MoveDown", "MoveDown", typeof(WindowExportProductsCommands));
		public static readonly RoutedUICommand MoveToTop = new RoutedUICommand("MoveToTop", "MoveToTop", typeof(WindowExportProductsCommands));
		public static readonly RoutedUICommand MoveToBottom = new RoutedUICommand("MoveToBottom", "MoveToBottom", typeof(WindowExportProductsCommands));
		public static readonly RoutedUICommand Save = new RoutedUICommand("Save", "Save", typeof(WindowExportProductsCommands));
		public static readonly RoutedUICommand Open = new RoutedUICommand("Open", "Open", typeof(WindowExportProductsCommands));
		public static readonly RoutedUICommand New = new RoutedUICommand("New", "New", typeof(WindowExportProductsCommands));

	}
#pragma warning restore IDE1006

}
