/*
 * Edits a realm's name in a modal dialog and saves it through the session's realm controller.
 * Window_Loaded fills the text box from the original realm. OK runs Accept, which trims and checks
 * the name, builds an edited clone, and queues a save only when the clone differs from the
 * original. The save callbacks then either copy the clone back into the caller's realm and close
 * with true, or report the error and leave the dialog open for another try. The caller's realm is
 * changed only after a successful save.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace ZalvaRo.UI
{
    /// <summary>
    /// Interaction logic for WindowEditRealm.xaml
    /// </summary>
    public partial class WindowEditRealm : Window
    {
        public static readonly DependencyProperty SessionProperty = DependencyProperty.Register("Session", typeof(NGSession), typeof(WindowEditRealm), new UIPropertyMetadata(null));

        public NGSession Session
        {
            get { return (NGSession)GetValue(SessionProperty); }
            set { SetValue(SessionProperty, value); }
        }

        /// <summary>
        /// Session is assigned before InitializeComponent, so it is already set when the elements
        /// declared in XAML are created.
        /// </summary>
        public WindowEditRealm(NGRealm realm, NGSession session)
        {
            this.originalRealm = realm;
            this.Session = session;
            InitializeComponent();
        }

        /// <summary>
        /// Each overload returns the dialog result, which is true once a changed name has been
        /// saved.
        /// </summary>
        public static bool EditRealm(NGRealm realm, NGSession session)
        {
            WindowEditRealm w = new WindowEditRealm(realm, session);
            w.WindowStartupLocation = WindowStartupLocation.CenterScreen;
            return (bool)w.ShowDialog();
        }

        public static bool EditRealm(NGRealm realm, NGSession session, Window owner)
        {
            WindowEditRealm w = new WindowEditRealm(realm, session);
            w.WindowStartupLocation = WindowStartupLocation.CenterOwner;
            w.Owner = owner;
            return (bool)w.ShowDialog();
        }

        /// <summary>
        /// Finds the window that contains the control and centers the dialog on it through the
        /// Window overload.
        /// </summary>
        public static bool EditRealm(NGRealm realm, NGSession session, Control ownerControl)
        {
            Window owner = NGUI.GetParentWindow(ownerControl);
            return EditRealm(realm, session, owner);
        }

        private NGRealm originalRealm;

        private NGRealm editedRealm;

        private NGObject.LoadStates loadState;

        /// <summary>
        /// The property can only be set. Saving shows the spinner, locks both buttons and shows a
        /// wait cursor. Every other state, including Error, restores them.
        /// </summary>
        private NGObject.LoadStates LoadState
        {
            set
            {
                loadState = value;
                switch (loadState)
                {
                    case NGObject.LoadStates.Saving:
                        waitSpinnerSave.Visibility = Visibility.Visible;
                        buttonOK.IsEnabled = false;
                        buttonCancel.IsEnabled = false;
                        Cursor = System.Windows.Input.Cursors.Wait;
                        break;
                    default:
                        waitSpinnerSave.Visibility = Visibility.Hidden;
                        buttonOK.IsEnabled = true;
                        buttonCancel.IsEnabled = true;
                        Cursor = null;
                        break;
                }
            }
        }

        private void WriteToControls()
        {
            textBoxName.Text = originalRealm.Name;
            // Selecting the whole name lets the user's first keystroke replace it.
            textBoxName.SelectAll();
        }

        /// <summary>
        /// Validate runs first because it also trims the text box, so ReadFromControls copies the
        /// trimmed name. An unchanged name closes the dialog with false without contacting the
        /// server. Otherwise the buttons stay locked until one of the save callbacks runs.
        /// </summary>
        private void Accept()
        {
            if (Validate())
            {
                this.ReadFromControls();

                if (this.IsDirty())
                {
                    this.LoadState = NGObject.LoadStates.Saving;
                    Session.RealmController.QueueSave(this.editedRealm, this.OnSaveSucces, this.OnSaveError);
                }
                else
                {
                    DialogResult = false;
                }
            }
        }

        /// <summary>
        /// Setting Error re-enables the buttons. A server reply with the value-exists code gets the
        /// same duplicate-name message as the local check in Validate. An example is a name that
        /// appears on the server after that check ran. Other failures go to the shared handler with
        /// this window passed in.
        /// </summary>
        private void OnSaveError(Exception ex)
        {
            this.LoadState = NGObject.LoadStates.Error;
            if ((ex is NGRestException) && (((NGRestException)ex).Code == NG.RestExceptionValueExists))
            {
                string msg = String.Format((string)this.FindResource("ErrorDuplicateName"), this.editedRealm.Name);
                MessageBox.Show(msg, this.Title, MessageBoxButton.OK, MessageBoxImage.Exclamation);
                this.textBoxName.Focus();
                textBoxName.SelectAll();
            }
            else
            {
                NGUI.HandleException(ex, this);
            }
        }

        private void OnSaveSucces(NGObjectChange oc)
        {
            // Copies the saved values into the realm the caller passed, so the caller's object
            // shows the new name.
            editedRealm.CloneTo(this.originalRealm);
            DialogResult = true;
        }

        private void ReadFromControls()
        {
            // A fresh clone is made on every call, so a failed save leaves originalRealm
            // untouched.
            editedRealm = (NGRealm)originalRealm.Clone();

            editedRealm.Name = textBoxName.Text;
        }

        private bool Validate()
        {
            // The text is trimmed in the control itself, so "  Sales " becomes "Sales" and the
            // user sees the change.
            textBoxName.Text = textBoxName.Text.Trim();
            if (textBoxName.Text == String.Empty)
            {
                MessageBox.Show((string)this.FindResource("EmptyNameError"), this.Title, MessageBoxButton.OK, MessageBoxImage.Exclamation);
                this.textBoxName.Focus();
                return false;
            }
            // The comparison ignores case and skips the realm being edited. Renaming "sales" to
            // "Sales" passes, while another realm named "SALES" blocks "Sales".
            foreach (NGRealm r in Session.RealmController.Items)
            {
                if ((r.ObjectUID != originalRealm.ObjectUID) && (String.Compare(r.Name, textBoxName.Text, true) == 0))
                {
                    string msg = String.Format((string)this.FindResource("ErrorDuplicateName"), r.Name);
                    MessageBox.Show(msg, this.Title, MessageBoxButton.OK, MessageBoxImage.Exclamation);
                    this.textBoxName.Focus();
                    textBoxName.SelectAll();
                    return false;
                }
            }
            return true;
        }

        private bool IsDirty()
        {
            return !originalRealm.ComparePropertiesTo(editedRealm);
        }

        private void CommandBindingHelp_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            NGUI.ShowHelpForWindow(this, false);
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            WriteToControls();
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            Accept();
        }
    }
}
