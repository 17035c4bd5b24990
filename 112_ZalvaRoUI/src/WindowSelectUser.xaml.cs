/*
 * A modal picker for one NGUser of the given session. SelectUser shows it with an optional
 * preselected user and a caller-supplied check, and returns the accepted user, or null when the
 * dialog closes any other way. Once the list reaches the Normal load state, the preselected user
 * is found by ObjectUID and selected. OK or a double-click goes through Validate, which needs a
 * selection and an empty string from the check, before ReadFromControls copies the selection into
 * user and the dialog closes.
 */
using System;
using System.Windows;
using System.Windows.Input;
using System.Windows.Controls;

namespace ZalvaRo.UI
{
    public partial class WindowSelectUser : Window
    {
        #region Event handler
        private void CommandBindingHelp_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            NGUI.ShowHelpForWindow(this, false);
        }
        #endregion

        #region Properties
        /// <summary>
        /// Assigned in the constructor before InitializeComponent, so the session is present while
        /// the XAML content is created.
        /// </summary>
        public NGSession Session
        {
            get { return (NGSession)GetValue(SessionProperty); }
            set { SetValue(SessionProperty, value); }
        }

        /// <summary>
        /// Holds the preselected user on entry and the accepted user after Accept; SelectUser
        /// returns it only when DialogResult is true.
        /// </summary>
        NGUser user { get; set; }

        public static readonly DependencyProperty SessionProperty = DependencyProperty.Register("Session", typeof(NGSession),
            typeof(WindowSelectUser), new UIPropertyMetadata(null));
        #endregion

        #region Logic
        /// <summary>
        /// A handler returns "" to accept the user; any other text appears in a message box and the
        /// dialog stays open.
        /// </summary>
        public event Func<NGUser, string> ValidateSelection;
        #endregion

        #region Construction
        public WindowSelectUser(NGSession session)
        {
            Session = session;
            InitializeComponent();
        }

        /// <summary>
        /// Passing null for user preselects nothing; a null validateSelection adds no handler, so
        /// only the no-selection check runs.
        /// </summary>
        public static NGUser SelectUser(NGUser user, NGSession session, Func<NGUser, string> validateSelection)
        {
            WindowSelectUser window = new WindowSelectUser(session);
            window.ValidateSelection += validateSelection;
            window.user = user;

            if (window.ShowDialog() == true)
                return window.user;
            return null;
        }
        #endregion

        #region Private methods
        bool Validate()
        {
            if (listBoxItems.innerListBox.SelectedItem == null)
            {
                MessageBox.Show((string)FindResource("ErrorNoSelection"),
                    this.Title, MessageBoxButton.OK, MessageBoxImage.Exclamation);
                return false;
            }

            if (ValidateSelection != null)
            {
                string failureReason = ValidateSelection((NGUser)listBoxItems.innerListBox.SelectedItem);
                if (failureReason != "")
                {
                    MessageBox.Show(failureReason,
                        this.Title, MessageBoxButton.OK, MessageBoxImage.Exclamation);
                    return false;
                }
            }
            return true;
        }

        void ReadFromControls()
        {
                user = (NGUser)listBoxItems.innerListBox.SelectedItem;
        }

        void Accept()
        {
            if (Validate())
            {
                ReadFromControls();
                this.DialogResult = true;
            }
        }

        /// <summary>
        /// The OK button works only while the list is in the Normal state; the preselection is
        /// applied only when no item is selected yet.
        /// </summary>
        private void listBoxItems_LoadStateChanged(NGObject.LoadStates loadState)
        {
            buttonOK.IsEnabled = loadState == NGObject.LoadStates.Normal;
            if(loadState == NGObject.LoadStates.Normal && listBoxItems.innerListBox.SelectedItem == null)
                WriteToControls();
        }

        /// <summary>
        /// Queued at Background priority so the list can build its items and containers first; if
        /// no item has the same ObjectUID nothing is selected, and if no container is returned for
        /// the index the focus step is skipped.
        /// </summary>
        void WriteToControls()
        {
            if (user != null)
            {

                Action action = (() =>
                {
                    foreach (NGUser u in listBoxItems.innerListBox.Items)
                    {
                        if (user.ObjectUID == u.ObjectUID)
                        {
                            listBoxItems.innerListBox.SelectedItem = u;
                            listBoxItems.innerListBox.ScrollIntoView(u);
                            ListBoxItem lz = listBoxItems.innerListBox.ItemContainerGenerator.ContainerFromIndex(listBoxItems.innerListBox.SelectedIndex) as ListBoxItem;
                            if (lz != null)
                                lz.Focus();
                            break;
                        }
                    }
                });
                Dispatcher.BeginInvoke(action, System.Windows.Threading.DispatcherPriority.Background);
            }
        }


        #endregion

        #region GUI event handler
        private void buttonLogin_Click(object sender, RoutedEventArgs e)
        {
            Accept();
        }

        private void listBoxItems_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            Accept();
        }

        #endregion
    }
}
