/*
 * Defines five named routed UI commands, Add, Delete, Save, Open and New, that the product import
 * window's controls and command bindings can share. Each uses its name as both text and name,
 * owned by this class.
 */
using System.Windows.Input;

namespace ZalvaRo.UI {
  public static class WindowImportProductsCommands {
    public static readonly RoutedUICommand Add = new RoutedUICommand("Add", "Add", typeof(WindowImportProductsCommands));
    public static readonly RoutedUICommand Delete = new RoutedUICommand("Delete", "Delete", typeof(WindowImportProductsCommands));
    public static readonly RoutedUICommand Save = new RoutedUICommand("Save", "Save", typeof(WindowImportProductsCommands));
    public static readonly RoutedUICommand Open = new RoutedUICommand("Open", "Open", typeof(WindowImportProductsCommands));
    public static readonly RoutedUICommand New = new RoutedUICommand("New", "New", typeof(WindowImportProductsCommands));
  }
}
