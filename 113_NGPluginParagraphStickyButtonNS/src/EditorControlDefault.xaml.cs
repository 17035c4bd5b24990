/*
 * Copies a sticky-button paragraph into the editor's controls and back. WriteToControls fills each
 * control from the paragraph's properties, and ReadFromControls stores the control values into the
 * same properties, each after the base editor handles its shared part. The two methods mirror each
 * other field by field, so a property added to one needs its counterpart in the other. The screen
 * corner is kept as the Tag string of one radio button in stackPanelPosition and matched by string
 * equality.
 */
using System.Windows.Controls;
using ZalvaRo;

namespace NGPluginParagraphStickyButtonNS
{
    /// <summary>
    /// Editor for the sticky button: text, link and icon, font and colours, frame, corners,
    /// shadow, the screen corner with its spacings and the delay before the button appears.
    /// </summary>
    public partial class EditorControlDefault : NGPluginParagraphEditorControl
    {
        public EditorControlDefault(NGSession session)
        {
            InitializeComponent();
            Session = session;
        }

        /// <summary>
        /// The paragraph must be a NGPluginParagraphStickyButton; for any other type the as cast
        /// gives null and the first assignment throws.
        /// </summary>
        public override void ReadFromControls(NGPluginParagraph paragraph)
        {
            base.ReadFromControls(paragraph);
            NGPluginParagraphStickyButton button = paragraph as NGPluginParagraphStickyButton;

            button.Text = editorText.HTML;
            button.Link = linkSelector.SelectedLink.ToString();
            button.IconStyle = comboBoxIconStyle.SelectedUID;
            button.FontFamily = comboBoxFontFamily.SelectedFontFamily;
            // Size and slider values are doubles cut toward zero by the int casts, e.g. 3.7
            // becomes 3.
            button.FontSize = (int)comboBoxFontSize.SelectedFontSize;
            button.FontBold = checkBoxFontBold.IsChecked == true;
            button.FontItalic = checkBoxFontItalic.IsChecked == true;
            button.FontColor = colorSelectorFont.SelectedColor;
            button.BackColor = colorSelectorBack.SelectedColor;
            button.FrameColor = colorSelectorFrame.SelectedColor;
            button.FrameWidth = (int)sliderFrameWidth.Value;
            button.Round = (int)sliderRound.Value;
            button.DropShadow = checkBoxDropShadow.IsChecked == true;
            // The stored corner is the Tag of the checked radio button, e.g. "bottomright".
            foreach (RadioButton radioButton in stackPanelPosition.Children)
            {
                // If no radio button is checked, Position keeps its previous value; every child of
                // stackPanelPosition must be a RadioButton or the loop's cast throws.
                if (radioButton.IsChecked == true)
                {
                    button.Position = (string)radioButton.Tag;
                }
            }
            button.VerticalSpacing = (int)sliderVerticalSpacing.Value;
            button.HorizontalSpacing = (int)sliderHorizontalSpacing.Value;
            button.Delay = (int)sliderDelay.Value;
        }

        public override void WriteToControls(NGPluginParagraph paragraph)
        {
            base.WriteToControls(paragraph);
            NGPluginParagraphStickyButton button = paragraph as NGPluginParagraphStickyButton;

            editorText.HTML = button.Text;
            linkSelector.SelectedLink = new NGLink(button.Link);
            comboBoxIconStyle.SelectedUID = button.IconStyle;
            comboBoxFontFamily.SelectedFontFamily = button.FontFamily;
            comboBoxFontSize.SelectedFontSize = button.FontSize;
            checkBoxFontBold.IsChecked = button.FontBold;
            checkBoxFontItalic.IsChecked = button.FontItalic;
            colorSelectorFont.SelectedColor = button.FontColor;
            colorSelectorBack.SelectedColor = button.BackColor;
            colorSelectorFrame.SelectedColor = button.FrameColor;
            sliderFrameWidth.Value = button.FrameWidth;
            sliderRound.Value = button.Round;
            checkBoxDropShadow.IsChecked = button.DropShadow;
            foreach (RadioButton radioButton in stackPanelPosition.Children)
            {
                // A Position equal to no Tag leaves every radio button unchecked, so a later
                // ReadFromControls keeps that Position unchanged.
                radioButton.IsChecked = (string)radioButton.Tag == button.Position;
            }
            sliderVerticalSpacing.Value = button.VerticalSpacing;
            sliderHorizontalSpacing.Value = button.HorizontalSpacing;
            sliderDelay.Value = button.Delay;
        }
    }
}
