namespace ZalvaRo.UI
{
    using System.Windows.Input;
	
	/// <summary>
	/// Defines the commands that are available to the List Box Items Checkable user control.
	/// </summary>
	public static class ListBoxItemsCheckableCommands
    {
        /// <summary>
        /// Command to check the selected items.
        /// </summary>
        public static readonly RoutedUICommand CheckSelected = new RoutedUICommand("CheckSelected", "CheckSelected", typeof(ListBoxItemsCheckableCommands));

        /// <summary>
        /// Command to clear the checked flag of the selected items.
        /// </summary>
        public static readonly RoutedUICommand UncheckSelected = new RoutedUICommand("UncheckSelected", "UncheckSelected", typeof(ListBoxItemsCheckableCommands));
    }
}
