/*
 * Editor control that moves a paragraph's picture id, HTML text, background and foreground colors
 * and font size between an NGPluginParagraphSFXText and its WPF controls. WriteToControls fills
 * the controls from the paragraph, and ReadFromControls copies the edited values back. Both call
 * the base class first and then cast the paragraph, so they expect an NGPluginParagraphSFXText.
 */
using ZalvaRo;
using ZalvaRo.UI;
using System.Linq;

namespace NGPluginParagraphSFXTextNS
{
    /// <summary>
    /// used to display the default EditControl
    /// </summary>
    public partial class EditorControlDefault : NGPluginParagraphEditorControl
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public EditorControlDefault(NGSession session):base()
        {
            InitializeComponent();
            // The factory passes its own Session here, so the editor works in the same session as
            // the plugin.
            this.Session = session;
        }

        /// <summary>
        /// This method collects all data from the property control flags 
        /// </summary>
        /// <param name="paragraph">the paragraph to fill</param>
        public override void ReadFromControls(NGPluginParagraph paragraph)
        {
            base.ReadFromControls(paragraph);
            (paragraph as NGPluginParagraphSFXText).PictureUID = this.pictureSelector.PictureUID;
            (paragraph as NGPluginParagraphSFXText).Text = this.htmlEditor.HTML;
            (paragraph as NGPluginParagraphSFXText).BackgroundColor = this.colorBackground.SelectedColor;
            (paragraph as NGPluginParagraphSFXText).ForegroundColor = this.colorForeground.SelectedColor;
            (paragraph as NGPluginParagraphSFXText).FontSize = (int)this.sliderFontSize.Value;
        }

        public override void WriteToControls(NGPluginParagraph paragraph)
        {
            base.WriteToControls(paragraph);
            // The 'as' cast gives null for any other paragraph type, and the assignments below
            // would then throw.
            NGPluginParagraphSFXText specificParagraph = paragraph as NGPluginParagraphSFXText;
            this.pictureSelector.PictureUID = specificParagraph.PictureUID;
            this.htmlEditor.HTML = specificParagraph.Text;
            this.colorBackground.SelectedColor = specificParagraph.BackgroundColor;
            this.colorForeground.SelectedColor = specificParagraph.ForegroundColor;
            // The int font size goes into the slider's double Value. ReadFromControls truncates it
            // back with an int cast, so 200 round-trips unchanged but a slider set to 150.9 is
            // stored as 150.
            this.sliderFontSize.Value = specificParagraph.FontSize;
        }
    }
}
