/*
 * Declares the routed UI commands for adding, editing, deleting and reordering menu items and for
 * opening settings, which the ListBoxItems command handlers act on.
 */
using System.Windows.Input;

namespace NGPluginParagraphFoodMenuNS
{
  public static class ListBoxItemsCommands
  {
    /// <summary>
    /// Each command uses the same string as its text and its name, with this class as the owner
    /// type; no input gestures are attached here.
    /// </summary>
    public static readonly RoutedUICommand Add = new RoutedUICommand( "Add", "Add", typeof( ListBoxItemsCommands ) );
    public static readonly RoutedUICommand Settings = new RoutedUICommand( "Settings", "Settings", typeof( ListBoxItemsCommands ) );
    public static readonly RoutedUICommand Edit = new RoutedUICommand( "Edit", "Edit", typeof( ListBoxItemsCommands ) );
    public static readonly RoutedUICommand Delete = new RoutedUICommand( "Delete", "Delete", typeof( ListBoxItemsCommands ) );
    public static readonly RoutedUICommand MoveToTop = new RoutedUICommand( "MoveToTop", "MoveToTop", typeof( ListBoxItemsCommands ) );
    public static readonly RoutedUICommand MoveUp = new RoutedUICommand( "MoveUp", "MoveUp", typeof( ListBoxItemsCommands ) );
    public static readonly RoutedUICommand MoveDown = new RoutedUICommand( "MoveDown", "MoveDown", typeof( ListBoxItemsCommands ) );
    public static readonly RoutedUICommand MoveToBottom = new RoutedUICommand( "MoveToBottom", "MoveToBottom", typeof( ListBoxItemsCommands ) );
  }
}
