/*
 * Shows a modal window bound to a session and reports whether it was closed with the close button.
 * The session is kept in a dependency property, and the window is its own DataContext, so XAML
 * bindings can reach Session and anything under it. Every Show overload builds a new window,
 * places it, runs it modally and maps the nullable dialog result to a plain bool.
 */
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace ZalvaRo.UI
{
    /// <summary>
    /// Interaction logic for WindowAccess.xaml
    /// </summary>
    public partial class WindowAccess : Window
    {
        // .NET

        [Category("Common Properties")]
        public NGSession Session
        {
            get { return (NGSession)GetValue(SessionProperty); }
            set { SetValue(SessionProperty, value); }
        }

        public static readonly DependencyProperty SessionProperty =
            DependencyProperty.Register("Session", typeof(NGSession), typeof(WindowAccess), new UIPropertyMetadata(null));

        // non .NET

        public WindowAccess(NGSession session)
        {
            Session = session;
            // This is set before InitializeComponent, so bindings created by the XAML already find
            // this window as their source.
            this.DataContext = this;
            InitializeComponent();
        }

        public static bool Show(NGSession session)
        {
            WindowAccess windowAccess = new WindowAccess(session);
            windowAccess.WindowStartupLocation = WindowStartupLocation.CenterScreen;
            // ShowDialog returns bool?, so comparing with true turns both false and null into
            // false.
            return windowAccess.ShowDialog() == true;
        }

        public static bool Show(NGSession session, Window owner)
        {
            WindowAccess windowAccess = new WindowAccess(session);
            windowAccess.Owner = owner;
            windowAccess.WindowStartupLocation = WindowStartupLocation.CenterOwner;
            return windowAccess.ShowDialog() == true;
        }

        public static bool Show(NGSession session, Control owner)
        {
            // Finds the window that contains the control and reuses the owner-centred overload.
            return Show(session, NGUI.GetParentWindow(owner));
        }

        private void buttonClose_Click(object sender, RoutedEventArgs e)
        {
            // Setting DialogResult closes the modal window and makes ShowDialog return true.
            DialogResult = true;
        }

        private void CommandBindingHelp_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            NGUI.ShowHelpForWindow(this, false);
        }
    }
}
