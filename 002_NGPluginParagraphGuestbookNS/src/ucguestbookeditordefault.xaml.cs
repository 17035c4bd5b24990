/*
 * Connects the guestbook paragraph's settings to the editor's WPF controls and opens the plugin's
 * other editing windows. WriteToControls fills the posts-per-page list with 2 to 50, loads every
 * stored value into a control and keeps the paragraph's UID. ReadFromControls copies the controls
 * back into the paragraph. It drops e-mail addresses that fail validation and turns off the star
 * result options while stars are off. The click handlers pass the Session given at construction to
 * the language, moderation, settings and standard page windows.
 */
using System.CodeDom.Compiler;
using System.Windows;
using System.Windows.Controls;
using ZalvaRo;
using ZalvaRo.UI;


namespace NGPluginParagraphGuestbookNS
{
	public partial class EditorControlDefault : NGPluginParagraphEditorControl
	{
		/// <summary>
		/// Set in WriteToControls and read by buttonModerate_Click, so moderation can be limited to
		/// this paragraph's posts.
		/// </summary>
		private string paragraphUid;
		
		/// <summary>
		/// Recomputed through NG.IdToUID on every read; nothing is cached.
		/// </summary>
		public static string UidStorageFolder
		{
			get { return NG.IdToUID ("w001", "guestbook"); }
		}

		
		#region construction

		/// <summary>
		/// The session is kept in Session so that each click handler can pass it to the window it
		/// opens.
		/// </summary>
		public EditorControlDefault (NGSession session)
		{
			InitializeComponent ();
			Session = session;
		}

		#endregion
		

		#region events

		public override void ReadFromControls (NGPluginParagraph paragraph)
		{
			base.ReadFromControls (paragraph);
			var p = paragraph as NGPluginParagraphGuestbook;
			p.Email = checkBoxEmail.IsChecked == true;
			p.Moderate = checkBoxModerate.IsChecked == true;
			p.IsGLobal = radioButtonGlobal.IsChecked == true;
			// The selected item is a boxed int added by WriteToControls, so this cast needs that
			// method to have run and an item to be selected.
			p.PostPerPage = (int) comboBoxPostsPerPage.SelectedItem;
			p.Stars = checkBoxStars.IsChecked == true;
			// Both star result options are stored as true only while Stars is also checked, e.g.
			// Stars off with Result on stores false.
			p.StarsResult = checkBoxStarsResult.IsChecked == true && checkBoxStars.IsChecked == true;
			p.StarsResultDetails = checkBoxStarsResultDetails.IsChecked == true && checkBoxStars.IsChecked == true;
			p.Locked = checkBoxLocked.IsChecked == true;
			p.Location = checkBoxLocation.IsChecked == true;
			p.Mail = checkBoxMail.IsChecked == true;
			// An address that fails CheckEmailAddress is stored as an empty string, so invalid
			// input is dropped without a message.
			p.From = textBoxFrom.Text.CheckEmailAddress () ? textBoxFrom.Text : "";
			p.FromName = textBoxFromName.Text;
			p.SendTo = textBoxSend.Text.CheckEmailAddress () ? textBoxSend.Text : "";
			p.Subject = textBoxSubject.Text;
			p.PrivacyConsent = checkBoxPrivacy.IsChecked == true;
			p.PrivacyText = textBoxPrivacy.Html;
		}

		public override void WriteToControls (NGPluginParagraph paragraph)
		{
			base.WriteToControls (paragraph);
			var p = paragraph as NGPluginParagraphGuestbook;
			checkBoxEmail.IsChecked = p.Email;
			checkBoxLocation.IsChecked = p.Location;
			checkBoxModerate.IsChecked = p.Moderate;
			// The global or local choice is shown on two radio buttons, but ReadFromControls reads
			// back only radioButtonGlobal.
			if (p.IsGLobal)
				radioButtonGlobal.IsChecked = true;
			else
				radioButtonLocal.IsChecked = true;
			// Adds the values 2 through 50 inclusive, 49 entries; a stored PostPerPage outside
			// that range leaves nothing selected.
			for (int i = 2; i <= 50; i++)
				comboBoxPostsPerPage.Items.Add (i);
			comboBoxPostsPerPage.SelectedItem = p.PostPerPage;
			checkBoxStars.IsChecked = p.Stars;
			checkBoxStarsResult.IsChecked = p.StarsResult;
			checkBoxStarsResultDetails.IsChecked = p.StarsResultDetails;
			checkBoxLocked.IsChecked = p.Locked;
			checkBoxMail.IsChecked = p.Mail;
			textBoxFrom.Text = p.From;
			textBoxFromName.Text = p.FromName;
			textBoxSend.Text = p.SendTo;
			textBoxSubject.Text = p.Subject;
			checkBoxPrivacy.IsChecked = p.PrivacyConsent;
			textBoxPrivacy.Html = p.PrivacyText;
			// Remembered for the moderation window, because the paragraph itself is not kept.
			paragraphUid = p.ObjectUID;
		}

		private void buttonLang_Click (object sender, RoutedEventArgs e)
		{
			WindowEditLanguageResourceDictionaries.Show (Session, "classes/plugins/ngpluginparagraph/ngpluginparagraphguestbook/language/langguestbook.xml", this);
		}

		private void buttonModerate_Click (object sender, RoutedEventArgs e)
		{
			// Passes this paragraph's UID when Local is checked, otherwise an empty string.
			WindowEditPosts.Show (Session, (radioButtonLocal.IsChecked == true) ? paragraphUid : "", this);
		}

		private void buttonSettings_Click (object sender, RoutedEventArgs e)
		{
			WindowSettings.Show (Session, this);
		}
		
		private void buttonInsertLink_Click (object sender, RoutedEventArgs e)
		{
			// Inserts a token for the standard privacy page, labelled with the localized "privacy"
			// resource.
			textBoxPrivacy.InsertToken ("ng://standardpage/privacy", (string) PluginResources.Instance ["privacy"]);
		}

		private void buttonPages_Click (object sender, RoutedEventArgs e)
		{
			WindowEditStandardPages.Show (Session, this);
		}

		private void buttonDefault_Click (object sender, RoutedEventArgs e)
		{
			// Replaces the whole privacy text with the resource default, which discards any
			// current edits.
			textBoxPrivacy.Html = (string) PluginResources.Instance ["defaultprivacytext"];
		}

		#endregion
	}
}
