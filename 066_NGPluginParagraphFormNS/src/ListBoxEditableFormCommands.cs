/*
 * Declares eight routed UI commands (Add, Edit, Delete, four move commands and Config) as shared
 * static instances, so that command bindings and buttons can refer to one object per action.
 */
using System.Windows.Input;


namespace NGPluginParagraphFormNS
{
  public static class ListBoxEditableFormCommands
  {
    /// <summary>
    /// A CommandBinding matches by command instance, so this Add is not handled by a binding for
    /// ListBoxEditableOptionsCommands.Add even though the names are the same.
    /// </summary>
    public static readonly RoutedUICommand Add = new RoutedUICommand("Add", "Add", typeof(ListBoxEditableFormCommands));
    public static readonly RoutedUICommand Edit = new RoutedUICommand("Edit", "Edit", typeof(ListBoxEditableFormCommands));
    public static readonly RoutedUICommand Delete = new RoutedUICommand("Delete", "Delete", typeof(ListBoxEditableFormCommands));
    public static readonly RoutedUICommand MoveUp = new RoutedUICommand("MoveUp", "MoveUp", typeof(ListBoxEditableFormCommands));
    public static readonly RoutedUICommand MoveDown = new RoutedUICommand("MoveDown", "MoveDown", typeof(ListBoxEditableFormCommands));
    public static readonly RoutedUICommand MoveToTop = new RoutedUICommand("MoveToTop", "MoveToTop", typeof(ListBoxEditableFormCommands));
    public static readonly RoutedUICommand MoveToBottom = new RoutedUICommand("MoveToBottom", "MoveToBottom", typeof(ListBoxEditableFormCommands));
    public static readonly RoutedUICommand Config = new RoutedUICommand("Config", "Config", typeof(ListBoxEditableFormCommands));
  }
}
