/*
 * Moves a facts paragraph's data between the stored paragraph and the editable list control.
 * WriteToControls decodes the paragraph's Items XML into list items and builds fresh Settings from
 * its colors, alignments and animate flag. ReadFromControls does the reverse: it serializes the
 * list back through ItemsToString and copies each setting. Both call the base version first and
 * cast the paragraph to NGPluginParagraphFacts, so they expect that type.
 */
using System.Windows;
using System.Windows.Controls;
using ZalvaRo;

namespace NGPluginParagraphFactsNS
{
    /// <summary>
    /// Interaction logic for EditorControlDefault.xaml
    /// </summary>
    public partial class EditorControlDefault : NGPluginParagraphEditorControl
    {
        public EditorControlDefault(NGSession session)
        {
            InitializeComponent();
            Session = session;
        }
        
        #region Methods
        

        /// <summary>
        /// Besides the settings, PreviewData receives the item count as text, so three facts give
        /// "3", which the binding made in CreatePreview shows.
        /// </summary>
        public override void ReadFromControls(NGPluginParagraph paragraph)
        {
            base.ReadFromControls(paragraph);
            (paragraph as NGPluginParagraphFacts).Items = NGPluginParagraphFacts.ItemsToString(listBoxEditableList.ListItems);
            (paragraph as NGPluginParagraphFacts).AlignmentCaption = listBoxEditableList.Settings.AlignmentCaption;
            (paragraph as NGPluginParagraphFacts).AlignmentLink = listBoxEditableList.Settings.AlignmentLink;
            (paragraph as NGPluginParagraphFacts).AlignmentSummary = listBoxEditableList.Settings.AlignmentSummary;
            (paragraph as NGPluginParagraphFacts).Animate = listBoxEditableList.Settings.Animate;
            (paragraph as NGPluginParagraphFacts).ColorCaption = listBoxEditableList.Settings.ColorCaption;
            (paragraph as NGPluginParagraphFacts).ColorSummary = listBoxEditableList.Settings.ColorSummary;
            (paragraph as NGPluginParagraphFacts).ColorSymbol = listBoxEditableList.Settings.ColorSymbol;
            (paragraph as NGPluginParagraphFacts).PreviewData = listBoxEditableList.ListItems.Count.ToString();
        }

        public override void WriteToControls(NGPluginParagraph paragraph)
        {
            base.WriteToControls(paragraph);
            var item = (paragraph as NGPluginParagraphFacts);
            // Clearing first keeps repeated loads from appending a second copy of the items.
            listBoxEditableList.ListItems.Clear();
            foreach (var element in NGPluginParagraphFacts.StringToItems(item.Items))
                listBoxEditableList.ListItems.Add(element);

            // A new Settings object replaces the old one whole, rather than its fields being
            // edited in place.
            listBoxEditableList.Settings = new Settings()
            {
                AlignmentCaption = item.AlignmentCaption,
                AlignmentLink = item.AlignmentLink,
                AlignmentSummary = item.AlignmentSummary,
                Animate = item.Animate,
                ColorCaption = item.ColorCaption,
                ColorSummary = item.ColorSummary,
                ColorSymbol = item.ColorSymbol,
            };
        }

        #endregion

       
      
    }
}
