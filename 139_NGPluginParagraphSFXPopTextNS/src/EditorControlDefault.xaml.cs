using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Effects;



using ZalvaRo;
using ZalvaRo.UI;


namespace NGPluginParagraphSFXPopTextNS
{
    /// <summary>
    /// Interaction logic for EditorControlDefault.xaml
    /// </summary>
    public partial class EditorControlDefault : NGPluginParagraphEditorControl
    {
        public EditorControlDefault(NGSession session)
        {
            // InitializeComponent must run first, because it creates the named controls used in
            // ReadFromControls and WriteToControls.
            InitializeComponent();
            Session = session;
        }

        /// <summary>
        /// The control writes it's data into the paragraph to which it currently 
        /// is bound
        /// </summary>
        public override void ReadFromControls(NGPluginParagraph paragraph)
        {
            // The base call runs before the plugin-specific fields are copied. Each cast assumes
            // the paragraph is an NGPluginParagraphSFXPopText.
            base.ReadFromControls(paragraph);

            // reach into the controls and copy the settings into the paragraph
            (paragraph as NGPluginParagraphSFXPopText).Text = editorText.HTML;
            (paragraph as NGPluginParagraphSFXPopText).Offset = (int)sliderOffset.Value;
            (paragraph as NGPluginParagraphSFXPopText).Blur = (int)sliderBlur.Value;
            (paragraph as NGPluginParagraphSFXPopText).FontSizePercent = (int)sliderFontSize.Value;
            (paragraph as NGPluginParagraphSFXPopText).StartColor = colorStart.SelectedColor;
            (paragraph as NGPluginParagraphSFXPopText).EndColor = colorEnd.SelectedColor;
            (paragraph as NGPluginParagraphSFXPopText).Duration = (int)sliderDuration.Value;
        }

        /// <summary>
        /// The control shows the paragraph reading from the paragraph and displayin its
        /// values to the right controls
        /// </summary>
        public override void WriteToControls(NGPluginParagraph paragraph)
        {
            base.WriteToControls(paragraph);
            // The as-cast gives null for any other paragraph type, so only this plugin's
            // paragraphs may be passed in.
            NGPluginParagraphSFXPopText popTextParagraph = paragraph as NGPluginParagraphSFXPopText;

            // copy the paragraphs values into the editor controls
            editorText.HTML = popTextParagraph.Text;
            // WPF sliders coerce Value into their Minimum..Maximum range, so a stored value
            // outside the XAML limits is shown clamped. For example, FontSizePercent 50 appears as
            // 100.
            sliderOffset.Value = popTextParagraph.Offset;
            sliderBlur.Value = popTextParagraph.Blur;
            sliderFontSize.Value = popTextParagraph.FontSizePercent;
            colorStart.SelectedColor = popTextParagraph.StartColor;
            colorEnd.SelectedColor = popTextParagraph.EndColor;
            // Duration is shown in milliseconds, within the slider range of 100–5000.
            sliderDuration.Value = popTextParagraph.Duration;
        }
    }
}
