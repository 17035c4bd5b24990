/*
 * Shows a modal notice that the user lacks permission for an action. A static ShowAccessDenied
 * overload builds the window with the refused action, places it on screen or over an owner, and
 * blocks until it closes. When the window loads it plays the system exclamation sound and chooses
 * the message resource that matches the action. OK closes it with a true dialog result.
 */
using System.Media;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace ZalvaRo.UI {
    /// <summary>
    /// Interaction logic for WindowAccessDenied.xaml
    /// </summary>
    public partial class WindowAccessDenied : Window {
        /// <summary>
        /// Set in the constructor and read only by WriteToControls, which runs on Loaded.
        /// </summary>
        private NGObject.GrantAction action;

        public WindowAccessDenied(NGObject.GrantAction action) {
            this.action = action;
            InitializeComponent();
        }

        private void WriteToControls() {
            // Five actions have a message; any other GrantAction value leaves the message text as
            // the markup set it.
            switch (action) {
                case NGObject.GrantAction.View:
                    // FindResource throws if the key cannot be found, and the cast needs the
                    // resource to be a string.
                    textBlockMessage.Text = (string)FindResource("ErrorView");
                    break;
                case NGObject.GrantAction.Modify:
                    textBlockMessage.Text = (string)FindResource("ErrorModify");
                    break;
                case NGObject.GrantAction.Delete:
                    textBlockMessage.Text = (string)FindResource("ErrorDelete");
                    break;
                case NGObject.GrantAction.Add:
                    textBlockMessage.Text = (string)FindResource("ErrorAdd");
                    break;
                case NGObject.GrantAction.Admin:
                    textBlockMessage.Text = (string)FindResource("ErrorAdmin");
                    break;
            }
        }

        public static void ShowAccessDenied(NGObject.GrantAction action) {
            WindowAccessDenied wndAccessDenied = new WindowAccessDenied(action);
            wndAccessDenied.WindowStartupLocation = WindowStartupLocation.CenterScreen;
            wndAccessDenied.ShowDialog();
        }

        /// <summary>
        /// Centers over the owner rather than the screen; with an owner set, the dialog stays above
        /// that window.
        /// </summary>
        public static void ShowAccessDenied(NGObject.GrantAction action, System.Windows.Window owner) {
            WindowAccessDenied wndAccessDenied = new WindowAccessDenied(action);
            wndAccessDenied.Owner = owner;
            wndAccessDenied.WindowStartupLocation = WindowStartupLocation.CenterOwner;
            wndAccessDenied.ShowDialog();
        }

        /// <summary>
        /// Finds the window that holds the control with NGUI.GetParentWindow and then uses the
        /// Window overload.
        /// </summary>
        public static void ShowAccessDenied(NGObject.GrantAction action, System.Windows.Controls.Control owner) {
            ShowAccessDenied(action, NGUI.GetParentWindow(owner));
        }

        private void CommandBindingHelp_Executed(object sender, ExecutedRoutedEventArgs e) {
            NGUI.ShowHelpForWindow(this);
        }

        private void Window_Loaded(object sender, RoutedEventArgs e) {
            // The sound plays before the text is written, so it comes as the window first appears.
            SystemSounds.Exclamation.Play();
            WriteToControls();
        }

        private void buttonOK_Click(object sender, RoutedEventArgs e) {
            // Setting DialogResult on a window opened with ShowDialog closes it and makes
            // ShowDialog return true.
            DialogResult = true;
        }
    }
}
