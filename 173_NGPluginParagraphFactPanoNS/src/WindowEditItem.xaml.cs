/*
 * A modal dialog that edits the caption, link and icon of one ListItemFactPano. The Show overloads
 * build the window, center it, run ShowDialog and return true only when the window closed with
 * DialogResult true. On load, WriteToControls copies the item into the controls. OK runs Validate
 * and, if it passes, ReadFromControls writes back into the same item object and sets DialogResult,
 * so the caller sees changes only after a confirmed edit.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using ZalvaRo;
using ZalvaRo.UI;

namespace NGPluginParagraphFactPanoNS
{
    /// <summary>
    /// Interaction logic for WindowEditItem.xaml
    /// </summary>
    public partial class WindowEditItem : Window
    {
        public static readonly DependencyProperty SessionProperty = DependencyProperty.Register("Session", typeof(NGSession), typeof(WindowEditItem), new UIPropertyMetadata(null));

        public NGSession Session {
			get { return (NGSession)GetValue(SessionProperty); }
			set { SetValue(SessionProperty, value); }
		}

        /// <summary>
        /// The caller's item; ReadFromControls writes edits directly into this instance.
        /// </summary>
        private ListItemFactPano item;

        #region Public properties
        /// <summary>
        /// Passes through ItemShapes.Shapes so the dictionary is reachable as a property of the
        /// window.
        /// </summary>
        public Dictionary<string, string> Shapes {
			get { return ItemShapes.Shapes; }
		}
        #endregion

        #region Constructors
        public WindowEditItem(NGSession session, ListItemFactPano item)
        {
            this.item = item;
			this.Session = session;
            InitializeComponent();
        }
        #endregion

        #region Static methods for access
		public bool Show(NGSession session, ListItemFactPano item)
        {
            WindowEditItem win = new WindowEditItem(session, item);
            win.WindowStartupLocation = WindowStartupLocation.CenterScreen;
            // ShowDialog returns a nullable bool; comparing it with true maps both false and null
            // to false.
            return win.ShowDialog() == true;
        }

        public static bool Show(NGSession session, ListItemFactPano item, Window owner)
        {
            WindowEditItem win = new WindowEditItem(session, item);
            win.Owner = owner;
            win.WindowStartupLocation = WindowStartupLocation.CenterOwner;
            return win.ShowDialog() == true;
        }

        public static bool Show(NGSession session, ListItemFactPano item, Control owner)
        {
            // Finds the control's parent window through NGUI and delegates to the Window overload,
            // so the dialog is owned by and centered on that window.
            return Show(session, item, NGUI.GetParentWindow(owner));
        }
        #endregion

        #region Dialog management
        private bool Accept() {
            // Nothing is written back unless validation passes, so a rejected OK leaves the item
            // untouched.
            if (Validate()) {
                ReadFromControls();
                return true;
            }
            return false;
        }
        // write data to controls
        private void WriteToControls()
        {
            textBoxCaption.Text = item.Caption;
            // The stored link string is wrapped in an NGLink for the selector; ReadFromControls
            // turns it back into a string with ToString().
            linkSelector.SelectedLink = new NGLink(item.Link);
			listBoxIcon.SelectedValue = item.Icon;
            textBoxCaption.Focus();
        }

        // pull data from controls
        private void ReadFromControls()
        {
            item.Caption = textBoxCaption.Text;
			item.Link = linkSelector.SelectedLink.ToString();
			item.Icon = (string) listBoxIcon.SelectedValue;
        }

        // check everything ok
        private bool Validate()
        {
            // Only an exactly empty caption is rejected, so whitespace passes; focus returns to
            // the caption box for correction.
            if (textBoxCaption.Text == string.Empty)
            {
                MessageBox.Show((string)Resources["resourceEmptyCaption"], Title, MessageBoxButton.OK, MessageBoxImage.Exclamation);
                textBoxCaption.Focus();
                return false;
            }
            // A link whose type is Undefined counts as missing.
            if (linkSelector.SelectedLink.LinkType == NGLink.LinkTypes.Undefined)
            {
                MessageBox.Show((string)Resources["resourceEmptyLink"], Title, MessageBoxButton.OK, MessageBoxImage.Exclamation);
                return false;
            }
            return true;
        }
        #endregion

        #region Command binding handlers
        private void CommandBindingHelp_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            NGUI.ShowHelpForWindow(NGPluginParagraphFactoryFactPano.HelpFileHelper, this);
        }
        #endregion

        #region Control Handlers
        private void buttonCancel_Click(object sender, RoutedEventArgs e)
        {
            // do nothing, window will close with false
        }

        private void buttonOK_Click(object sender, RoutedEventArgs e)
        {
            if (Accept())
            {
                // Setting DialogResult on a modal window closes it, and ShowDialog then returns
                // true.
                this.DialogResult = true;
            }
            // window remains open while not valid or not accepted or whatever
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // The controls are filled only once the window has loaded, after InitializeComponent
            // has created them.
            WriteToControls();
        }
        #endregion
    }
}
