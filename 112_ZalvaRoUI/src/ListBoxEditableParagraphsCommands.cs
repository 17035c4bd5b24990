/*
 * Declares the WPF routed UI commands for a list of editable paragraphs, each held as one shared
 * static instance. A control raises a command, which routes up the element tree until a
 * CommandBinding for that same instance handles it. Senders and handlers must therefore reference
 * these fields rather than create new commands. No input gestures are given, so none of these
 * commands gets a keyboard shortcut here.
 */
using System.Windows.Input;

namespace ZalvaRo.UI
{
    /* static class defining commands. */

    public static class ListBoxEditableParagraphsCommands
    {
        /// <summary>
        /// The first argument is the display text, such as a menu item's caption. The second is the
        /// command's name, and the owner type ties the command to this class.
        /// </summary>
        public static readonly RoutedUICommand AddParagraph = new RoutedUICommand("Add Paragraph",
            "AddParagraph", typeof(ListBoxEditableParagraphsCommands));

        public static readonly RoutedUICommand AddContainer = new RoutedUICommand("Add Container",
            "AddContainer", typeof(ListBoxEditableParagraphsCommands));

        public static readonly RoutedUICommand Delete = new RoutedUICommand("Delete",
            "Delete", typeof(ListBoxEditableParagraphsCommands));

        public static readonly RoutedUICommand MoveUp = new RoutedUICommand("Move up",
            "MoveUp", typeof(ListBoxEditableParagraphsCommands));

        public static readonly RoutedUICommand MoveDown = new RoutedUICommand("Move down",
            "MoveDown", typeof(ListBoxEditableParagraphsCommands));

        public static readonly RoutedUICommand MoveToTop = new RoutedUICommand("Move top",
            "MoveToTop", typeof(ListBoxEditableParagraphsCommands));

        public static readonly RoutedUICommand MoveToBottom = new RoutedUICommand("Move bottom",
            "MoveToBottom", typeof(ListBoxEditableParagraphsCommands));

        public static readonly RoutedUICommand EditProperties = new RoutedUICommand("Edit Properties",
            "EditProperties", typeof(ListBoxEditableParagraphsCommands));

        public static readonly RoutedUICommand EditPropertiesOf = new RoutedUICommand("Edit Properties of",
            "EditPropertiesOf", typeof(ListBoxEditableParagraphsCommands));

        public static readonly RoutedUICommand Edit = new RoutedUICommand("Edit",
            "Edit", typeof(ListBoxEditableParagraphsCommands));

        public static readonly RoutedUICommand Move = new RoutedUICommand("Move",
            "Move", typeof(ListBoxEditableParagraphsCommands));

        /// <summary>
        /// Copy and Delete are separate instances from ApplicationCommands.Copy and
        /// ApplicationCommands.Delete, so bindings for those built-in commands do not handle these.
        /// </summary>
        public static readonly RoutedUICommand Copy = new RoutedUICommand("Copy",
            "Copy", typeof(ListBoxEditableParagraphsCommands));

        public static readonly RoutedUICommand Clone = new RoutedUICommand("Clone",
            "Clone", typeof(ListBoxEditableParagraphsCommands));

        public static readonly RoutedUICommand Refresh = new RoutedUICommand("Refresh",
            "Refresh", typeof(ListBoxEditableParagraphsCommands));

        /// <summary>
        /// Unlike the other commands, the display text here matches the name, without spaces.
        /// </summary>
        public static readonly RoutedUICommand CreateShadowCopy = new RoutedUICommand("CreateShadowCopy",
            "CreateShadowCopy", typeof(ListBoxEditableParagraphsCommands));
    }
}
