/*
 * Provides the editor panel for chat paragraphs. WriteToControls loads an NGPluginParagraphChat
 * into the colour pickers, realm list, checkboxes, archive-time combo box, height slider and
 * privacy text, and ReadFromControls copies those values back. A preview of own and others'
 * messages is repainted from the four colour pickers whenever a colour changes or a paragraph is
 * loaded. The buttons and the hyperlink open the session's access, language and standard-page
 * windows, or edit the privacy text in place.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using ZalvaRo;
using ZalvaRo.UI;

namespace NGPluginParagraphChatNS
{
    /// <summary>
    /// Interaktionslogik für EditorControlDefault.xaml
    /// </summary>
    public partial class EditorControlDefault : NGPluginParagraphEditorControl
    {
        public EditorControlDefault(NGSession session)
            : base()
        {
            InitializeComponent();

            Session = session;
        }

        #region read/write from ui to paragraph or vice versa

        /// <summary>
        /// The paragraph must be an NGPluginParagraphChat, because each line casts it with as and
        /// dereferences the result. The ArchiveTime unboxing needs a selected combo item, which
        /// WriteToControls sets up. The slider's double is truncated, so 299.7 is stored as 299.
        /// Each nullable IsChecked maps to false unless it is exactly true.
        /// </summary>
        public override void ReadFromControls(NGPluginParagraph paragraph)
        {
            // read base
            base.ReadFromControls(paragraph);
            
            (paragraph as NGPluginParagraphChat).BackgroundMy = colorBackgroundMy.SelectedColor;
            (paragraph as NGPluginParagraphChat).BackgroundOthers = colorBackgroundOthers.SelectedColor;
            (paragraph as NGPluginParagraphChat).ForegroundMy = colorForegroundMy.SelectedColor;
            (paragraph as NGPluginParagraphChat).ForegroundOthers = colorForegroundOthers.SelectedColor;
            (paragraph as NGPluginParagraphChat).Realms = listBoxRealms.RealmsData;
            (paragraph as NGPluginParagraphChat).ArchiveTime = (ArchiveTimes)comboBoxArchiveTime.SelectedValue;
            (paragraph as NGPluginParagraphChat).ChatHeight = (int)sliderHeight.Value;
            (paragraph as NGPluginParagraphChat).Emojis = checkBoxEmojis.IsChecked == true;
            (paragraph as NGPluginParagraphChat).PostDate = checkBoxPostDate.IsChecked == true;
            (paragraph as NGPluginParagraphChat).PrivacyConsent = checkBoxConsent.IsChecked == true;
            (paragraph as NGPluginParagraphChat).PrivacyText = textBoxPrivacy.Html;
        }

        public override void WriteToControls(NGPluginParagraph paragraph)
        {
            // write base
            base.WriteToControls(paragraph);

            // Needs a chat paragraph, because tChat is dereferenced right away.
            NGPluginParagraphChat tChat = paragraph as NGPluginParagraphChat;
            colorBackgroundMy.SelectedColor = tChat.BackgroundMy;
            colorBackgroundOthers.SelectedColor = tChat.BackgroundOthers;
            colorForegroundMy.SelectedColor = tChat.ForegroundMy;
            colorForegroundOthers.SelectedColor = tChat.ForegroundOthers;
            listBoxRealms.RealmsData = tChat.Realms;
            checkBoxEmojis.IsChecked = tChat.Emojis;
            checkBoxPostDate.IsChecked = tChat.PostDate;

            // The item list is rebuilt on each call from the enum's members in declaration order.
            // Each item pairs a value with a caption taken from this control's Resources, using
            // the enum value itself as the key.
            List<KeyValuePair<ArchiveTimes, string>> tItemsSource = new List<KeyValuePair<ArchiveTimes, string>>();

            foreach (var tArchiveTime in Enum.GetValues(typeof(ArchiveTimes)))
                tItemsSource.Add(new KeyValuePair<ArchiveTimes, string>((ArchiveTimes)tArchiveTime, (string)Resources[(ArchiveTimes)tArchiveTime]));

            // ItemsSource is assigned before SelectedValue so the stored archive time has an item
            // to match.
            comboBoxArchiveTime.ItemsSource = tItemsSource;
            comboBoxArchiveTime.SelectedValue = tChat.ArchiveTime;
            sliderHeight.Value = tChat.ChatHeight;
            checkBoxConsent.IsChecked = tChat.PrivacyConsent;
            textBoxPrivacy.Html = tChat.PrivacyText;

            // Repaints the preview so it shows the loaded colours and not the previous ones.
            UpdatePreview();
        }

        #endregion


        #region events

        /// <summary>
        /// Ignores the colour it is passed and rereads all four pickers, so one handler serves
        /// every picker.
        /// </summary>
        private void color_ColorChanged(Color color)
        {
            UpdatePreview();
        }

        private void UpdatePreview()
        {
            // Both sample texts on each side share one foreground, so each needs its own brush
            // assignment.
            textMyA.Foreground = new SolidColorBrush(colorForegroundMy.SelectedColor);
            textMyB.Foreground = new SolidColorBrush(colorForegroundMy.SelectedColor);
            textOthersA.Foreground = new SolidColorBrush(colorForegroundOthers.SelectedColor);
            textOthersB.Foreground = new SolidColorBrush(colorForegroundOthers.SelectedColor);

            // Each border and its path are filled with the same background colour so they look
            // like one shape.
            borderMy.Background = new SolidColorBrush(colorBackgroundMy.SelectedColor);
            pathMy.Fill = new SolidColorBrush(colorBackgroundMy.SelectedColor);
            borderOthers.Background = new SolidColorBrush(colorBackgroundOthers.SelectedColor);
            pathOthers.Fill = new SolidColorBrush(colorBackgroundOthers.SelectedColor);
        }

        private void Hyperlink_Click(object sender, RoutedEventArgs e)
        {
            WindowAccess.Show(Session, this);
        }

        private void buttonLanguage_Click(object sender, RoutedEventArgs e)
        {
            // This path is the same language dictionary that the factory reports as
            // LanguageResourceDictionaryURL.
            WindowEditLanguageResourceDictionaries.Show(Session,
                @"classes/plugins/ngpluginparagraph/ngpluginparagraphchat/language/langchat.xml", this);
        }

        private void buttonInsertLink_Click(object sender, RoutedEventArgs e)
        {
            // Inserts a token that links to the privacy standard page, with the caption stored
            // under the same "privacy" key the factory uses for its standard page.
            textBoxPrivacy.InsertToken(@"ng://standardpage/privacy", (string)PluginResources.Instance["privacy"]);
        }

        private void buttonDefault_Click(object sender, RoutedEventArgs e)
        {
            // Overwrites the current privacy text with the default that a new paragraph gets in
            // its constructor.
            textBoxPrivacy.Html = (string)PluginResources.Instance["defaultprivacytext"];
        }

        private void buttonPages_Click(object sender, RoutedEventArgs e)
        {
            WindowEditStandardPages.Show(Session, this);
        }

        #endregion
    }
}
