/*
 * Declares the nine routed commands of the column list. Each uses the same string for its display
 * text and its name, and each is owned by this class, so XAML and the ListBoxCols handlers named
 * after them share one instance. ListBoxCols carries out Move left and right as moving up and down
 * in list order.
 */
using System.Windows.Input;

namespace NGPluginParagraphOneOfThreeNS
{
	public static class ListBoxColsCommands
	{
		public static readonly RoutedUICommand Add = new RoutedUICommand("Add", "Add", typeof(ListBoxColsCommands));
		public static readonly RoutedUICommand SetPrimary = new RoutedUICommand("SetPrimary", "SetPrimary", typeof(ListBoxColsCommands));
		public static readonly RoutedUICommand Delete = new RoutedUICommand("Delete", "Delete", typeof(ListBoxColsCommands));
		public static readonly RoutedUICommand MoveToTop = new RoutedUICommand("MoveToTop", "MoveToTop", typeof(ListBoxColsCommands));
		public static readonly RoutedUICommand MoveLeft = new RoutedUICommand("MoveLeft", "MoveLeft", typeof(ListBoxColsCommands));
		public static readonly RoutedUICommand MoveRight = new RoutedUICommand("MoveRight", "MoveRight", typeof(ListBoxColsCommands));
		public static readonly RoutedUICommand MoveToBottom = new RoutedUICommand("MoveToBottom", "MoveToBottom", typeof(ListBoxColsCommands));
		public static readonly RoutedUICommand Settings = new RoutedUICommand("Settings", "Settings", typeof(ListBoxColsCommands));
		public static readonly RoutedUICommand SelectDesign = new RoutedUICommand("SelectDesign", "SelectDesign", typeof(ListBoxColsCommands));

	}
}
