/*
 * Modal WPF dialog that edits one TileButton's link, link title, caption and icon. The static Show
 * overloads build the window around the session and button, show it modally and return its dialog
 * result. When the window loads, the button's values are copied into the controls. OK writes them
 * back only after the caption and link pass validation. The changes go into the same TileButton
 * object the caller passed in, so callers read the result from that object.
 */
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using ZalvaRo;
using ZalvaRo.UI;

namespace NGPluginParagraphTileNS
{
    /// <summary>
    /// Interaction logic for WindowEditButton.xaml
    /// </summary>
    public partial class WindowEditButton
    {
        public static readonly DependencyProperty SessionProperty = DependencyProperty.Register(nameof(Session), typeof(NGSession), typeof(WindowEditButton), new UIPropertyMetadata(null));
        [Category("Common Properties")]
        public NGSession Session
        {
            get { return (NGSession)GetValue(SessionProperty); }
            set { SetValue(SessionProperty, value); }
        }

        /// <summary>
        /// The caller's button. ReadFromControls changes it directly, and only after a successful
        /// Validate.
        /// </summary>
        private TileButton Item;





        public WindowEditButton(NGSession session, TileButton Button)
        {
            Session = session;



            Item = Button;

            InitializeComponent();
        }

        // Static method to call this window as a modal dialog.
        public static bool Show(NGSession session, TileButton Button)
        {
            WindowEditButton TCD = new WindowEditButton(session, Button) { WindowStartupLocation = WindowStartupLocation.CenterScreen };
            bool? result = TCD.ShowDialog();
            return (bool)result;
        }

        public static bool Show(NGSession session, TileButton Button, Window owner)
        {
            WindowEditButton TCD = new WindowEditButton(session, Button) { Owner = owner, WindowStartupLocation = WindowStartupLocation.CenterOwner };
            bool? result = TCD.ShowDialog();
            return (bool)result;
        }

        public static bool Show(NGSession session, TileButton Button, Control owner)
        {
            // Finds the control's parent window and uses it as owner, so the dialog is centred on
            // that window.
            return Show(session, Button, owner.GetParentWindow());
        }

        // Button click handling methods.

        private bool Accept()
        {
            if (Validate())
            {
                ReadFromControls();
                return true;
            }
            else
                return false;
        }

        private void WriteToControls()
        {
            // Rebuilds a link object from the stored link string. The title is stored in a
            // separate field, so it has to be put back onto the link by hand.
            linkSelector.SelectedLink = new NGLink(Item.Link);
            linkSelector.SelectedLink.Properties.Title = Item.LinkTitle;

            textBoxCaption.Text = Item.Caption;
            listBoxIcon.SelectedUID = Item.Icon;
        }

        private void ReadFromControls()
        {
            // Stores the link as its string form, which is what WriteToControls passes to the
            // NGLink constructor.
            Item.Link = linkSelector.SelectedLink.ToString();
            Item.LinkTitle = linkSelector.SelectedLink.Properties.Title;
            Item.Caption = textBoxCaption.Text;
            Item.Icon = listBoxIcon.SelectedUID;
        }

        private bool Validate() // Validate contents of fields.
        {
            // Only an exactly empty caption is rejected; a caption of spaces passes. Focus goes to
            // the caption box so the user can fix it.
            if (textBoxCaption.Text == "")
            {
                textBoxCaption.Focus();
                MessageBox.Show((string)Resources["noCaption"], Title, MessageBoxButton.OK, MessageBoxImage.Warning);
                return false;
            }

            if (linkSelector.SelectedLink.ToString() == "")
            {
                MessageBox.Show((string)Resources["noLink"], Title, MessageBoxButton.OK, MessageBoxImage.Warning);
                return false;
            }

            return true;
        }

        // Event handlers

        private void buttonCancel_Click(object sender, RoutedEventArgs e)
        {
        }

        private void buttonOK_Click(object sender, RoutedEventArgs e)
        {
            if (Accept())
            {
                // Setting DialogResult closes the modal window and makes Show return true. On
                // failed validation the window stays open.
                DialogResult = true;
            }
        }

        // Show help if user requests help.

        private void CommandBindingHelp_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            NGUI.ShowHelpForWindow(NGPluginParagraphFactoryTileOne.HelpFileHelper, this);
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // Fills the controls on Loaded, after InitializeComponent has created them.
            WriteToControls();
        }
    }
}
