using System.Windows.Input;


namespace ZalvaRo.UI
{
    /// <summary>
    /// Definition of WPF commands specific to this control
    /// </summary>
    public static class PictureSelectorMinimalCommands
    {
        /// <summary>
        /// Selects picture
        /// </summary>
        public static readonly RoutedUICommand Select = new RoutedUICommand
                ("Select", "Select", typeof(PictureSelectorMinimalCommands));

        /// <summary>
        /// Deletes current picture
        /// </summary>
        public static readonly RoutedUICommand Delete = new RoutedUICommand
                ("Delete", "Delete", typeof(PictureSelectorMinimalCommands));
    }
}
