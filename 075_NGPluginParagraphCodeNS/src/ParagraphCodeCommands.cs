/*
 * Declares the four routed UI commands whose command bindings are handled in EditorControlDefault:
 * Open, Save, Settings and Language. Each one uses a single string as both its text and its name,
 * and names this class as its owner type.
 */
using System.Windows.Input;

namespace NGPluginParagraphCodeNS
{
    public static class ParagraphCodeCommands
    {
        public static readonly RoutedUICommand Open = new RoutedUICommand
        (
          "Open",
          "Open",
          typeof(ParagraphCodeCommands)
        );
        public static readonly RoutedUICommand Save = new RoutedUICommand
        (
          "Save",
          "Save",
          typeof(ParagraphCodeCommands)
        );
      public static readonly RoutedUICommand Settings = new RoutedUICommand
        (
          "Settings",
          "Settings",
          typeof(ParagraphCodeCommands)
        );
      public static readonly RoutedUICommand Language = new RoutedUICommand
        (
          "Language",
          "Language",
          typeof(ParagraphCodeCommands)
        );
  }
}
