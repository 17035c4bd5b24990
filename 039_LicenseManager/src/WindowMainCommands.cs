/*
 * Declares the add and delete routed commands that the main window's command bindings handle.
 */
using System.Windows.Input;

namespace LicenseManager
{
    public static class WindowMainCommands
    {
        public static readonly RoutedUICommand AddLicense = new RoutedUICommand("AddLicense", "AddLicense", typeof(WindowMainCommands));
        public static readonly RoutedUICommand DeleteLicense = new RoutedUICommand("DeleteLicense", "DeleteLicense", typeof(WindowMainCommands));
    }
}
