/*
 * Defines the routed commands used by the calendar editor, with display texts read from
 * PluginResources so they follow the loaded resource strings. The static constructor then attaches
 * keyboard shortcuts: Page Down and Page Up for months, the same keys with Shift for years, Home
 * for today, and Ctrl+Shift+V for paste link.
 */
using System.Windows.Input;

namespace NGPluginParagraphCalendarNS
{ 
    /// <summary>
    /// EditorControlDefaultCommands
    /// </summary>
    public static class EditorControlDefaultCommands
    {
        /// <summary>
        /// Reading PluginResources.Instance here creates the shared resource dictionary if it does
        /// not exist yet.
        /// </summary>
        public static readonly RoutedUICommand NextMonth = new RoutedUICommand((string)PluginResources.Instance["nextMonth"], "NextMonth", typeof(EditorControlDefaultCommands));

        public static readonly RoutedUICommand PrevMonth = new RoutedUICommand((string)PluginResources.Instance["prevMonth"], "PrevMonth", typeof(EditorControlDefaultCommands));

        public static readonly RoutedUICommand NextYear = new RoutedUICommand((string)PluginResources.Instance["nextYear"], "NextYear", typeof(EditorControlDefaultCommands));

        public static readonly RoutedUICommand PrevYear = new RoutedUICommand((string)PluginResources.Instance["prevYear"], "PrevYear", typeof(EditorControlDefaultCommands));

        public static readonly RoutedUICommand Today = new RoutedUICommand((string)PluginResources.Instance["today"], "Today", typeof(EditorControlDefaultCommands));


        public static readonly RoutedUICommand Add = new RoutedUICommand((string)PluginResources.Instance["addEvent"], "Add", typeof(EditorControlDefaultCommands));

        /// <summary>
        /// The only command whose text is a literal rather than a resource string.
        /// </summary>
        public static readonly RoutedUICommand Settings = new RoutedUICommand("Settings", "Settings", typeof(EditorControlDefaultCommands));


        public static readonly RoutedUICommand PasteLink = new RoutedUICommand((string)PluginResources.Instance["pasteLink"], "PasteLink", typeof(EditorControlDefaultCommands));

        public static readonly RoutedUICommand CopyLink = new RoutedUICommand((string)PluginResources.Instance["copyLink"], "CopyLink", typeof(EditorControlDefaultCommands));

        /// <summary>
        /// EditorControlDefaultCommands
        /// </summary>
        static EditorControlDefaultCommands()
        {
            // Static field initializers run before this body, so every command already exists
            // here. Key.Next and Key.Prior are the Page Down and Page Up keys, and the third
            // argument is the localized display text for the shortcut.
            NextMonth.InputGestures.Add(new KeyGesture(Key.Next, ModifierKeys.None, (string)PluginResources.Instance["pageDown"]));
            PrevMonth.InputGestures.Add(new KeyGesture(Key.Prior, ModifierKeys.None, (string)PluginResources.Instance["pageUp"]));
            NextYear.InputGestures.Add(new KeyGesture(Key.Next, ModifierKeys.Shift, (string)PluginResources.Instance["pageShiftDown"]));
            PrevYear.InputGestures.Add(new KeyGesture(Key.Prior, ModifierKeys.Shift, (string)PluginResources.Instance["pageShiftUp"]));
            Today.InputGestures.Add(new KeyGesture(Key.Home, ModifierKeys.None, (string)PluginResources.Instance["home"]));
            // Add, Settings and CopyLink get no gesture here.
            PasteLink.InputGestures.Add(new KeyGesture(Key.V, ModifierKeys.Control | ModifierKeys.Shift, (string)PluginResources.Instance["keyPasteLink"]));
        }



    }
}
