/*
 * Modal dialog that lets the user pick a project template and writes the chosen id into the given
 * project on confirmation. The Show overloads center the window on the screen or on the owner, and
 * return true only for a confirmed dialog. OK runs Validate, which asks for a second confirmation,
 * and only then copies the picker selection into the project.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using ZalvaRo.UI.Project;
using ZalvaRo.UI;

namespace ProjectCentralNS
{
    public partial class WindowWipeProject : Window
    {
        private NGProject project;

        public WindowWipeProject(NGProject project) {
            this.project = project;
            InitializeComponent();
        }

        public static bool Show(NGProject project) {
            var window = new WindowWipeProject(project);
            window.WindowStartupLocation = WindowStartupLocation.CenterScreen;
            return window.ShowDialog() == true;
        }

        public static bool Show(NGProject project, Window owner) {
            var window = new WindowWipeProject(project);
            window.Owner = owner;
            window.WindowStartupLocation = WindowStartupLocation.CenterOwner;
            return window.ShowDialog() == true;
        }

        public static bool Show(NGProject project, Control owner) {
            return Show(project, NGUI.GetParentWindow(owner));
        }

        private bool Accept() {
            if (this.Validate()) {
                this.ReadFromControls();
                return true;
            }
            return false;
        }

        private void WriteToControls() {
            // The picker starts with an empty id, so no template is preselected.
            this.templatePicker.SelectedProjectTemplateId = "";
        }

        private void ReadFromControls() {
            this.project.ProjectTemplate = this.templatePicker.SelectedProjectTemplateId;
        }

        private bool Validate() {
            // Cancel is the default button of the confirmation box. Pressing Enter or closing the
            // box keeps this dialog open and leaves the project unchanged.
            if(MessageBox.Show((string)this.FindResource("confirm"), this.Title, MessageBoxButton.OKCancel, MessageBoxImage.Warning, MessageBoxResult.Cancel) == MessageBoxResult.Cancel) {
                return false;
            }
            return true;
        }

        private void buttonCancel_Click(object sender, RoutedEventArgs e) {

        }

        private void buttonOK_Click(object sender, RoutedEventArgs e) {
            if (this.Accept()) {
                this.DialogResult = true;
            }
        }

        private void Window_Loaded(object sender, RoutedEventArgs e) {
            this.WriteToControls();
        }

        private void CommandBindingHelp_Executed(object sender, ExecutedRoutedEventArgs e) {
            // Opens the application's .chm file next to the executable, located through
            // App.HelpFile.
            NGUI.ShowHelpForWindow(App.HelpFile, this);
        }
    }
}
