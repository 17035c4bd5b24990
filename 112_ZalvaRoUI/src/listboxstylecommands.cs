using System.Windows.Input;
using System.Windows.Controls;
using System.Windows;

namespace ZalvaRo.UI
{
	/// <summary>
	/// encapsulates the default custom UI commands for the ListBoxStyle
	/// </summary>
    public static class ListBoxStyleCommands
    {
        /// <summary>
        /// The first argument is the text shown; the second is the command name used for lookup.
        /// </summary>
        public static readonly RoutedUICommand GroupCategories = new RoutedUICommand("Group Categories", "GroupCategories", typeof(ListBoxStyleCommands));
        public static readonly RoutedUICommand UnGroupCategories = new RoutedUICommand("Ungroup Categories", "UnGroupCategories", typeof(ListBoxStyleCommands));
    }
}
