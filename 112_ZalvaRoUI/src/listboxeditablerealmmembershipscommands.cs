/*
 * Declares three routed UI commands, Edit, CheckSelected and UncheckSelected, each using the same
 * string for its text and name. The membership list has Executed handlers named after each
 * command.
 */
using System.Windows.Input;

namespace ZalvaRo.UI
{
    public static class ListBoxEditableRealmMembershipsCommands
    {
        public static readonly RoutedUICommand Edit = new RoutedUICommand("Edit", "Edit", typeof(ListBoxCheckableRealmsCommands));

        public static readonly RoutedUICommand CheckSelected = new RoutedUICommand("CheckSelected", "CheckSelected", typeof(ListBoxCheckableRealmsCommands));
        public static readonly RoutedUICommand UncheckSelected = new RoutedUICommand("UncheckSelected", "UncheckSelected", typeof(ListBoxCheckableRealmsCommands));
    }
}
