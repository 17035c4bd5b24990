/*
 * Declares Select, Delete and Go as shared routed UI commands, each using its own name as both
 * text and name; ParagraphSelectorSmall has matching command handlers.
 */
using System.Windows.Input;

namespace ZalvaRo.UI
{
	public static class ParagraphSelectorSmallCommands
	{
		public static readonly RoutedUICommand Select = new RoutedUICommand("Select", "Select", typeof(ZalvaRo.UI.ParagraphSelectorSmallCommands));
		public static readonly RoutedUICommand Delete = new RoutedUICommand("Delete", "Delete", typeof(ZalvaRo.UI.ParagraphSelectorSmallCommands));
		public static readonly RoutedUICommand Go = new RoutedUICommand("Go", "Go", typeof(ZalvaRo.UI.ParagraphSelectorSmallCommands));
	}
}
