/*
 * Defines three routed commands, paste link, copy link and reset, which CalendarSelector binds in
 * its constructor to its clipboard handlers and to clearing its calendar UID.
 */
using System.Windows.Input;

namespace NGPluginParagraphCalendarViewNS
{
    public static class CalendarSelectorCommands
    {
        public static readonly RoutedUICommand PasteLink = new RoutedUICommand("PasteLink", "PasteLink", typeof(CalendarSelectorCommands));
        public static readonly RoutedUICommand CopyLink = new RoutedUICommand("CopyLink", "CopyLink", typeof(CalendarSelectorCommands));
        public static readonly RoutedUICommand Reset = new RoutedUICommand("Reset", "Reset", typeof(CalendarSelectorCommands));
    }
}
