/*
 * Edits a login paragraph: WriteToControls copies the paragraph's values into the checkboxes,
 * radio buttons, realm list and privacy editor, and ReadFromControls copies them back. The mail
 * and alert dialogs work on mailSettings, a clone taken in WriteToControls, whose values reach the
 * paragraph at the start of ReadFromControls, so WriteToControls must run first. WriteToControls
 * also queues two loads in turn, the standard page settings and then the paragraph's ancestors, to
 * show whether the page holding this paragraph is the login standard page. buttonNoStandard makes
 * it so and saves.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;

using ZalvaRo;
using ZalvaRo.UI;

namespace NGPluginParagraphLoginNS
{
    public partial class EditorControlDefault : NGPluginParagraphEditorControl
    {
        // working copy for the mail dialogs
        private NGPluginParagraphLogin mailSettings;

        /// <summary>
        /// Compared by UpdateStandardPage; standardPageUID comes from the "login" standard page
        /// settings and currentPageUID from the paragraph's ancestors, both filled in by callbacks
        /// after WriteToControls returns.
        /// </summary>
        private string standardPageUID = "";
        private string currentPageUID = "";
        private string paragraphUID = "";

        public EditorControlDefault(NGSession session)
        {
            InitializeComponent();
            Session = session;
        }

        public override void ReadFromControls(NGPluginParagraph paragraph)
        {
            base.ReadFromControls(paragraph);

            NGPluginParagraphLogin login = paragraph as NGPluginParagraphLogin;
            // Carries the mail and alert dialog edits from the working copy onto the paragraph; it
            // runs before the lines below so that the control values win for the fields the
            // controls own.
            mailSettings.ClonePropertiesTo(login);

            // IsChecked is a nullable bool, so comparing with true stores false for an unchecked
            // or undetermined box.
            login.CreateAccount = checkBoxCreateAccount.IsChecked == true;
            login.ForgotPassword = checkBoxForgotPassword.IsChecked == true;
            login.ChangePassword = checkBoxChangePassword.IsChecked == true;
            login.CreateAccountPending = checkBoxCreateAccountPending.IsChecked == true;
            // Only the send-password button is read; the choose-password button being checked
            // stores false.
            login.SendPassword = radioButtonSendPassword.IsChecked == true;

            // Cleared and refilled in place instead of being replaced, so the paragraph keeps its
            // own dictionary instance. The list box hands back that same instance until its realms
            // have loaded, so a copy is taken before clearing.
            Dictionary<string, DateTime> memberships = new Dictionary<string, DateTime>(listBoxRealmMemberships.RealmMemberships);
            login.RealmMemberships.Clear();
            foreach (KeyValuePair<string, DateTime> membership in memberships)
            {
                login.RealmMemberships.Add(membership.Key, membership.Value);
            }

            login.PrivacyConsent = checkBoxPrivacy.IsChecked == true;
            // Stores the privacy editor's HTML as the paragraph's privacy text.
            login.PrivacyText = textBoxPrivacy.Html;
        }

        public override void WriteToControls(NGPluginParagraph paragraph)
        {
            base.WriteToControls(paragraph);

            NGPluginParagraphLogin login = paragraph as NGPluginParagraphLogin;
            // A clone rather than the paragraph itself, so the mail and alert dialogs edit a
            // separate object until ReadFromControls copies it back.
            mailSettings = (NGPluginParagraphLogin)login.Clone();

            checkBoxCreateAccount.IsChecked = login.CreateAccount;
            checkBoxForgotPassword.IsChecked = login.ForgotPassword;
            checkBoxChangePassword.IsChecked = login.ChangePassword;
            checkBoxCreateAccountPending.IsChecked = login.CreateAccountPending;

            // Exactly one of the two radio buttons is set, matching SendPassword.
            if (login.SendPassword)
            {
                radioButtonSendPassword.IsChecked = true;
            }
            else
            {
                radioButtonChoosePassword.IsChecked = true;
            }

            // Passes the paragraph's own dictionary to the list box; ReadFromControls copies the
            // list box's result before clearing that dictionary.
            listBoxRealmMemberships.RealmMemberships = login.RealmMemberships;

            // Kept in a field so the nested callback can use it after this method has returned.
            paragraphUID = paragraph.ObjectUID;
            // The ancestor load is queued only inside the settings callback, so standardPageUID is
            // known before currentPageUID is set and UpdateStandardPage compares them. A failure
            // in either load goes to HandleError, which refreshes the display with whatever values
            // are set.
            Session.SettingsStandardPagesController.QueueLoad(settings =>
            {
                standardPageUID = settings["login"].ObjectUID;
                Session.ParagraphController.QueueLoadAncestorsAndItem(paragraphUID, ancestors =>
                {
                    // The last page among the ancestors is taken as the page that holds this
                    // paragraph.
                    currentPageUID = ancestors.GetLastPageUID();
                    UpdateStandardPage();
                }, HandleError);
            }, HandleError);

            checkBoxPrivacy.IsChecked = login.PrivacyConsent;
            textBoxPrivacy.Html = login.PrivacyText;
        }

        private void buttonLanguage_Click(object sender, RoutedEventArgs e)
        {
            // Opens the editor for the plugin's language file, the same path the factory gives as
            // its language resource dictionary.
            WindowEditLanguageResourceDictionaries.Show(Session, "classes/plugins/ngpluginparagraph/ngpluginparagraphlogin/language/langlogin.xml", this);
        }

        private void buttonNoStandard_Click(object sender, RoutedEventArgs e)
        {
            // Points the "login" standard page at the current page before saving; the local
            // standardPageUID is updated only in the success callback, so a failed save leaves the
            // display showing a mismatch.
            Session.SettingsStandardPagesController.Settings["login"].ObjectUID = currentPageUID;
            Session.SettingsStandardPagesController.QueueSave(change =>
            {
                standardPageUID = currentPageUID;
                UpdateStandardPage();
            }, HandleError);
        }

        /// <summary>
        /// Hides the wait label, then shows either the "is standard" text, or the "not standard"
        /// text with the button that makes this page standard. For example, equal UIDs show
        /// textBlockStandard and hide buttonNoStandard.
        /// </summary>
        private void UpdateStandardPage()
        {
            waitLabelStandard.Visibility = Visibility.Collapsed;

            if (currentPageUID == standardPageUID)
            {
                textBlockStandard.Visibility = Visibility.Visible;
                textBlockNoStandard.Visibility = Visibility.Collapsed;
                buttonNoStandard.Visibility = Visibility.Collapsed;
                return;
            }

            textBlockStandard.Visibility = Visibility.Collapsed;
            textBlockNoStandard.Visibility = Visibility.Visible;
            buttonNoStandard.Visibility = Visibility.Visible;
        }

        /// <summary>
        /// Ignores the exception and just refreshes the display, which at least removes the wait
        /// label.
        /// </summary>
        public void HandleError(Exception error)
        {
            UpdateStandardPage();
        }

        private void Hyperlink_Click(object sender, RoutedEventArgs e)
        {
            WindowAccess.Show(Session, this);
        }

        private void buttonMail_Click(object sender, RoutedEventArgs e)
        {
            // The dialog edits mailSettings, not the paragraph.
            WindowMail.Show(mailSettings, this);
        }

        private void buttonInsertLink_Click(object sender, RoutedEventArgs e)
        {
            // Inserts a token that links to the privacy standard page, captioned with the
            // localized "privacy" text.
            textBoxPrivacy.InsertToken("ng://standardpage/privacy", (string)LanguageResources.Instance["privacy"]);
        }

        private void buttonPages_Click(object sender, RoutedEventArgs e)
        {
            WindowEditStandardPages.Show(Session, this);
        }

        private void buttonDefault_Click(object sender, RoutedEventArgs e)
        {
            // Replaces the privacy text with the same default the paragraph constructor uses.
            textBoxPrivacy.Html = (string)LanguageResources.Instance["defaultprivacytext"];
        }

        private void buttonAlert_Click(object sender, RoutedEventArgs e)
        {
            // Like the mail dialog, the alert dialog edits mailSettings.
            WindowAlert.Show(mailSettings, this);
        }
    }
}
