using System.Windows.Input;

namespace NGPluginParagraphFactPanoNS
{
    /// <summary>
    /// Contains the commands that can be triggered in the ListBoxEditableList control. The commands
    /// must be handled in context, if the handler isn't located within the window where the control
    /// is placed, the behaviour is unexpected and undefined.
    /// <example>
    /// 	<code xml:space="preserve">
    /// 		<local:ListBoxEditableList.CommandBindings>
    ///             <CommandBinding Command="{x:Static local:ListBoxEditableListCommands.Edit}"
    ///                             CanExecute="CommandBindingEdit_CanExecute" 
    ///                             Executed="CommandBindingEdit_Executed" />
    ///             <CommandBinding Command="{x:Static local:ListBoxEditableListCommands.AddNew}"
    ///                             Executed="CommandBindingAddNew_Executed" />
    ///             <CommandBinding Command="{x:Static local:ListBoxEditableListCommands.Delete}"
    ///                             CanExecute="CommandBindingDelete_CanExecute" 
    ///                             Executed="CommandBindingDelete_Executed" />
    ///             <CommandBinding Command="{x:Static local:ListBoxEditableListCommands.MoveUp}"
    ///                             CanExecute="CommandBindingMoveUp_CanExecute" 
    ///                             Executed="CommandBindingMoveUp_Executed" />
    ///             <CommandBinding Command="{x:Static local:ListBoxEditableListCommands.MoveDown}"
    ///                             CanExecute="CommandBindingMoveDown_CanExecute" 
    ///                             Executed="CommandBindingMoveDown_Executed" /> 
    ///             <CommandBinding Command="{x:Static local:ListBoxEditableListCommands.MoveToTop}"
    ///                             CanExecute="CommandBindingMoveUp_CanExecute" 
    ///                             Executed="CommandBindingMoveToTop_Executed" />
    ///             <CommandBinding Command="{x:Static local:ListBoxEditableListCommands.MoveToBottom}"
    ///                             CanExecute="CommandBindingMoveDown_CanExecute" 
    ///                             Executed="CommandBindingMoveToBottom_Executed" />
    ///         </local:ListBoxEditableList.CommandBindings>	  
    ///     </code>
    ///     In this example, the window contains at least one instance of ListBoxEditableList.
    /// </example>
    /// </summary>
    public static class ListBoxEditableListCommands
    {
        /// <summary>
        /// The first argument is the visible text used as button content; the second is the command
        /// name.
        /// </summary>
        public static readonly RoutedUICommand Edit = new RoutedUICommand("Edit", "Edit", typeof(ListBoxEditableListCommands));
        public static readonly RoutedUICommand Delete = new RoutedUICommand("Delete", "Delete", typeof(ListBoxEditableListCommands));
        /// <summary>
        /// The editable list's buttons show this text through Command.Text, so changing it changes
        /// the caption.
        /// </summary>
        public static readonly RoutedUICommand AddNew = new RoutedUICommand("Add New", "AddNew", typeof(ListBoxEditableListCommands));
        public static readonly RoutedUICommand MoveUp = new RoutedUICommand("Move up", "MoveUp", typeof(ListBoxEditableListCommands));
        public static readonly RoutedUICommand MoveDown = new RoutedUICommand("Move down", "MoveDown", typeof(ListBoxEditableListCommands));
        /// <summary>
        /// MoveToTop shares MoveUp's CanExecute, so it is enabled exactly when moving up is
        /// possible.
        /// </summary>
        public static readonly RoutedUICommand MoveToTop = new RoutedUICommand("Move top", "MoveToTop", typeof(ListBoxEditableListCommands));
        /// <summary>
        /// MoveToBottom likewise reuses MoveDown's CanExecute handler.
        /// </summary>
        public static readonly RoutedUICommand MoveToBottom = new RoutedUICommand("Move bottom", "MoveToBottom", typeof(ListBoxEditableListCommands));
    }
}
