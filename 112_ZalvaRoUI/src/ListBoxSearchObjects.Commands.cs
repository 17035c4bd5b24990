/*
 * Declares three shared routed UI commands, View, EditProperties and SetSortMode. Each one uses
 * its own name as both its text and its name, and this static class is its owner.
 */
using System.Windows.Input;

namespace ZalvaRo.UI
{
	public static class ListBoxSearchObjectsCommands
	{
		public static readonly RoutedUICommand View = new RoutedUICommand("View", "View", typeof(ZalvaRo.UI.ListBoxSearchObjectsCommands));
		public static readonly RoutedUICommand EditProperties = new RoutedUICommand("EditProperties", "EditProperties", typeof(ZalvaRo.UI.ListBoxSearchObjectsCommands));
		public static readonly RoutedUICommand SetSortMode = new RoutedUICommand("SetSortMode", "SetSortMode", typeof(ZalvaRo.UI.ListBoxSearchObjectsCommands));
	}
}
