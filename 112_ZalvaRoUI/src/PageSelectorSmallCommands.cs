namespace ZalvaRo.UI
{
    /// <summary>
    /// Custom commands for the <see cref="PageSelectorSmall"/> control
    /// </summary>
    public static class PageSelectorSmallCommands
    {
        /// <summary>
        /// Select a page
        /// </summary>
        public static readonly System.Windows.Input.RoutedUICommand Select =
            new System.Windows.Input.RoutedUICommand("Select", "Select", typeof(PageSelectorSmallCommands));

        /// <summary>
        /// Deselect a page
        /// </summary>
        public static readonly System.Windows.Input.RoutedUICommand Delete =
            new System.Windows.Input.RoutedUICommand("Delete", "Delete", typeof(PageSelectorSmallCommands));
        
        /// <summary>
        /// Goto a page
        /// </summary>
        public static readonly System.Windows.Input.RoutedUICommand Go = 
            new System.Windows.Input.RoutedUICommand("Go", "Go", typeof(PageSelectorSmallCommands));

        /// <summary>
        /// Set the page to inherited from parent page
        /// </summary>
        public static readonly System.Windows.Input.RoutedUICommand Inherit = 
            new System.Windows.Input.RoutedUICommand("Inherit", "Inherit", typeof(PageSelectorSmallCommands));
    }
}
