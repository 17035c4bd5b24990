/*
 * Moves the fields of a blog-head paragraph between the paragraph object and the WPF editor
 * controls. WriteToControls fills the author selector, date picker, text boxes, intro editor,
 * picture selector, color selectors, check boxes and intro-position radio buttons from a
 * NGPluginParagraphBlogHead, and ReadFromControls writes the same values back. Both call the base
 * method first so the base class can handle the paragraph's own content. Two text-block handlers
 * switch all six share check boxes on or off together, and the language button opens the plugin's
 * language dictionary editor.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using ZalvaRo;

namespace NGPluginParagraphBlogHeadNS
{
    public partial class EditorControlDefault : NGPluginParagraphEditorControl
    {
        /// <summary>
        /// The session is kept so buttonLanguage_Click can pass it on; it is assigned only after
        /// InitializeComponent has built the controls.
        /// </summary>
        public EditorControlDefault(NGSession session)
            : base()
        {
            this.InitializeComponent();

            this.Session = session;
        }


        public override void ReadFromControls(NGPluginParagraph paragraph)
        {
            // call base method to make shure the HTML text content of this paragraph is being supplied
            base.ReadFromControls(paragraph);

            // The as-cast gives null for any paragraph that is not a NGPluginParagraphBlogHead, so
            // this method expects to receive only that type.
            NGPluginParagraphBlogHead thisParagraph = paragraph as NGPluginParagraphBlogHead;
            thisParagraph.AuthorUid = authorSelector.AuthorUid;
            // An empty date picker reports DateTime.MinValue, which is stored as today's date
            // instead.
            thisParagraph.IssueDate = datePickerIssueDate.Value == DateTime.MinValue ? DateTime.Today : datePickerIssueDate.Value;
            thisParagraph.Heading = textBoxHeading.Text;
            thisParagraph.SubHeading = textBoxSubHeading.Text;
            thisParagraph.Intro = htmlEditorIntro.HTML;
            thisParagraph.PictureUid = pictureSelectorPicture.PictureUID;
            thisParagraph.CropRatio = pictureSelectorPicture.CropRatio;
            thisParagraph.ColorBackground = colorSelectorBackground.SelectedColor;
            thisParagraph.ColorForeground = colorSelectorForeground.SelectedColor;
            // IsChecked is a nullable bool, so comparing with true turns both unchecked and null
            // into false.
            thisParagraph.ShowTwitter = checkBoxShowTwitter.IsChecked == true;
            thisParagraph.ShowFacebook = checkBoxShowFacebook.IsChecked == true;
            thisParagraph.ShowGooglePlus = checkBoxShowGooglePlus.IsChecked == true;
            thisParagraph.ShowLinkedIn = checkBoxShowLinkedIn.IsChecked == true;
            thisParagraph.ShowXing = checkBoxShowXing.IsChecked == true;
            thisParagraph.ShowMail = checkBoxShowMail.IsChecked == true;
            thisParagraph.Panorama = checkBoxPanorama.IsChecked == true;
            // Each radio button's Tag carries an IntroPositions value. If no button is checked,
            // IntroPosition keeps its old value, and PreviewData below is built from whatever
            // value results.
            foreach (RadioButton thisPositionButton in wrapPanelIntroPosition.Children)
                if (thisPositionButton.IsChecked == true)
                    thisParagraph.IntroPosition = (IntroPositions)thisPositionButton.Tag;

            // Vorschaudaten erzeugen
            thisParagraph.PreviewData = ZalvaRo.NG.EnumToString(thisParagraph.IntroPosition);
        }

        public override void WriteToControls(NGPluginParagraph paragraph)
        {
            base.WriteToControls(paragraph);

            NGPluginParagraphBlogHead thisParagraph = paragraph as NGPluginParagraphBlogHead;

            // Every property set here is read back in ReadFromControls, so a new field has to be
            // added to both methods.
            authorSelector.AuthorUid = thisParagraph.AuthorUid;
            datePickerIssueDate.Value = thisParagraph.IssueDate;
            textBoxHeading.Text = thisParagraph.Heading;
            textBoxSubHeading.Text = thisParagraph.SubHeading;
            htmlEditorIntro.HTML = thisParagraph.Intro;
            pictureSelectorPicture.PictureUID = thisParagraph.PictureUid;
            pictureSelectorPicture.CropRatio = thisParagraph.CropRatio;
            colorSelectorBackground.SelectedColor = thisParagraph.ColorBackground;
            colorSelectorForeground.SelectedColor = thisParagraph.ColorForeground;
            checkBoxShowTwitter.IsChecked = thisParagraph.ShowTwitter;
            checkBoxShowFacebook.IsChecked = thisParagraph.ShowFacebook;
            checkBoxShowGooglePlus.IsChecked = thisParagraph.ShowGooglePlus;
            checkBoxShowLinkedIn.IsChecked = thisParagraph.ShowLinkedIn;
            checkBoxShowXing.IsChecked = thisParagraph.ShowXing;
            checkBoxShowMail.IsChecked = thisParagraph.ShowMail;
            checkBoxPanorama.IsChecked = thisParagraph.Panorama;

            // Only the button whose Tag matches is set to checked. If no Tag matches, no button is
            // changed here.
            foreach (RadioButton thisButton in wrapPanelIntroPosition.Children)
                if ((IntroPositions)thisButton.Tag == thisParagraph.IntroPosition)
                    thisButton.IsChecked = true;
        }

        /// <summary>
        /// Checks all six share options at once; Panorama is not touched.
        /// </summary>
        private void textBlockAll_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            checkBoxShowFacebook.IsChecked = true;
            checkBoxShowTwitter.IsChecked = true;
            checkBoxShowGooglePlus.IsChecked = true;
            checkBoxShowLinkedIn.IsChecked = true;
            checkBoxShowXing.IsChecked = true;
            checkBoxShowMail.IsChecked = true;
        }

        /// <summary>
        /// Clears the same six share options; Panorama is not touched.
        /// </summary>
        private void textBlockNone_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            checkBoxShowFacebook.IsChecked = false;
            checkBoxShowTwitter.IsChecked = false;
            checkBoxShowGooglePlus.IsChecked = false;
            checkBoxShowLinkedIn.IsChecked = false;
            checkBoxShowXing.IsChecked = false;
            checkBoxShowMail.IsChecked = false;
        }

        private void buttonLanguage_Click(object sender, RoutedEventArgs e)
        {
            // This path must match LanguageResourceDictionaryURL in
            // NGPluginParagraphFactoryBlogHead, so that the editor opens the dictionary the plugin
            // loads.
            ZalvaRo.UI.WindowEditLanguageResourceDictionaries.Show(Session, "classes/plugins/ngpluginparagraph/ngpluginparagraphbloghead/language/langbloghead.xml", this);
        }
    }
}
