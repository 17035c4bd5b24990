/*
 * Edits a multi-column text paragraph. WriteToControls loads the paragraph's text, column count,
 * gap and separator into the controls, and ReadFromControls writes them back. Keywords are kept in
 * two fields: a snapshot taken on load and a working copy that the keyword extraction handler
 * appends to. The working copy is saved only when it differs from the snapshot, so WriteToControls
 * must run before ReadFromControls or the extraction handler.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using ZalvaRo.UI;

namespace NGPluginParagraphMultiColumnTextNS {
    // Class EditorControlDefault
    public partial class EditorControlDefault : ZalvaRo.NGPluginParagraphEditorControl {

        /// <summary>
        /// Working keyword list, comma separated, which htmlEditor_ExtractKeyword extends.
        /// </summary>
        private string editedKeywords;
        /// <summary>
        /// Keywords as loaded, compared against the working list to tell whether anything was
        /// extracted.
        /// </summary>
        private string originalKeywords;

        public EditorControlDefault(ZalvaRo.NGSession session) {
            InitializeComponent();
            Session = session;
        }

        public override void ReadFromControls(ZalvaRo.NGPluginParagraph paragraph) {
            base.ReadFromControls(paragraph);

            NGPluginParagraphMultiColumnText plugin = paragraph as NGPluginParagraphMultiColumnText;

            plugin.Text = textBoxText.HTML;
            
            // If none of the three buttons is checked, Columns keeps its previous value.
            if (radioButton2.IsChecked.Value) plugin.Columns = 2;
            if (radioButton3.IsChecked.Value) plugin.Columns = 3;
            if (radioButton4.IsChecked.Value) plugin.Columns = 4;

            // An empty gap box falls back to 30, the constructor's default.
            plugin.ColumnGap = textBoxGap.Value.HasValue ? textBoxGap.Value.Value : 30;

            plugin.SeparatorColor = colorSelectorSeparator.SelectedColor;
            plugin.SeparatorWidth = widthSelectorSeparator.SelectedWidth;

            // The preview control binds to PreviewData, so three columns shows as "3".
            plugin.PreviewData = plugin.Columns.ToString();

            // Do only save the keyword list if it being edited
            if (originalKeywords != editedKeywords) {
                plugin.Keywords = editedKeywords;
            }
        }

        public override void WriteToControls(ZalvaRo.NGPluginParagraph paragraph) {
            base.WriteToControls(paragraph);

            NGPluginParagraphMultiColumnText plugin = paragraph as NGPluginParagraphMultiColumnText;

            editedKeywords = plugin.Keywords;
            originalKeywords = plugin.Keywords;

            textBoxText.HTML = plugin.Text;

            // Counts outside 2 to 4 leave the radio buttons as they were.
            if (plugin.Columns == 2) radioButton2.IsChecked = true;
            if (plugin.Columns == 3) radioButton3.IsChecked = true;
            if (plugin.Columns == 4) radioButton4.IsChecked = true;

            textBoxGap.Value = plugin.ColumnGap;

            colorSelectorSeparator.SelectedColor = plugin.SeparatorColor;
            widthSelectorSeparator.SelectedWidth = plugin.SeparatorWidth;
        }

        private void htmlEditor_ExtractKeyword(object sender, RoutedEventArgs e) {
            // A selection that trims to empty is ignored.
            string extractedKeyword = textBoxText.richTextBoxHTML.Selection.Text.Trim();
            
            if (extractedKeyword != "") {
                // Each entry is trimmed and compared case-insensitively under the current culture,
                // so with "Alpha, beta" a selection of "BETA" counts as present and nothing is
                // added.
                string[] keywords = editedKeywords.Split(',');
                bool contained = false;

                // check search keyword
                foreach (string keyword in keywords) {
                    if (keyword.Trim().Equals(extractedKeyword, StringComparison.CurrentCultureIgnoreCase)) {
                        contained = true;
                        break;
                    }
                }

                if (!contained) {
                    // An empty list takes the keyword alone; otherwise ", " joins it, so "Alpha"
                    // plus "beta" gives "Alpha, beta".
                    if (editedKeywords.Trim() == "") {
                        editedKeywords = extractedKeyword;
                    } else {
                        editedKeywords = editedKeywords + ", " + extractedKeyword;
                    }
                }
            }
        }
    }
}
