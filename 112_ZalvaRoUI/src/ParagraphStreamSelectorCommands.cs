/*
 * Defines two routed UI commands, each with display text, a name and this class as owner: one for
 * selecting a paragraph stream by name and one for editing stream visibility.
 */
using System.Windows.Input;

namespace ZalvaRo.UI
{
    public static class ParagraphStreamSelectorCommands
    {
        public static readonly RoutedUICommand SelectParagraphStream = new RoutedUICommand(
            "Select Paragraphstream",
            "SelectParagraphstream",
            typeof(ParagraphStreamSelectorCommands));
        public static readonly RoutedUICommand EditParagraphStreamVisibility = new RoutedUICommand(
            "Edit Paragraphstream Visibility",
            "EditParagraphStreamVisibility",
            typeof(ParagraphStreamSelectorCommands));
    }
}
