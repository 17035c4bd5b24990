/*
 * Edits one NGPluginParagraphFactPano through WPF controls. WriteToControls copies every paragraph
 * property into a control and then refreshes the preview styling, and ReadFromControls copies the
 * control values back. The list items pass through ListItemFactPano, which turns each stored XML
 * string into an editable object and back. Keywords are collected apart from the controls:
 * selected editor text is appended to a private string, and that string is written back to the
 * paragraph only when it differs from the value loaded at the start. Several change handlers call
 * UpdatePreview, which restyles the embedded list box so it looks like the output colours, frame,
 * padding and corners.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

using ZalvaRo;

namespace NGPluginParagraphFactPanoNS
{
	/// <summary>
	/// Logique d'interaction pour EditorControlDefault.xaml
	/// </summary>
    public partial class EditorControlDefault : NGPluginParagraphEditorControl
    {
        /// <summary>
        /// Working keyword list, a comma separated string that htmlEditor_ExtractKeyword appends
        /// to.
        /// </summary>
        private string editedKeywords;
        /// <summary>
        /// Keywords as loaded by WriteToControls, kept so ReadFromControls can tell whether
        /// anything was added.
        /// </summary>
        private string originalKeywords;

        public EditorControlDefault(NGSession session)
            : base( )
		{
			this.InitializeComponent();

            this.Session = session;
        }

        /// <summary>
        /// Copies control values into the paragraph after the base class has read its own fields;
        /// WriteToControls must have run first so the keyword fields are set.
        /// </summary>
        public override void ReadFromControls(NGPluginParagraph paragraph)
        {
            base.ReadFromControls(paragraph);

            NGPluginParagraphFactPano par = (paragraph as NGPluginParagraphFactPano);

            // Assigns Keywords only when a keyword was extracted, so an untouched paragraph keeps
            // its stored value as it is.
            if (originalKeywords != editedKeywords)
            {
                par.Keywords = editedKeywords;
            }

            par.Text = htmlEditorText.HTML;
            par.SubCaption = textBoxSubCaption.Text;
            par.PictureUID = pictureBackground.PictureUID;
            par.Parallax = (int)sliderParallax.Value;
            par.Brightness = (int)sliderBrightness.Value;
            
            // Rebuilds the stored list from scratch in on-screen order, each entry being the XML
            // text produced by ListItemFactPano.ToString.
            par.Items.Clear();
            foreach (ListItemFactPano li in listBoxEditableList.ListItems)
            {
                par.Items.Add(li.ToString());
            }

            par.ColorForeground = colorForeground.SelectedColor;
            par.ColorBackground = colorBackground.SelectedColor;
            par.ColorFrame = colorFrame.SelectedColor;
            par.ColorImageBackground = colorImageBackground.SelectedColor;
            par.FrameThickness = (int) sliderFrameWidth.Value;
            // An empty padding box is stored as 0.
            par.PaddingHorizontal = textBoxPaddingHorizontal.Value.HasValue? textBoxPaddingHorizontal.Value.Value : 0;
            par.PaddingVertical =  textBoxPaddingVertical.Value.HasValue? textBoxPaddingVertical.Value.Value : 0;
            par.Round = (int) sliderRoundedCorners.Value;
            par.TextSize = (int)cmbTextSize.SelectedFontSize;
            par.CaptionSize = (int)cmbCaptionSize.SelectedFontSize;
            par.MP4 = downloadSelectorMP4.ObjectUID;
            par.Ogg = downloadSelectorOGG.ObjectUID;
            par.WebM = downloadSelectorWebM.ObjectUID;
            // SelectedValue is cast directly, so no selection stores null.
            par.Animation = (String) comboBoxAnimation.SelectedValue;
        }


        /// <summary>
        /// Loads the paragraph into the controls, then applies the preview styling once, because
        /// the styling is otherwise refreshed only by the change handlers.
        /// </summary>
        public override void WriteToControls(NGPluginParagraph paragraph)
        {
            base.WriteToControls(paragraph);

            NGPluginParagraphFactPano par = (paragraph as NGPluginParagraphFactPano);

            // Both copies start equal, so ReadFromControls leaves Keywords alone unless an
            // extraction changes editedKeywords.
            this.editedKeywords = par.Keywords;
            this.originalKeywords = par.Keywords;

            htmlEditorText.HTML = par.Text;
            textBoxSubCaption.Text = par.SubCaption;
            pictureBackground.PictureUID = par.PictureUID;
            sliderParallax.Value = par.Parallax;
            sliderBrightness.Value = par.Brightness;
           
            // Each stored XML string becomes a ListItemFactPano the list box can edit.
            listBoxEditableList.ListItems.Clear();
            foreach (string li in par.Items)
            {
                listBoxEditableList.ListItems.Add(new ListItemFactPano(li));
            }

            colorForeground.SelectedColor = par.ColorForeground;
            colorBackground.SelectedColor = par.ColorBackground;
            colorFrame.SelectedColor = par.ColorFrame;
            sliderFrameWidth.Value = par.FrameThickness;
            textBoxPaddingHorizontal.Value = par.PaddingHorizontal;
            textBoxPaddingVertical.Value = par.PaddingVertical;
            sliderRoundedCorners.Value = par.Round;
            cmbTextSize.SelectedFontSize = par.TextSize;
            cmbCaptionSize.SelectedFontSize = par.CaptionSize;
            colorImageBackground.SelectedColor = par.ColorImageBackground;
            downloadSelectorMP4.ObjectUID = par.MP4;
            downloadSelectorOGG.ObjectUID = par.Ogg;
            downloadSelectorWebM.ObjectUID = par.WebM;
            comboBoxAnimation.SelectedValue = par.Animation;

            UpdatePreview();
        }

        /// <summary>
        /// Restyles the inner list box from the current control values so its items look like the
        /// configured output.
        /// </summary>
        private void UpdatePreview()
        {
            // Alpha 120 of 255 makes the item background partly transparent over the image
            // background colour.
            listBoxEditableList.innerListBox.ItemBackgroundBrush = new SolidColorBrush(Color.FromArgb(120, colorBackground.SelectedColor.R, colorBackground.SelectedColor.G, colorBackground.SelectedColor.B));
            listBoxEditableList.innerListBox.ItemBorderBrush = new SolidColorBrush(colorFrame.SelectedColor);
            listBoxEditableList.innerListBox.ItemForegroundBrush = new SolidColorBrush(colorForeground.SelectedColor);
            
            // Empty padding boxes count as 0, the same rule ReadFromControls uses.
            int verticalPadding = textBoxPaddingVertical.Value.HasValue ? textBoxPaddingVertical.Value.Value : 0;
            int horizontalPadding = textBoxPaddingHorizontal.Value.HasValue ? textBoxPaddingHorizontal.Value.Value : 0;
            listBoxEditableList.innerListBox.ItemPadding = new Thickness( horizontalPadding, verticalPadding, horizontalPadding, verticalPadding );
            
            listBoxEditableList.innerListBox.ItemBorderThickness = new Thickness(sliderFrameWidth.Value);
            listBoxEditableList.innerListBox.ItemCornerRadius = new CornerRadius(sliderRoundedCorners.Value);

            listBoxEditableList.innerListBox.Background = new SolidColorBrush(colorImageBackground.SelectedColor);
            // Chooses a readable text colour against the image background: the threshold 256 * 3 /
            // 2 is 384, so the default grey 119,119,119 (sum 357) gets white text and 200,200,200
            // (sum 600) gets black.
            listBoxEditableList.NoButtons.Foreground = (colorImageBackground.SelectedColor.R + colorImageBackground.SelectedColor.G + colorImageBackground.SelectedColor.B > 256 * 3 / 2) ? Brushes.Black : Brushes.White;
        }

        /// <summary>
        /// Resets brightness to the neutral value 0.
        /// </summary>
        private void Hyperlink_Click(object sender, RoutedEventArgs e)
        {
            sliderBrightness.Value = 0;
        }

        private void colorForeground_ColorChanged(Color color)
        {
            UpdatePreview();
        }

        private void sliderFrameWidth_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            UpdatePreview();
        }

        private void textBoxPaddingHorizontal_ValueChanged(object sender, RoutedEventArgs e)
        {
            UpdatePreview();
        }

        /// <summary>
        /// Adds the trimmed text selected in the HTML editor to the keyword list unless it is empty
        /// or already listed.
        /// </summary>
        private void htmlEditor_ExtractKeyword(object sender, RoutedEventArgs e)
        {
            string selectedText = htmlEditorText.richTextBoxHTML.Selection.Text.Trim();

            if (selectedText != "")
            {
                // Each existing entry is trimmed and compared ignoring case, so with "sea, coast"
                // a selection of " Coast " matches and nothing is added.
                string[] keyList = editedKeywords.Split(',');
                bool isContained = false;
                foreach (string s in keyList)
                {
                    if (s.Trim().Equals(selectedText, StringComparison.CurrentCultureIgnoreCase))
                    {
                        isContained = true;
                        break;
                    }
                }

                if (!isContained)
                {
                    // The first keyword is stored without a leading separator.
                    if (this.editedKeywords.Trim() == "")
                    {
                        editedKeywords = selectedText;
                    }
                    else
                    {
                        // Later keywords are joined with ", ", so adding "harbor" to "sea, coast"
                        // gives "sea, coast, harbor".
                        editedKeywords = editedKeywords + ", " + selectedText;
                        
                    }
                }
            }
        }
    }
}
