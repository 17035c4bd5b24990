/*
 * Shows a modal users-and-groups window for a session. The Show overloads build it, place it on
 * screen or over an owner, and return true only when OK closed it. The session is stored in a
 * dependency property before the markup loads. On load, the window's first laid-out size becomes
 * its minimum size.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace ZalvaRo.UI {
    /// <summary>
    /// Interaction logic for WindowUsersAndGroups.xaml
    /// </summary>
    public partial class WindowUsersAndGroups : Window {
        // Dependency attributes
        public static readonly DependencyProperty SessionProperty =
          DependencyProperty.Register("Session", typeof(NGSession), typeof(WindowUsersAndGroups), new UIPropertyMetadata(null));

        /// <summary>
        /// Session is set before InitializeComponent, so its value is in place when the markup is
        /// loaded.
        /// </summary>
        public WindowUsersAndGroups(NGSession session) {
            Session = session;

            InitializeComponent();
        }

        [System.ComponentModel.Category("Common Properties")]
        public NGSession Session {
            get { return (NGSession)GetValue(SessionProperty); }
            set { SetValue(SessionProperty, value); }
        }

        /// <summary>
        /// ShowDialog returns false or null when the window is closed without OK, and both give
        /// false here.
        /// </summary>
        public static bool Show(NGSession session) {
            WindowUsersAndGroups wndLogon = new WindowUsersAndGroups(session);
            wndLogon.WindowStartupLocation = WindowStartupLocation.CenterScreen;

            return wndLogon.ShowDialog() == true;
        }

        public static bool Show(NGSession session, System.Windows.Window owner) {
            WindowUsersAndGroups wndLogon = new WindowUsersAndGroups(session);
            wndLogon.Owner = owner;
            wndLogon.WindowStartupLocation = WindowStartupLocation.CenterOwner;
            return wndLogon.ShowDialog() == true;
        }

        /// <summary>
        /// Finds the window that holds the control with NGUI.GetParentWindow and then uses the
        /// Window overload.
        /// </summary>
        public static bool Show(NGSession session, System.Windows.Controls.Control owner) {
            return Show(session, NGUI.GetParentWindow(owner));
        }

        private void CommandBindingHelp_Executed(object sender, ExecutedRoutedEventArgs e) {
            NGUI.ShowHelpForWindow(this);
        }

        private void buttonOK_Click(object sender, RoutedEventArgs e) {
            DialogResult = true;
        }

        /// <summary>
        /// Loaded comes after the first layout, so ActualWidth and ActualHeight hold the initial
        /// size. Making that size the minimum lets the window grow but not shrink below it.
        /// </summary>
        private void Window_Loaded(object sender, RoutedEventArgs e) {
            MinWidth = ActualWidth;
            MinHeight = ActualHeight;
        }
    }
}
