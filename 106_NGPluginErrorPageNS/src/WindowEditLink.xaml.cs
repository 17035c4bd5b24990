/*
 * A modal dialog that edits the caption and link target of a ListItemLink in place. Each Show
 * overload builds the window from a session and a link, centers it, and returns true only when the
 * dialog is accepted. Window_Loaded copies the link into the controls through WriteToControls. OK
 * runs Validate and then ReadFromControls, so the link is written back only after both checks pass
 * and is left unchanged when the user cancels.
 */
using System.Windows;
using System.Windows.Controls;
using ZalvaRo;
using ZalvaRo.UI;

namespace NGPluginErrorPageNS
{
    /// <summary>
    /// Interaction logic for WindowEditLink.xaml
    /// </summary>
    public partial class WindowEditLink : Window
    {
		// Properties

		// session is a required property.
		[System.ComponentModel.Category("Common Properties")]
		public NGSession Session
		{
			get { return (NGSession)GetValue(SessionProperty); }
			set { SetValue(SessionProperty, value); }
		}

		public static readonly DependencyProperty SessionProperty = DependencyProperty.Register("Session", typeof(NGSession), typeof(WindowEditLink), new UIPropertyMetadata(null));

		// Public methods

		public static bool Show(NGSession session, ListItemLink link)
		{
			// ShowDialog returns a nullable bool, so comparing it with true turns both false and
			// null into a false result.
			return new WindowEditLink(session, link) { WindowStartupLocation = WindowStartupLocation.CenterScreen }.ShowDialog() == true;
		}

		public static bool Show(NGSession session, ListItemLink link, Window owner)
		{
			return new WindowEditLink(session, link) { Owner = owner, WindowStartupLocation = WindowStartupLocation.CenterOwner }.ShowDialog() == true;
		}

		public static bool Show(NGSession session, ListItemLink link, Control owner)
		{
			// Finds the window that holds the control and hands off to the owner overload, so the
			// dialog centers on that window.
			return Show(session, link, NGUI.GetParentWindow(owner));
		}	

		// Private methods

		private bool Accept()
		{
			// Nothing is copied into the link unless validation passes, so a rejected OK leaves
			// the caller's object untouched.
			if (Validate())
			{
				ReadFromControls();
				return true;
			}

			return false;
		}

		private void WriteToControls()
		{
			textBoxCaption.Text = link.Caption;
			// The stored uid string is wrapped in an NGLink for the selector, and ReadFromControls
			// turns the selection back into a string with ToString.
			linkSelector.SelectedLink = new NGLink(link.LinkUid);
		}

		private void ReadFromControls()
		{
			link.Caption = textBoxCaption.Text;
			link.LinkUid = linkSelector.SelectedLink.ToString();
		}

		private bool Validate()
		{
			// An empty caption is refused and focus goes back to the text box. Message texts come
			// from the window's resources.
			if (textBoxCaption.Text == "")
			{
				MessageBox.Show((string)Resources["noCaption"], Title, MessageBoxButton.OK, MessageBoxImage.Asterisk);
				textBoxCaption.Focus();
				return false;
			}

			// A selection whose LinkType is Undefined counts as no link chosen.
			if (linkSelector.SelectedLink.LinkType == NGLink.LinkTypes.Undefined)
			{
				MessageBox.Show((string)Resources["noLink"], Title, MessageBoxButton.OK, MessageBoxImage.Asterisk);
				return false;
			}

			return true;
		}

		// Private variables

		private ListItemLink link;

		public WindowEditLink(NGSession session, ListItemLink link)
		{
			// Only the session and link are stored here. The controls are filled later, in
			// Window_Loaded.
			Session = session;
			this.link = link;

			InitializeComponent();
		}

		// Event handlers

		private void buttonCancel_Click(object sender, RoutedEventArgs e)
		{
		}

		private void buttonOK_Click(object sender, RoutedEventArgs e)
		{
			// Setting DialogResult closes the window and makes ShowDialog return true. When
			// validation fails the window stays open.
			if (Accept()) DialogResult = true;
		}

		private void Window_Loaded(object sender, RoutedEventArgs e)
		{
			WriteToControls();
		}
    }
}
