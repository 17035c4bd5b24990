/*
 * Provides the editor panel for a video paragraph, copying each setting between the paragraph
 * object and a matching control. WriteToControls fills the controls from a paragraph, and
 * ReadFromControls writes the edited values back. Both hand the paragraph to the base class first,
 * and both rely on the paragraph being an NGPluginParagraphVideo, because they use the result of
 * the as-cast without checking it.
 */
using System.Windows;
using System.Windows.Controls;

using ZalvaRo;
using ZalvaRo.UI;

namespace NGPluginParagraphVideoNS
{
    public partial class EditorControlDefault : NGPluginParagraphEditorControl
    {
        /// <summary>
        /// Keeps the session it is given so the panel can use it; the factory passes its own
        /// Session here.
        /// </summary>
        public EditorControlDefault(NGSession session) : base()
        {
            // Creates the named controls from the XAML, so this must run before the session is
            // stored or any control is touched.
            InitializeComponent();
            this.Session = session;
        }

        /// <summary>
        /// Copies each control value into the matching property: the download selectors give object
        /// UIDs, the poster picker gives a picture UID, and the boilerplate editor gives HTML.
        /// </summary>
        public override void ReadFromControls(NGPluginParagraph paragraph)
        {
            // The base class handles the shared paragraph state before the video-specific
            // properties are set.
            base.ReadFromControls(paragraph);
            (paragraph as NGPluginParagraphVideo).MP4 = this.downloadSelectorMP4.ObjectUID;
            (paragraph as NGPluginParagraphVideo).Ogg = this.downloadSelectorOGG.ObjectUID;
            (paragraph as NGPluginParagraphVideo).WebM = this.downloadSelectorWebM.ObjectUID;
            (paragraph as NGPluginParagraphVideo).AutoPlay = this.checkBoxAutoPlay.IsChecked == true;
            (paragraph as NGPluginParagraphVideo).Loop = this.checkBoxLoop.IsChecked == true;
            (paragraph as NGPluginParagraphVideo).Controls = this.checkBoxControls.IsChecked == true;
            (paragraph as NGPluginParagraphVideo).WideScreen = this.checkBoxWidescreen.IsChecked == true;
            (paragraph as NGPluginParagraphVideo).BoilerPlate = this.editorBoilerplate.HTML;
            (paragraph as NGPluginParagraphVideo).Poster = this.picturePoster.PictureUID;
            (paragraph as NGPluginParagraphVideo).Popup = this.checkBoxPopup.IsChecked == true;
            (paragraph as NGPluginParagraphVideo).Muted = this.checkBoxMuted.IsChecked == true;
            (paragraph as NGPluginParagraphVideo).PlaysInline = this.checkBoxPlaysInline.IsChecked == true;
            (paragraph as NGPluginParagraphVideo).RequestAllwaysFullwidth = this.checkBoxRequestAllwaysFullWidth.IsChecked == true;
        }

        /// <summary>
        /// Works in the opposite direction to ReadFromControls, so a paragraph loaded here and read
        /// back without edits keeps the same values.
        /// </summary>
        public override void WriteToControls(NGPluginParagraph paragraph)
        {
            base.WriteToControls(paragraph);
            // Despite its name, this variable holds the paragraph being edited, not a control.
            NGPluginParagraphVideo control = (paragraph as NGPluginParagraphVideo);
            this.downloadSelectorMP4.ObjectUID = control.MP4;
            this.downloadSelectorOGG.ObjectUID = control.Ogg;
            this.downloadSelectorWebM.ObjectUID = control.WebM;
            this.checkBoxAutoPlay.IsChecked = control.AutoPlay;
            this.checkBoxLoop.IsChecked = control.Loop;
            this.checkBoxControls.IsChecked = control.Controls;
            this.checkBoxWidescreen.IsChecked = control.WideScreen;
            this.editorBoilerplate.HTML = control.BoilerPlate;
            this.picturePoster.PictureUID = control.Poster;
            this.checkBoxPopup.IsChecked = control.Popup;
            this.checkBoxMuted.IsChecked = control.Muted;
            this.checkBoxPlaysInline.IsChecked = control.PlaysInline;
            this.checkBoxRequestAllwaysFullWidth.IsChecked = control.RequestAllwaysFullwidth;
        }
    }
}
