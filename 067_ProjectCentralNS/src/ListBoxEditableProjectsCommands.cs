/*
 * Defines the routed UI commands for the editable project list and its surrounding screens. They
 * cover list editing (add, delete, reordering, save, open) and project-wide actions such as
 * cloning, backup, import and export, search, sort, license management and the about box. The
 * class holds no logic: each field is one shared command instance, and whichever element registers
 * a CommandBinding or input binding for it supplies the Execute and CanExecute behaviour. WPF
 * matches bindings by instance, so XAML and code must use these static fields rather than create
 * new commands with the same name.
 */
using System.Windows.Input;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows;
using ZalvaRo.UI.Project;

namespace ProjectCentralNS
{
    public static class ListBoxEditableProjectsCommands
    {
        /// <summary>
        /// The first argument is the display text that menus and buttons can show, the second is
        /// the command name, and the owner type is recorded as this class.
        /// </summary>
        public static readonly RoutedUICommand Add = new RoutedUICommand("Add", "Add", typeof(ListBoxEditableProjectsCommands));
        public static readonly RoutedUICommand Delete = new RoutedUICommand("Delete", "Delete", typeof(ListBoxEditableProjectsCommands));
        /// <summary>
        /// The four move commands are the only ones here whose display text contains a space and
        /// differs from the name, for example "Move up" against "MoveUp".
        /// </summary>
        public static readonly RoutedUICommand MoveUp = new RoutedUICommand("Move up", "MoveUp", typeof(ListBoxEditableProjectsCommands));
        public static readonly RoutedUICommand MoveDown = new RoutedUICommand("Move down", "MoveDown", typeof(ListBoxEditableProjectsCommands));
        public static readonly RoutedUICommand MoveToTop = new RoutedUICommand("Move top", "MoveToTop", typeof(ListBoxEditableProjectsCommands));
        public static readonly RoutedUICommand MoveToBottom = new RoutedUICommand("Move bottom", "MoveToBottom", typeof(ListBoxEditableProjectsCommands));
        public static readonly RoutedUICommand Save = new RoutedUICommand("Save", "Save", typeof(ListBoxEditableProjectsCommands));
        public static readonly RoutedUICommand Open = new RoutedUICommand("Open", "Open", typeof(ListBoxEditableProjectsCommands));
        public static readonly RoutedUICommand CreateSubProject = new RoutedUICommand("CreateSubProject", "CreateSubProject", typeof(ListBoxEditableProjectsCommands));
        public static readonly RoutedUICommand UpdateProjects = new RoutedUICommand("UpdateProjects", "UpdateProjects", typeof(ListBoxEditableProjectsCommands));
        public static readonly RoutedUICommand BackupProjects = new RoutedUICommand("BackupProjects", "BackupProjects", typeof(ListBoxEditableProjectsCommands));
        public static readonly RoutedUICommand CloneProject = new RoutedUICommand("CloneProject", "CloneProject", typeof(ListBoxEditableProjectsCommands));
        public static readonly RoutedUICommand ManageLicense = new RoutedUICommand("ManageLicense", "ManageLicense", typeof(ListBoxEditableProjectsCommands));
        public static readonly RoutedUICommand About = new RoutedUICommand("About", "About", typeof(ListBoxEditableProjectsCommands));
        public static readonly RoutedUICommand Search = new RoutedUICommand("Search", "Search", typeof(ListBoxEditableProjectsCommands));
        public static readonly RoutedUICommand Sort = new RoutedUICommand("Sort", "Sort", typeof(ListBoxEditableProjectsCommands));
        public static readonly RoutedUICommand ExportProjects = new RoutedUICommand("ExportProjects", "ExportProjects", typeof(ListBoxEditableProjectsCommands));
        public static readonly RoutedUICommand ImportProjects = new RoutedUICommand("ImportProjects", "ImportProjects", typeof(ListBoxEditableProjectsCommands));
    }
}
