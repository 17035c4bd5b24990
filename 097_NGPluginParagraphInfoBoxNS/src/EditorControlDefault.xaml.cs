/*
 * Moves an info box paragraph's settings between the paragraph object and this editor's controls.
 * WriteToControls loads the values into the color pickers, slider, link selector, alignment combo
 * box and lists, and ReadFromControls writes them back. Keywords are kept in two fields:
 * WriteToControls sets both from the paragraph, htmlEditor_ExtractKeyword appends to the edited
 * copy, and ReadFromControls stores them only when they differ, so WriteToControls has to run
 * first. The copy and paste commands carry the four colors and border radius through the clipboard
 * as an InfoBoxStyle string, and the gallery button applies a chosen style's four colors.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using System.Windows.Controls;
using ZalvaRo;

namespace NGPluginParagraphInfoBoxNS
{
    /// <summary>
    /// The partial implementation of the UserControl to edit the properties of a 
    /// <see cref="NGPluginParagraphInfoBox"/>.
    /// </summary>
    public partial class EditorControlDefault : NGPluginParagraphEditorControl
    {
        /// <summary>
        /// Comma-separated keyword list as changed in this editor; it starts as the paragraph's
        /// keywords and grows through htmlEditor_ExtractKeyword.
        /// </summary>
        private string editedKeywords;
        /// <summary>
        /// Snapshot taken in WriteToControls, compared with editedKeywords to decide whether the
        /// paragraph's keywords are written back.
        /// </summary>
        private string originalKeywords;

        /// <summary>
        /// Registered as a dependency property so the control's bindings can reach the style
        /// controller; its default is null until the constructor assigns one.
        /// </summary>
        public static readonly DependencyProperty StyleControllerCloserProperty = DependencyProperty.Register("StyleControllerCloser", typeof(NGStyleController), typeof(EditorControlDefault), new PropertyMetadata(null));
        public NGStyleController StyleControllerCloser
        {

            get { return (NGStyleController)GetValue(StyleControllerCloserProperty); }
            set { SetValue(StyleControllerCloserProperty, value); }
        }

        public EditorControlDefault(NGSession session)
        {
            InitializeComponent();
            this.Session = session;

            // Each editor gets its own style controller for the given session, rooted at the info
            // box plugin's styles path.
            this.StyleControllerCloser = new NGStyleController(session, $"classes/plugins/ngpluginparagraph/ngpluginparagraphinfobox/styles/");
        }


        /// <summary>
        /// Read the values from the controls of the <see cref="EditorControlDefault"/> and
        /// write it to the specified <see cref="NGPluginParagraph"/>.
        /// Overide this in all controls.
        /// </summary>
        /// <param name="paragraph"></param>
        public override void ReadFromControls(NGPluginParagraph paragraph)
        {
            // The base call runs first so the shared paragraph properties are written before the
            // info box ones.
            base.ReadFromControls(paragraph);

            NGPluginParagraphInfoBox pluginParagraph = paragraph as NGPluginParagraphInfoBox;
            pluginParagraph.InfoText = editorText.HTML; 
            pluginParagraph.CaptionForeground = colorCaptionForeground.SelectedColor;
            pluginParagraph.TextForeground = colorTextForeground.SelectedColor;
            pluginParagraph.CaptionBackground = colorCaptionBackground.SelectedColor;
            pluginParagraph.TextBackground = colorTextBackground.SelectedColor;
            // The slider value is a double and the cast truncates, so 4.7 is stored as 4.
            pluginParagraph.BorderRadius = (int)sliderBorderRadius.Value;
            
            // The link is stored as its string form; WriteToControls rebuilds an NGLink from that
            // string.
            pluginParagraph.InfoLink = linkSelector.SelectedLink.ToString();
            pluginParagraph.InfoLinkText = this.textBoxLinkText.Text;
            pluginParagraph.InfoLinkAlignment = (string)this.comboBoxLinkAlignment.SelectedValue;
            pluginParagraph.InfoLinkIcon = this.listIcons.SelectedUID;
            
            pluginParagraph.CloserStyle = this.listCloserStyle.SelectedUID;
            pluginParagraph.CloserBackground = this.colorCloserBackground.SelectedColor;
            pluginParagraph.CloserForeground = this.colorCloserForeground.SelectedColor;

            // An untouched keyword list leaves the paragraph's Keywords property unassigned.
            if (originalKeywords != editedKeywords)
            {
                pluginParagraph.Keywords = editedKeywords;
            }
        }


        /// <summary>
        /// Write the values from an <see cref="NGPluginParagraph"/> to the controls
        /// of this <see cref="EditorControlDefault"/>.
        /// Overide this.
        /// </summary>
        /// <param name="paragraph"></param>
        public override void WriteToControls(NGPluginParagraph paragraph)
        {
            base.WriteToControls(paragraph);

            NGPluginParagraphInfoBox pluginParagraph = paragraph as NGPluginParagraphInfoBox;
            // Both fields start equal, so keywords are only written back after at least one
            // extraction added a word.
            this.editedKeywords = pluginParagraph.Keywords;
            this.originalKeywords = pluginParagraph.Keywords;

            editorText.HTML = pluginParagraph.InfoText;
            colorCaptionForeground.SelectedColor = pluginParagraph.CaptionForeground;
            colorTextForeground.SelectedColor = pluginParagraph.TextForeground;
            colorCaptionBackground.SelectedColor = pluginParagraph.CaptionBackground;
            colorTextBackground.SelectedColor = pluginParagraph.TextBackground;
            sliderBorderRadius.Value = pluginParagraph.BorderRadius;

            // The items pair each stored alignment key with its caption from the control's
            // resources; they are set before SelectedValue below so there are items to match the
            // stored value against.
            this.comboBoxLinkAlignment.ItemsSource = new List<KeyValuePair<string, string>>{
                new KeyValuePair<string, string>("left", (string)this.Resources["left"]),
                new KeyValuePair<string, string>("center", (string)this.Resources["center"]),
                new KeyValuePair<string, string>("right", (string)this.Resources["right"]),
            };

            linkSelector.SelectedLink = new NGLink(pluginParagraph.InfoLink);
            this.textBoxLinkText.Text = pluginParagraph.InfoLinkText;
            this.comboBoxLinkAlignment.SelectedValue = pluginParagraph.InfoLinkAlignment;
            this.listIcons.SelectedUID = pluginParagraph.InfoLinkIcon;

            this.listCloserStyle.SelectedUID = pluginParagraph.CloserStyle;
            this.colorCloserBackground.SelectedColor = pluginParagraph.CloserBackground;
            this.colorCloserForeground.SelectedColor = pluginParagraph.CloserForeground;
        }

        public override void SetFocus()
        {
            this.editorText.SetFocus();
        }

        private void CommandBindingCopy_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            // Only the four colors and the border radius are copied; link and closer settings stay
            // out of the clipboard payload.
            InfoBoxStyle style = new InfoBoxStyle()
            {
                CaptionBackground = colorCaptionBackground.SelectedColor,
                CaptionForeground = colorCaptionForeground.SelectedColor,
                TextBackground = colorTextBackground.SelectedColor,
                TextForeground = colorTextForeground.SelectedColor,
                BorderRadius = (int)sliderBorderRadius.Value
            };

            // The data is stored under the format named by the InfoBoxStyle type, the same key the
            // paste handlers look for; the payload is the comma-separated string from
            // InfoBoxStyle.ToString.
            DataObject obj = new DataObject(typeof(InfoBoxStyle), style.ToString());
            Clipboard.SetDataObject(obj);
        }

        private void CommandBindingPaste_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            DataObject obj = Clipboard.GetDataObject() as DataObject;
            if (obj != null)
            {
                // Clipboard content without that format yields null here and is ignored.
                string objString = obj.GetData(typeof(InfoBoxStyle)) as string;
                if (objString != null)
                {
                    // The parsed style replaces all five style controls at once.
                    InfoBoxStyle result = InfoBoxStyle.FromString(objString);
                    colorCaptionBackground.SelectedColor = result.CaptionBackground;
                    colorCaptionForeground.SelectedColor = result.CaptionForeground;
                    colorTextBackground.SelectedColor = result.TextBackground;
                    colorTextForeground.SelectedColor = result.TextForeground;
                    sliderBorderRadius.Value = result.BorderRadius;
                }
            }
        }
        private void CommandBindingPaste_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            DataObject obj = Clipboard.GetDataObject() as DataObject;
            if (obj != null)
            {
                // CanExecute is set only when the style format is present; otherwise the event is
                // left unhandled and CanExecute keeps its default false, so the paste command
                // stays disabled.
                if (obj.GetDataPresent(typeof(InfoBoxStyle)))
                {
                    e.Handled = true;
                    e.CanExecute = true;
                }
            }
        }

        private void ButtonGallery_Click(object sender, RoutedEventArgs e)
        {
            // A null result means no style was chosen; a chosen style sets the four colors and
            // leaves the border radius as it is.
            var style = WindowGallery.Show(this);
            if (style != null)
            {
                colorCaptionBackground.SelectedColor = style.CaptionBackground;
                colorCaptionForeground.SelectedColor = style.CaptionForeground;
                colorTextBackground.SelectedColor = style.TextBackground;
                colorTextForeground.SelectedColor = style.TextForeground;
            }
        }

        private void htmlEditor_ExtractKeyword(object sender, RoutedEventArgs e)
        {
            // The selection is trimmed, so selecting only whitespace adds nothing.
            string selectedWord = editorText.richTextBoxHTML.Selection.Text.Trim();
            if (selectedWord != "")
            {
                string[] keywords = editedKeywords.Split(',');
                bool alreadyExists = false;
                foreach (string keyword in keywords)
                {
                    // Each stored entry is trimmed and compared ignoring case under the current
                    // culture, so selecting "Foo" is skipped when " foo" is already listed.
                    if (keyword.Trim().Equals(selectedWord, StringComparison.CurrentCultureIgnoreCase))
                    {
                        alreadyExists = true;
                        break;
                    }
                }

                if (!alreadyExists)
                {
                    // The first keyword is assigned directly so the list never begins with a
                    // separator; later ones are appended, e.g. "alpha" then "beta" gives "alpha,
                    // beta".
                    if (editedKeywords.Trim() == "")
                    {
                        editedKeywords = selectedWord;
                    }
                    else
                    {
                        editedKeywords = editedKeywords + ", " + selectedWord;
                    }
                }
            }
        }
    }
}
