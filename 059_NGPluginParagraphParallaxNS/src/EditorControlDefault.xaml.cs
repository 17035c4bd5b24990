/*
 * Editor panel that copies a parallax paragraph's settings between the paragraph object and its
 * WPF controls. WriteToControls fills the picture selector, offset slider, inverse check box,
 * frame colour picker and link selector from the paragraph. ReadFromControls copies the same
 * values back. Both first let the base class handle the shared fields.
 */
using System.Windows;
using System.Windows.Controls;
using ZalvaRo;
using ZalvaRo.UI;

namespace NGPluginParagraphParallaxNS
{
    public partial class EditorControlDefault : NGPluginParagraphEditorControl
    {
        public EditorControlDefault(NGSession session)
        {
            InitializeComponent();
            this.Session = session;
        }

        public override void ReadFromControls(NGPluginParagraph paragraph)
        {
            // Offset takes the slider value cast to int, so 42.7 is stored as 42. An unchecked or
            // indeterminate check box gives false for Inverse.
            base.ReadFromControls(paragraph);
            (paragraph as NGPluginParagraphParallax).PictureUID = pictureSelector.PictureUID;
            (paragraph as NGPluginParagraphParallax).Offset = (int)sliderOffset.Value;
            (paragraph as NGPluginParagraphParallax).Inverse = checkBoxInverse.IsChecked == true;
            (paragraph as NGPluginParagraphParallax).FrameColor = colorPickerBorder.SelectedColor;
            (paragraph as NGPluginParagraphParallax).Link = linkSelector.SelectedLink.ToString();
            (paragraph as NGPluginParagraphParallax).LinkTitle = linkSelector.SelectedLink.Properties.Title;
        }

        public override void WriteToControls(NGPluginParagraph paragraph)
        {
            base.WriteToControls(paragraph);
            NGPluginParagraphParallax p = paragraph as NGPluginParagraphParallax;

            pictureSelector.PictureUID = p.PictureUID;
            sliderOffset.Value = p.Offset;
            checkBoxInverse.IsChecked = p.Inverse;
            colorPickerBorder.SelectedColor = p.FrameColor;

            // The paragraph keeps the link and its title as two separate fields, so the link is
            // rebuilt from its string and the title is put back on it before it is shown.
            NGLink link = new NGLink(p.Link);
            link.Properties.Title = p.LinkTitle;
            linkSelector.SelectedLink = link;
        }
    }
}
