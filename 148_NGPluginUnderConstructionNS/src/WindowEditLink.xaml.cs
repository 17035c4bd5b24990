/*
 * A modal dialog edits a ListItemLink's caption and URL in place. Window_Loaded copies the link
 * into the two text boxes. OK runs Validate, and only if it passes copies the boxes back into the
 * link and sets DialogResult, so a cancelled dialog leaves the link unchanged. The URL is
 * normalised through NGUI.ValidateURL on lost focus, on the URL button and on OK.
 */
using System.Windows;
using System.Windows.Controls;
using ZalvaRo;
using ZalvaRo.UI;
using System.ComponentModel;

namespace NGPluginUnderConstructionNS {
	/// <summary>
	/// Interaction logic for WindowEditLink.xaml
	/// </summary>
	public partial class WindowEditLink:Window {
		public static readonly DependencyProperty SessionProperty = DependencyProperty.Register("Session", typeof(NGSession), typeof(WindowEditLink), new UIPropertyMetadata(null));
		private ListItemLink link;

		/// <summary>
		/// Session and link are stored before InitializeComponent; the text boxes are filled later,
		/// in Window_Loaded.
		/// </summary>
		public WindowEditLink(NGSession session, ListItemLink link) {
			this.Session=session;
			this.link=link;
			InitializeComponent();
		}

		[Category("Common Properties")]
		public NGSession Session {
			get { return (NGSession)GetValue(SessionProperty); }
			set { SetValue(SessionProperty, value); }
		}

		static public bool Show(NGSession session, ListItemLink link) {
			WindowEditLink window = new WindowEditLink(session, link);
			window.WindowStartupLocation=WindowStartupLocation.CenterScreen;
			// ShowDialog returns a nullable bool, and comparing with true counts both null and
			// false as not accepted.
			return window.ShowDialog() == true;
		}

		static public bool Show(NGSession session, ListItemLink link, Window owner) {
			WindowEditLink window = new WindowEditLink(session, link);
			window.Owner=owner;
			window.WindowStartupLocation=WindowStartupLocation.CenterOwner;
			return window.ShowDialog()==true;
		}

		/// <summary>
		/// Resolves the control's parent window and reuses the owner overload.
		/// </summary>
		static public bool Show(NGSession session, ListItemLink link, Control owner) {
			return Show(session, link, NGUI.GetParentWindow(owner));
		}

		private bool Accept() {
			if (Validate()) {
				ReadFromControls();
				return true;
			}
			return false;
		}

		private void WriteToControls() {
			textBoxCaption.Text=link.Caption;
			textBoxUrl.Text=link.LinkUrl;
		}

		private void ReadFromControls() {
			link.Caption=textBoxCaption.Text;
			link.LinkUrl=textBoxUrl.Text;
		}

		private bool Validate() {
			if (textBoxCaption.Text=="") {
				MessageBox.Show((string)Resources["noCaption"], Title, MessageBoxButton.OK, MessageBoxImage.Asterisk);
				textBoxCaption.Focus();
				return false;
			}

			if (!ValidateUrl(true)) return false;

			return true;
		}

		private void buttonCancel_Click(object sender, RoutedEventArgs e) {
		}

		private void buttonOK_Click(object sender, RoutedEventArgs e) {
			if(Accept()) DialogResult=true;
		}

		private void Window_Loaded(object sender, RoutedEventArgs e) {
			WriteToControls();
		}

		private void textBoxServerURL_Click(object sender, RoutedEventArgs e) {
			if(ValidateUrl(true)) NGUI.OpenUrl(textBoxUrl.Text);
		}

		private void textBoxServerURL_LostFocus(object sender, RoutedEventArgs e) {
			ValidateUrl(false);
		}

		/// <summary>
		/// The box text is replaced by the normalised URL first, and an empty result means failure.
		/// With showError false, as on lost focus, a bad URL is only cleared, with no message and
		/// no refocus.
		/// </summary>
		private bool ValidateUrl(bool showError) {
			textBoxUrl.Text=NGUI.ValidateURL(textBoxUrl.Text);
			if (textBoxUrl.Text=="") {
				if (showError) {
					MessageBox.Show((string)FindResource("noLink"), Title, MessageBoxButton.OK, MessageBoxImage.Exclamation);
					textBoxUrl.Focus();
				}
				return false;
			}
			return true;
		}
	}
}
