/*
 * Modal editor for the contact data of one PropertyItemContact. When the window loads, the value's
 * fields are copied into text boxes. OK runs Validate, which normalises the phone and link fields
 * before checking them, and only then calls ReadFromControls. The contact's Value is replaced only
 * on a valid OK, and other ways of closing leave it untouched.
 */
using ZalvaRo.UI;
using System;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace NGPluginLayoutFlexRNS
{
    /// <summary>
    /// Interaktionslogik für WindowEditContact.xaml
    /// </summary>
    public partial class WindowEditContact : Window
    {
        /// <summary>
        /// The item being edited: its Value is read on load and replaced on a valid OK, and its
        /// Session is passed to the language dialog.
        /// </summary>
        private PropertyItemContact contact;

        public WindowEditContact(PropertyItemContact contact)
        {
            this.contact = contact;

            InitializeComponent();
        }

        /// <summary>
        /// Opens the editor centred on screen and returns true only if OK passed validation and the
        /// contact was updated.
        /// </summary>
        public static bool Show(PropertyItemContact contact)
        {
            WindowEditContact window = new WindowEditContact(contact);

            window.WindowStartupLocation = WindowStartupLocation.CenterScreen;

            return window.ShowDialog() == true;
        }

        private bool Accept()
        {
            // Write back data

            if (Validate() == true)
            {
                ReadFromControls();

                return true;
            }

            return false;
        }

        private void WriteToControls()
        {
            // Write to controls

            textBoxPhone.Text = contact.Value.Phone;
            textBoxPhoneIso.Text = contact.Value.PhoneIso;
            textBoxAddress.Text = contact.Value.Address;
            textBoxMail.Text = contact.Value.Mail;
            textBoxFacebook.Text = contact.Value.Facebook;
            textBoxGooglePlus.Text = contact.Value.GooglePlus;
            textBoxInstagram.Text = contact.Value.Instagram;
            textBoxLinkedIn.Text = contact.Value.LinkedIn;
            textBoxXing.Text = contact.Value.Xing;
            textBoxYouTube.Text = contact.Value.YouTube;
            textBoxPinterest.Text = contact.Value.Pinterest;
            textBoxTikTok.Text = contact.Value.TikTok;
            textBoxReddit.Text = contact.Value.Reddit;
            textBoxSoundCloud.Text = contact.Value.SoundCloud;
            textBoxDiscord.Text = contact.Value.Discord;
            textBoxWhatsApp.Text = contact.Value.WhatsApp;
            textBoxTwitter.Text = contact.Value.Twitter;
            textBoxNavigation.Text = contact.Value.Navigation;
        }

        /// <summary>
        /// Builds a new NGContact from the text boxes and assigns it as a whole, so each field set
        /// here takes its text box content, even when that is empty.
        /// </summary>
        private void ReadFromControls()
        {
            // Write back data

            contact.Value = new NGContact()
            {
                Phone = textBoxPhone.Text,
                PhoneIso = textBoxPhoneIso.Text,
                Address = textBoxAddress.Text,
                Mail = textBoxMail.Text,
                Facebook = textBoxFacebook.Text,
                GooglePlus = textBoxGooglePlus.Text,
                Instagram = textBoxInstagram.Text,
                LinkedIn = textBoxLinkedIn.Text,
                Xing = textBoxXing.Text,
                YouTube = textBoxYouTube.Text,
                Pinterest = textBoxPinterest.Text,
                Discord = textBoxDiscord.Text,
                WhatsApp = textBoxWhatsApp.Text,
                Reddit = textBoxReddit.Text,
                SoundCloud = textBoxSoundCloud.Text,
                TikTok = textBoxTikTok.Text,
                Twitter = textBoxTwitter.Text,
                Navigation = textBoxNavigation.Text
            };
        }

        /// <summary>
        /// Normalises the fields in place before checking them, so the text boxes keep the
        /// normalised text even when validation fails.
        /// </summary>
        private bool Validate()
        {
            // Fix PhoneIso

            textBoxPhoneIso.Text = NGUI.SanitizeTelephoneNumber(textBoxPhoneIso.Text);

            // Fix URLs

            FixUrl(textBoxFacebook);
            FixUrl(textBoxTwitter);
            FixUrl(textBoxGooglePlus);
            FixUrl(textBoxLinkedIn);
            FixUrl(textBoxXing);
            FixUrl(textBoxInstagram);
            FixUrl(textBoxYouTube);
            FixUrl(textBoxPinterest);
            FixUrl(textBoxTikTok);
            FixUrl(textBoxReddit);
            FixUrl(textBoxSoundCloud);
            FixUrl(textBoxDiscord);
            FixUrlWhatsApp(textBoxWhatsApp);
            FixUrl(textBoxNavigation);

            // Phone and PhoneIso must be both empty or both filled, and the empty one receives
            // focus. The check sees PhoneIso after sanitising.
            if ((textBoxPhone.Text == "") != (textBoxPhoneIso.Text == ""))
            {
               MessageBox.Show((string)Resources["errorPhone"], Title, MessageBoxButton.OK, MessageBoxImage.Warning);

                if (textBoxPhone.Text == "") { textBoxPhone.Focus(); }
                if (textBoxPhoneIso.Text == "") { textBoxPhoneIso.Focus(); }

                return false;
            }

            // Check mail

            if (textBoxMail.Text != "" && NGUI.CheckEmailAddress(textBoxMail.Text) == false)
            {
                // Reached only for a non-empty address that fails NGUI.CheckEmailAddress; an empty
                // address passes.
                MessageBox.Show((string)Resources["errorMail"], Title, MessageBoxButton.OK, MessageBoxImage.Warning);

                textBoxMail.Focus();

                return false;
            }

            // Ok

            return true;
        }

        private void buttonCancel_Click(object sender, RoutedEventArgs e)
        {
        }

        private void buttonOK_Click(object sender, RoutedEventArgs e)
        {
            if (Accept() == true)
            {
                // The dialog closes with a positive result only after ReadFromControls has written
                // the contact.
                this.DialogResult = true;
            }
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            WriteToControls();
        }

        private void textBoxUrl_LostFocus(object sender, RoutedEventArgs e)
        {
            FixUrl(sender as TextBox);
        }

        private static void FixUrl(TextBox textBox)
        {
            textBox.Text = NGUI.ValidateURL(textBox.Text);
        }

        private void textBoxUrl_Click(object sender, RoutedEventArgs e)
        {
            TextBoxWithButton textBox = sender as TextBoxWithButton;

            // The text is normalised before opening, and a link is opened only when the result is
            // not empty.
            textBox.Text = NGUI.ValidateURL(textBox.Text);

            if (textBox.Text != "")
            {
                NGUI.OpenUrl(textBox.Text);
            }
        }

        private void CommandBindingHelp_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            HTMLHelp.DisplayTopic(NGPluginLayoutFlexR.HelpFile, "windows/contact.html");
        }

        private void buttonLanguage_Click(object sender, RoutedEventArgs e)
        {
            WindowEditLanguageResourceDictionaries.Show(contact.Session, "xml/langmain.xml", this);
        }

        private void textBoxPhoneIso_LostFocus(object sender, RoutedEventArgs e)
        {
            // Validate applies the same sanitising on OK, so the field is normalised whether or
            // not it loses focus first.
            textBoxPhoneIso.Text = NGUI.SanitizeTelephoneNumber(textBoxPhoneIso.Text);
        }

        private void textBoxUrlWhatsApp_LostFocus(object sender, RoutedEventArgs e)
        {
            FixUrlWhatsApp(sender as TextBox);
        }

        private void FixUrlWhatsApp(TextBox textBox)
        {
            if (textBox.Text != "" && textBox.Text.StartsWith("http", StringComparison.InvariantCultureIgnoreCase) == false)
            {
                StringBuilder stringBuilder = new StringBuilder();

                // Strip non-numeric chars besides +

                foreach (char c in textBox.Text)
                {
                    if (c >= '0' && c <= '9' || c == '+')
                    {
                        stringBuilder.Append(c);
                    }
                }

                string phoneNumber = stringBuilder.ToString();

                // Text with no digits and no '+' leaves an empty string, which clears the text
                // box.
                if (phoneNumber != "")
                {
                    if (phoneNumber.StartsWith("+") == true)
                    {
                        // TrimStart removes every leading '+' and then every leading zero.
                        phoneNumber = phoneNumber.TrimStart('+');
                        phoneNumber = phoneNumber.TrimStart('0');
                    }
                    else if (phoneNumber.StartsWith("00") == true)
                    {
                        phoneNumber = phoneNumber.TrimStart('0');
                    }
                    else
                    {
                        phoneNumber = phoneNumber.TrimStart('0');
                        phoneNumber = "49" + phoneNumber;
                    }

                    // A '+' or "00" number made only of zeros ends up empty here, so the text box
                    // is cleared instead of getting a link.
                    if (phoneNumber != "")
                    {
                        phoneNumber = "https://wa.me/" + phoneNumber;
                    }
                }

                // Store to textbox

                textBox.Text = phoneNumber;
            }
        }
    }
}
