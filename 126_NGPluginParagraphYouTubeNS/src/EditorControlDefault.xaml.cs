/*
 * Edits a YouTube paragraph. WriteToControls copies a NGPluginParagraphYouTube's values into the
 * text boxes, checkboxes and poster picker, and ReadFromControls copies them back with the size
 * clamped. Each change to the URL text, typed or dropped, reruns ExtractIDFromURL and stores the
 * result in ID, which also refreshes the ID label and the show-video button. ReadFromControls
 * therefore saves whatever ID the current text yields. UpdateIsEnabled keeps the dependent options
 * consistent and runs after loading and after each checkbox click, so it can overwrite values that
 * were just written.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using ZalvaRo;
using ZalvaRo.UI;

namespace NGPluginParagraphYouTubeNS
{
    /// <summary>
    /// Interaktionslogik für EditorControlDefault.xaml
    /// </summary>
    public partial class EditorControlDefault : NGPluginParagraphEditorControl
    {
        public EditorControlDefault(NGSession session)
        {
            InitializeComponent();
            Session = session;
        }

        /// <summary>
        /// Runs the base copy first, then fills the YouTube fields only when the paragraph is a
        /// NGPluginParagraphYouTube; other paragraph types get only the base handling.
        /// </summary>
        public override void ReadFromControls(NGPluginParagraph paragraph)
        {
            base.ReadFromControls(paragraph);

            NGPluginParagraphYouTube ytParagraph = paragraph as NGPluginParagraphYouTube;
            if (ytParagraph != null)
            {
                ytParagraph.URL = textBoxURL.Text;
                ytParagraph.ID = ID;
                // A parsed width outside 240 to 1920 is clamped, e.g. 2000 becomes 1920 and 100
                // becomes 240.
                int width = NG.StringToInt(textBoxWidth.Text);
                if (width < 240)
                    width = 240;
                if (width > 1920)
                    width = 1920;
                ytParagraph.Width = width;
                // Height is clamped the same way to 180 to 1080, e.g. 1200 is stored as 1080.
                int height = NG.StringToInt(textBoxHeight.Text);
                if (height < 180)
                    height = 180;
                if (height > 1080)
                    height = 1080;
                ytParagraph.Height = height;
                // IsChecked is a nullable bool, so comparing with true maps an unchecked or
                // indeterminate box to false.
                ytParagraph.Popup = checkBoxLightBox.IsChecked == true;
                ytParagraph.AutoPlay = checkBoxAutoPlay.IsChecked == true;
                ytParagraph.Controls = checkBoxControls.IsChecked == true;
                ytParagraph.Loop = checkBoxLoop.IsChecked == true;
                ytParagraph.ModestBranding = checkBoxModestBranding.IsChecked == true;
                ytParagraph.PictureUID = picturePoster.PictureUID;
                ytParagraph.RequestAllwaysFullWidth = checkBoxRequestAllwaysFullWidth.IsChecked == true;
                ytParagraph.NoCookie = checkBoxNoCookie.IsChecked == true;
                // The poster is kept only while the lightbox is on; otherwise PictureUID is
                // cleared, replacing the value assigned above.
                if (checkBoxLightBox.IsChecked == true)
                {
                    ytParagraph.PictureUID = picturePoster.PictureUID;
                }
                else
                {
                    ytParagraph.PictureUID = "";
                }
            }
        }

        /// <summary>
        /// Loads every field, then calls UpdateIsEnabled, which can change what was loaded, e.g. a
        /// paragraph with Controls off shows AutoPlay checked whatever was stored.
        /// </summary>
        public override void WriteToControls(NGPluginParagraph paragraph)
        {
            base.WriteToControls(paragraph);

            NGPluginParagraphYouTube ytParagraph = paragraph as NGPluginParagraphYouTube;
            if (ytParagraph != null)
            {
                textBoxURL.Text = ytParagraph.URL;
                textBoxWidth.Text = NG.IntToString(ytParagraph.Width);
                textBoxHeight.Text = NG.IntToString(ytParagraph.Height);
                checkBoxLightBox.IsChecked = ytParagraph.Popup;
                checkBoxAutoPlay.IsChecked = ytParagraph.AutoPlay;
                checkBoxControls.IsChecked = ytParagraph.Controls;
                checkBoxLoop.IsChecked = ytParagraph.Loop;
                checkBoxModestBranding.IsChecked = ytParagraph.ModestBranding;
                checkBoxRequestAllwaysFullWidth.IsChecked = ytParagraph.RequestAllwaysFullWidth;
                checkBoxNoCookie.IsChecked = ytParagraph.NoCookie;

                // A stored poster forces the lightbox checkbox on regardless of Popup; without a
                // poster the stored Popup value decides.
                if (ytParagraph.PictureUID != "")
                {
                    checkBoxLightBox.IsChecked = true;
                    picturePoster.PictureUID = ytParagraph.PictureUID;
                }
                else
                {
                    checkBoxLightBox.IsChecked = ytParagraph.Popup;
                    picturePoster.PictureUID = "";
                }
            }

            UpdateIsEnabled();
        }

        private string id = "";
        public string ID
        {
            get { return id; }
            set
            {
                id = value;
                // An empty ID shows the localized invalidURL resource in italics instead of a
                // blank label, and it disables buttonShowVideo.
                textBlockID.Text = (id == "" ? (string)FindResource("invalidURL") : id);
                textBlockID.FontStyle = (id == "" ? System.Windows.FontStyles.Italic : System.Windows.FontStyles.Normal);
                buttonShowVideo.IsEnabled = (id != "");
            }
        }

        private void hyperLinkBrowser_Click(object sender, RoutedEventArgs e)
        {
            NGUI.OpenUrl("http://www.youtube.de");
        }

        #region URL

        /// <summary>
        /// Fires for typed, loaded and dropped text alike, which keeps ID following the current URL
        /// text.
        /// </summary>
        private void textBoxURL_TextChanged(object sender, TextChangedEventArgs e)
        {
            ID = NGPluginParagraphYouTube.ExtractIDFromURL(textBoxURL.Text);
        }

        private void buttonShowVideo_Click(object sender, RoutedEventArgs e)
        {
            NGUI.OpenUrl(textBoxURL.Text);
        }

        /// <summary>
        /// Offers a link effect only when the dragged text yields a video ID; any other data is
        /// refused with None and marked handled.
        /// </summary>
        private void Border_DragEnter(object sender, DragEventArgs e)
        {
            e.Handled = true;
            e.Effects = DragDropEffects.None;

            string url = (string)(e.Data.GetData(DataFormats.Text));
            if(url != null && NGPluginParagraphYouTube.ExtractIDFromURL(url) != "")
            {
                e.Effects = DragDropEffects.Link;
            }
        }

        private void Border_Drop(object sender, DragEventArgs e)
        {
            string url = (string)(e.Data.GetData(DataFormats.Text));
            // Only a recognizable URL replaces the text box; assigning it raises TextChanged,
            // which updates ID.
            if (url != null && NGPluginParagraphYouTube.ExtractIDFromURL(url) != "")
            {
                textBoxURL.Text = url;
            }
        }

        #endregion

        private void buttonRes_Click(object sender, RoutedEventArgs e)
        {
            Button button = sender as Button;
            if(button != null)
            {
                // The button's Tag holds a size as width x height, e.g. a Tag of "854 x 480"
                // splits into "854 " and " 480", which are trimmed into the two boxes;
                // ReadFromControls clamps them later.
                string[] res = button.Tag.ToString().Split('x');
                textBoxWidth.Text = res[0].Trim();
                textBoxHeight.Text = res[1].Trim();
            }
        }

        private void checkBox_Click(object sender, RoutedEventArgs e)
        {
            UpdateIsEnabled();
        }

        /// <summary>
        /// With controls off, AutoPlay is forced on, ModestBranding is forced off, and both are
        /// locked. With the lightbox on, the poster picker is usable and full width is cleared and
        /// locked.
        /// </summary>
        private void UpdateIsEnabled()
        {
            // player controls
            if (checkBoxControls.IsChecked == true)
            {
                checkBoxAutoPlay.IsEnabled = true;
                checkBoxModestBranding.IsEnabled = true;
            }
            else
            {
                checkBoxAutoPlay.IsEnabled = false;
                checkBoxModestBranding.IsEnabled = false;
                checkBoxAutoPlay.IsChecked = true;
                checkBoxModestBranding.IsChecked = false;
            }

            // light box
            if (checkBoxLightBox.IsChecked == true)
            {
                picturePoster.IsEnabled = true;
                checkBoxRequestAllwaysFullWidth.IsEnabled = false;
                checkBoxRequestAllwaysFullWidth.IsChecked = false;
            }
            else
            {
                picturePoster.IsEnabled = false;
                // Clearing here means turning the lightbox off discards the chosen poster, so
                // ReadFromControls then stores an empty PictureUID.
                picturePoster.PictureUID = "";
                checkBoxRequestAllwaysFullWidth.IsEnabled = true;
            }
        }
    }
}
