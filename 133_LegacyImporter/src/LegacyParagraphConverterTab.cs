/*
 * Turns a Tab-type legacy paragraph into a marker result that holds no paragraphs. Only the block
 * type, caption and open state are set, marking where a tab or accordion section starts or ends.
 */
using ZalvaRo;

namespace LegacyImporter
{
    public class LegacyParagraphConverterTab : LegacyParagraphConverter
    {
        public LegacyParagraphConverterTab(LegacyProjectImporter projectImporter)
            : base(projectImporter)
        {
        }

        public override LegacyParagraphConverterResults Convert(LegacyParagraph legacyParagraph, string parentUid, string pageUID)
        {
            if (legacyParagraph.ParagraphType == LegacyParagraph.ParagraphTypes.Tab)
            {
                // The result list stays empty in every branch below; only its properties carry the
                // information.
                LegacyParagraphConverterResults results = new LegacyParagraphConverterResults();

                // The text codes work as follows. "1" ends a section, "2-" starts a closed
                // accordion and "2+" starts an open one. Any other text, the empty string
                // included, starts a tab section.
                if (legacyParagraph.Text == "1") // EndTab
                {
                    results.BlockType = LegacyParagraphConverterResults.BlockTypes.EndSection;
                }
                else if (legacyParagraph.Text == "2-")
                {
                    results.BlockType = LegacyParagraphConverterResults.BlockTypes.StartSectionAccordion;
                    results.TabCaption = legacyParagraph.Caption;
                    results.IsOpen = false;
                }
                else if (legacyParagraph.Text == "2+")
                {
                    results.BlockType = LegacyParagraphConverterResults.BlockTypes.StartSectionAccordion;
                    results.TabCaption = legacyParagraph.Caption;
                    results.IsOpen = true;
                }
                else
                {
                    results.BlockType = LegacyParagraphConverterResults.BlockTypes.StartSectionTab;
                    results.TabCaption = legacyParagraph.Caption;
                }

                return results;
            }
            // Paragraphs of any other type return null.
            return null;
        }
    }
}
