/*
 * Edits one iframe paragraph in a WPF form. WriteToControls loads the paragraph's values into the
 * controls, and ReadFromControls copies them back after the base class has handled the shared
 * fields. The Url text box is run through NGUI.ValidateURL on lost focus, before the browser
 * preview and before saving, so the text shown is the text stored. A warning line tracks the
 * scrolling choice whenever that choice is loaded or changed.
 */
using System.Windows;
using System.Windows.Controls;
using ZalvaRo;
using ZalvaRo.UI;
using System.Collections.Generic;

namespace NGPluginParagraphIFrameNS
{
    /// <summary>
    /// Interaction logic for EditorControlDefault.xaml
    /// </summary>
    public partial class EditorControlDefault : NGPluginParagraphEditorControl
    {
        public EditorControlDefault(NGSession session) : base()
        {
            InitializeComponent();
            Session = session;
            // Each entry pairs a stored scrolling value with a caption looked up in the control's
            // resources. UpdateWarning compares the selected value against "auto".
            comboBoxScrolling.ItemsSource = new Dictionary<string, string>()
            {
                { "auto", (string)FindResource("auto") },
                { "yes", (string)FindResource("yes") },
                { "no", (string)FindResource("no") }
            };
        }

        public override void ReadFromControls(NGPluginParagraph paragraph)
        {
            base.ReadFromControls(paragraph);
            // The normalized URL is written back into the box first, so the user sees exactly what
            // goes into Url.
            textBoxUrl.Text = NGUI.ValidateURL(textBoxUrl.Text);
            // The cast assumes the factory only hands this control NGPluginParagraphIFrame
            // instances.
            NGPluginParagraphIFrame iframeParagraph = paragraph as NGPluginParagraphIFrame;
            iframeParagraph.Url = textBoxUrl.Text;
            // An empty height field gives null, and the fallback then stores 100.
            iframeParagraph.Height = textBoxHeight.Value ?? 100;
            iframeParagraph.FrameBorderWidth = borderWidthSelector.SelectedWidth;
            iframeParagraph.FrameBorderColor = colorSelectorBorder.SelectedColor;
            iframeParagraph.Scrolling = (string)comboBoxScrolling.SelectedValue;
            // The three radio buttons map to three Panorama strings, and boxed is the case when
            // neither full-width option is checked.
            if (radioPanoramaMobileFullWidth.IsChecked == true)
                iframeParagraph.Panorama = "mobilefullwidth";
            else if (radioPanoramaAllwaysFullWidth.IsChecked == true)
                iframeParagraph.Panorama = "allwaysfullwidth";
            else
                iframeParagraph.Panorama = "allwaysboxed";
            iframeParagraph.CookieId = textBoxCookieId.Text;
            iframeParagraph.ShowCookieMessage = checkBoxShowCookieMessage.IsChecked.Value;
            iframeParagraph.HeadCode = textBoxHead.Text;
        }

        public override void WriteToControls(NGPluginParagraph paragraph)
        {
            base.WriteToControls(paragraph);
            NGPluginParagraphIFrame iframeParagraph = paragraph as NGPluginParagraphIFrame;
            textBoxUrl.Text = iframeParagraph.Url;
            textBoxHeight.Value = iframeParagraph.Height;
            borderWidthSelector.SelectedWidth = iframeParagraph.FrameBorderWidth;
            colorSelectorBorder.SelectedColor = iframeParagraph.FrameBorderColor;
            comboBoxScrolling.SelectedValue = iframeParagraph.Scrolling;
            // Any Panorama value other than the two full-width strings selects the boxed radio.
            // For example, "" displays as boxed, and the next ReadFromControls then saves
            // "allwaysboxed".
            if (iframeParagraph.Panorama == "mobilefullwidth")
                radioPanoramaMobileFullWidth.IsChecked = true;
            else if (iframeParagraph.Panorama == "allwaysfullwidth")
                radioPanoramaAllwaysFullWidth.IsChecked = true;
            else
                radioPanoramaAlwaysBoxed.IsChecked = true;
            textBoxCookieId.Text = iframeParagraph.CookieId;
            checkBoxShowCookieMessage.IsChecked = iframeParagraph.ShowCookieMessage;
            textBoxHead.Text = iframeParagraph.HeadCode;
            // Called explicitly because assigning the same SelectedValue again raises no
            // SelectionChanged, which would leave the warning out of step with the loaded value.
            UpdateWarning();
        }

        private void textBoxUrl_LostFocus(object sender, RoutedEventArgs e)
        {
            textBoxUrl.Text = NGUI.ValidateURL(textBoxUrl.Text);
        }

        private void buttonViewInBrowser_Click(object sender, RoutedEventArgs e)
        {
            // Validation runs before the check, and the button treats an empty result as an
            // unusable URL.
            textBoxUrl.Text = NGUI.ValidateURL(textBoxUrl.Text);
            if (textBoxUrl.Text != "")
            {
                NGUI.OpenUrl(textBoxUrl.Text);
            }
            else
            {
                MessageBox.Show((string)FindResource("invalidUrlMessage"), (string)FindResource("invalidUrlCaption"), MessageBoxButton.OK, MessageBoxImage.Warning);
                // Returns focus to the URL box so the user can correct it right after closing the
                // message.
                textBoxUrl.Focus();
            }
        }

        private void comboBoxScrolling_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            UpdateWarning();
        }

        private void UpdateWarning()
        {
            // Visible for any selection other than "auto", including "yes", "no" and no selection
            // at all.
            textBlockScrollingWarning.Visibility = NGUI.BoolToVisibilty((string)comboBoxScrolling.SelectedValue != "auto");
        }
    }

}
