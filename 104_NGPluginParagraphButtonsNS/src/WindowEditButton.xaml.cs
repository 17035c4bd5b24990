/*
 * Modal dialog that edits one ListItemButton in place: its link, link title, caption and icon. The
 * static Show overloads create the window, position it and return true only when it ended with
 * DialogResult true. On load, WriteToControls copies the item into the controls. On OK, Validate
 * checks the caption and link, and only then does ReadFromControls write the values back, so any
 * other way of closing leaves the item untouched.
 */
using ZalvaRo.UI;
using System.Windows;


namespace NGPluginParagraphButtonsNS {
    public partial class WindowEditButton : Window {

        public static readonly DependencyProperty SessionProperty = DependencyProperty.Register( "Session",
                typeof(ZalvaRo.NGSession), typeof(WindowEditButton), new UIPropertyMetadata( null ) );

        [System.ComponentModel.Category( "Common Properties" )]
        public ZalvaRo.NGSession Session {
            get {
                return (ZalvaRo.NGSession)this.GetValue( WindowEditButton.SessionProperty );
            }
            set {
                this.SetValue( WindowEditButton.SessionProperty, value );
            }
        }


        /// <summary>
        /// Set once in the constructor; ReadFromControls writes the edited values into this
        /// instance.
        /// </summary>
        private ListItemButton Item;


        /// <summary>
        /// Session and item are stored before InitializeComponent; the controls are filled later,
        /// in Window_Loaded.
        /// </summary>
        public WindowEditButton( ZalvaRo.NGSession session, ListItemButton Button ) {
            this.Session = session;
            this.Item = Button;
            this.InitializeComponent();
        }


        public static bool Show( ZalvaRo.NGSession session, ListItemButton Button ) {
            WindowEditButton window = new WindowEditButton( session, Button );
            window.WindowStartupLocation = WindowStartupLocation.CenterScreen;
            // ShowDialog returns a nullable bool, so both false and null count as not confirmed.
            return window.ShowDialog() == true;
        }


        public static bool Show( ZalvaRo.NGSession session, ListItemButton Button, Window owner ) {
            WindowEditButton window = new WindowEditButton( session, Button );
            window.Owner = owner;
            window.WindowStartupLocation = WindowStartupLocation.CenterOwner;
            return window.ShowDialog() == true;
        }


        /// <summary>
        /// Finds the window that contains the given control and uses it as owner, so the dialog is
        /// centred on that window.
        /// </summary>
        public static bool Show( ZalvaRo.NGSession session, ListItemButton Button, System.Windows.Controls.Control owner ) {
            return Show( session, Button, NGUI.GetParentWindow( owner ) );
        }


        private bool Accept() {
            if ( this.Validate() ) {
                this.ReadFromControls();
                return true;
            } else {
                return false;
            }
        }


        private void WriteToControls() {
            this.linkSelector.SelectedLink = new ZalvaRo.NGLink( this.Item.LinkUid );
            this.linkSelector.SelectedLink.Properties.Title = this.Item.LinkTitle;

            this.textBoxCaption.Text = this.Item.LinkCaption;

            this.listBoxIcon.SelectedUID = this.Item.Icon;
        }


        private void ReadFromControls() {
            // The link is stored as its string form, which WriteToControls later turns back into
            // an NGLink from LinkUid.
            this.Item.LinkUid = this.linkSelector.SelectedLink.ToString();
            this.Item.LinkTitle = this.linkSelector.SelectedLink.Properties.Title;

            this.Item.LinkCaption = this.textBoxCaption.Text;

            this.Item.Icon = this.listBoxIcon.SelectedUID;
        }


        /// <summary>
        /// prüft, ob die nötigen Daten angegeben wurden
        /// </summary>
        /// <returns><see langword="true"/>: alle nötigen Angaben wurden gemacht<br />
        /// <see langword="false"/>: NICHT alle nötigen Angaben wurden gemacht</returns>
        private bool Validate() {
            // The checks run in order and stop at the first failure: an empty caption moves focus
            // to the text box before the warning, while an empty link only shows a warning.
            if ( this.textBoxCaption.Text == "" ) {
                this.textBoxCaption.Focus();
                MessageBox.Show( (string)this.Resources["noCaption"], this.Title, MessageBoxButton.OK, MessageBoxImage.Warning );
                return false;
            }

            if ( this.linkSelector.SelectedLink.ToString() == "" ) {
                MessageBox.Show( (string)this.Resources["noLink"], this.Title, MessageBoxButton.OK, MessageBoxImage.Warning );
                return false;
            }

            return true;
        }


        private void buttonCancel_Click( object sender, RoutedEventArgs e ) {
        }

        private void buttonOK_Click( object sender, RoutedEventArgs e ) {
            if ( this.Accept() ) {
                // Setting DialogResult closes the modal window; when validation fails, the window
                // stays open so the input can be corrected.
                this.DialogResult = true;
            }
        }

        private void Window_Loaded( object sender, RoutedEventArgs e ) {
            this.WriteToControls();
        }

        private void CommandBindingHelp_Executed( object sender, System.Windows.Input.ExecutedRoutedEventArgs e ) {
            ZalvaRo.UI.NGUI.ShowHelpForWindow( NGPluginParagraphFactoryButtons.HelpFileHelper, this );
        }
    }
}
