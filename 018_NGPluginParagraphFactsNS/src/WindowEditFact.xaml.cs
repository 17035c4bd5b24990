/*
 * Modal dialog that edits a ListItemFact in place. Window_Loaded copies the fact into the
 * controls. OK runs Validate and, only if it passes, writes the controls back into the same fact
 * object before closing with a true result. The Show overloads open the dialog modally and return
 * whether it ended that way.
 */
using ZalvaRo;
using ZalvaRo.UI;
using System.Windows;
using System.Windows.Input;
using System.Windows.Controls;

namespace NGPluginParagraphFactsNS {
	public partial class WindowEditFact : Window {
		private ListItemFact fact;

		public WindowEditFact(
			NGSession session,
			ListItemFact fact
		) {
			// Session is assigned before InitializeComponent, so it already holds a value while
			// the XAML loads.
			this.Session = session;
			this.fact = fact;
			InitializeComponent();
		}

		[System.ComponentModel.Category("Common Properties")]
		public NGSession Session {
			get { return (NGSession)GetValue(SessionProperty); }
			set { SetValue(SessionProperty, value); }
		}

		public static readonly DependencyProperty SessionProperty =
			DependencyProperty.Register("Session", typeof(NGSession), typeof(WindowEditFact), new UIPropertyMetadata(null));

		public static bool Show(NGSession session,
			ListItemFact fact
		) {
			WindowEditFact windowEditFact = new WindowEditFact(session, fact);
			windowEditFact.WindowStartupLocation = WindowStartupLocation.CenterScreen;

			bool? result = windowEditFact.ShowDialog();

			// A dialog closed without setting DialogResult yields null, which is reported as false
			// just like an explicit false.
			return (result == true);
		}

		public static bool Show(NGSession session,
			ListItemFact fact,
			Window owner
		) {
			WindowEditFact windowEditFact = new WindowEditFact(session, fact);
			windowEditFact.Owner = owner;
			windowEditFact.WindowStartupLocation = WindowStartupLocation.CenterOwner;

			bool? result = windowEditFact.ShowDialog();

			return (result == true);
		}

		public static bool Show(NGSession session,
			ListItemFact fact,
			Control owner
		) {
			return Show(session, fact, NGUI.GetParentWindow(owner));
		}

		private bool Accept() {
			if (Validate()) {
				ReadFromControls();
				return true;
			}
			return false;
		}

		private void WriteToControls() {
			textBoxCaption.Text = fact.Caption;
			htmlEditorSummary.HTML = fact.Summary;
			linkSelector.SelectedLink = new NGLink(fact.LinkUid);
			textBoxLinkCaption.Text = fact.LinkCaption;
			// Picture and icon are exclusive. A non-empty PictureUid wins, clears the icon
			// selection and opens the picture tab; otherwise the icon list and icon tab are used.
			if (fact.PictureUid != "") {
				pictureSelector.PictureUID = fact.PictureUid;
				listBoxIcon.SelectedUID = "";
				tabControlIcon.SelectedItem = tabItemPicture;
			} else {
				pictureSelector.PictureUID = "";
				listBoxIcon.SelectedUID = fact.Icon;
				tabControlIcon.SelectedItem = tabItemIcon;
			}
		}

		private void ReadFromControls() {
			fact.Caption = textBoxCaption.Text;
			fact.Summary = htmlEditorSummary.HTML;
			fact.LinkUid = linkSelector.SelectedLink.ToString();
			fact.LinkCaption = textBoxLinkCaption.Text;
			// The visible tab decides which one is kept. The other is stored as "", so a fact
			// never carries both.
			if (tabItemPicture.IsSelected) {
				fact.Icon = "";
				fact.PictureUid = pictureSelector.PictureUID;
			} else {
				fact.Icon = listBoxIcon.SelectedUID;
				fact.PictureUid = "";
			}
		}

		private bool Validate() {
			// A caption is required only once a link is chosen; an Undefined link with an empty
			// caption passes.
			if (linkSelector.SelectedLink.LinkType != NGLink.LinkTypes.Undefined && textBoxLinkCaption.Text == "") {
				textBoxLinkCaption.Focus();
				MessageBox.Show((string)this.Resources["noLinkCaption"], this.Title, MessageBoxButton.OK, MessageBoxImage.Warning);
				return false;
			}
			return true;
		}

		private void buttonCancel_Click(object sender, RoutedEventArgs e) {
		}

		private void buttonOK_Click(object sender, RoutedEventArgs e) {
			// On failed validation DialogResult stays unset, so the dialog stays open and the fact
			// is untouched.
			if (Accept()) {
				this.DialogResult = true;
			}
		}

		private void Window_Loaded(object sender, RoutedEventArgs e) {
			WriteToControls();
		}

		private void CommandBindingHelp_Executed(object sender, ExecutedRoutedEventArgs e) {
			NGUI.ShowHelpForWindow(NGPluginParagraphFactoryFacts.HelpFileHelper, this);
		}

	}

}
