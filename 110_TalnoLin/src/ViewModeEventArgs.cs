using System.Windows;


namespace TalnoLin
{
    // Custom event arguments class
    public class ViewModeEventArgs : RoutedEventArgs
    {
        // Property to hold the selected view mode
        public MainWindow.ViewModesMain ViewMode { get; private set; }

        // Constructor
        public ViewModeEventArgs(RoutedEvent routedEvent, MainWindow.ViewModesMain viewMode)
            : base(routedEvent)
        {
            // The mode is fixed at construction and the setter is private, so handlers further
            // along the route all read the same value.
            ViewMode = viewMode;
        }
    }
}
