/*
 * Editor panel for a transition paragraph. WriteToControls fills two color selectors, a style list
 * and a panorama checkbox from an NGPluginParagraphTransition, and ReadFromControls copies the
 * user's choices back into that object. Both methods let the base class handle its part first and
 * then treat the paragraph as NGPluginParagraphTransition. The style list is filled only inside
 * WriteToControls, so that method has to run before ReadFromControls can read a selected style.
 */
using ZalvaRo;
using ZalvaRo.UI;
using System.Windows;
using System.Windows.Controls;

namespace NGPluginParagraphTransitionNS {
    // Editor ist Unterprogramm, befindet sich in einem Register des MEP
    public partial class EditorControlDefault : NGPluginParagraphEditorControl {
        /// <summary>
        /// The factory creates this control with its session, which is stored only after
        /// InitializeComponent has created the named controls.
        /// </summary>
        public EditorControlDefault( NGSession session ) : base() {
            InitializeComponent();
            Session = session;
        }

        // Daten aus den Controls in Paragraph-Object übertragen
        public override void ReadFromControls( NGPluginParagraph paragraph ) {
            // After the base part, the paragraph is cast directly, so another paragraph type
            // raises an InvalidCastException. PreviewData is set to the same style string because
            // the Preview control is bound to it, so the preview in the list follows the chosen
            // style.
            base.ReadFromControls(paragraph);

            ((NGPluginParagraphTransition)paragraph).ColorTransition = colorSelectorColorTransition.SelectedColor;
            ((NGPluginParagraphTransition)paragraph).ColorBackground = colorSelectorColorBackground.SelectedColor;
            ((NGPluginParagraphTransition)paragraph).TransitionStyle = (string)listBoxTransitionStyle.SelectedValue;
            ((NGPluginParagraphTransition)paragraph).PreviewData = ((NGPluginParagraphTransition)paragraph).TransitionStyle;
            ((NGPluginParagraphTransition)paragraph).Panorama = checkBoxPanorama.IsChecked.Value;
        }

        // Daten aus Paragraph-Object in die Controls übertragen
        public override void WriteToControls(NGPluginParagraph paragraph) {
            base.WriteToControls(paragraph);

            // With "as", a paragraph of another type gives null here instead of a cast exception.
            NGPluginParagraphTransition paragraphTransition = paragraph as NGPluginParagraphTransition;

            colorSelectorColorTransition.SelectedColor = paragraphTransition.ColorTransition;
            colorSelectorColorBackground.SelectedColor = paragraphTransition.ColorBackground;
            // The items are the style identifiers themselves, so SelectedValue, and through it
            // TransitionStyle, is one of these strings. The list is refilled on every call before
            // the selection is set, so the stored style has an item to match.
            listBoxTransitionStyle.ItemsSource = new string[]
            {
                "topleft",
                "bottomright",
                "topright",
                "bottomleft",
                "slanttopleft",
                "slantbottomright",
                "slanttopright",
                "slantbottomleft",
                "topround",
                "bottomround",
                "tophollow",
                "bottomhollow",
                "bowtopleft",
                "bowbottomright",
                "bowtopright",
                "bowbottomleft",
                "doubletopleft",
                "doublebottomright",
                "doubletopright",
                "doublebottomleft",
                "arrowtop",
                "arrowbottom",
                "wavetopleft",
                "wavebottomright",
                "wavetopright",
                "wavebottomleft",
                "cresttopleft",
                "crestbottomright",
                "cresttopright",
                "crestbottomleft",
                "zigzagtop",
                "zigzagbottom",
                "carpettop",
                "carpetbottom",
                "bubblestop",
                "bubblesbottom",
                "curtaintop",
                "curtainbottom",
                "sawtop",
                "sawbottom",
                "tickettop",
                "ticketbottom",
                "trianglestop",
                "trianglesbottom",
                "starstop",
                "starsbottom",
                "bulgetop",
                "bulgebottom",
                "organictop",
                "organicbottom"
            };
            // A stored style that is not in this list matches no item, and the list is left
            // without a selection.
            listBoxTransitionStyle.SelectedValue = paragraphTransition.TransitionStyle;
            // The list is long, so the chosen style is scrolled into view.
            listBoxTransitionStyle.ScrollIntoView(paragraphTransition.TransitionStyle);
            checkBoxPanorama.IsChecked = paragraphTransition.Panorama;
        }

    }
}
