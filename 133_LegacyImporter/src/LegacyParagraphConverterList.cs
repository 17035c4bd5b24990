/*
 * Builds a list paragraph from a List-type legacy paragraph. TextConverter splits the text into
 * blocks, and only ListItem blocks become items; blocks of every other type are dropped. Non-list
 * paragraphs return null.
 */
using ZalvaRo;

using NGPluginParagraphListNS;

namespace LegacyImporter
{
    class LegacyParagraphConverterList : LegacyParagraphConverter
    {
        /// <summary>
        /// Created once per converter from the importer's session and reused for every list this
        /// converter saves.
        /// </summary>
        NGObjectController<NGPluginParagraphList> controller;

        public LegacyParagraphConverterList(LegacyProjectImporter projectImporter)
            : base(projectImporter)
        {
            controller = new NGObjectController<NGPluginParagraphList>(projectImporter.Session);
        }

        public override LegacyParagraphConverterResults Convert(LegacyParagraph legacyParagraph, string parentUid, string pageUID)
        {
            if (legacyParagraph.ParagraphType == LegacyParagraph.ParagraphTypes.List)
            {
                LegacyParagraphConverterResults results = new LegacyParagraphConverterResults();
                NGPluginParagraphList paragraph = new NGPluginParagraphList();
                SetDefaultProperties(legacyParagraph, paragraph, parentUid);

                TextConverter textConverter = new TextConverter(ProjectImporter);
                TextBlocks blocks = textConverter.ConvertLegacyText(legacyParagraph.Text);
                foreach (TextBlock b in blocks)
                {
                    if (b.Blocktype == LegacyParagraphConverterResults.BlockTypes.ListItem)
                    {
                        paragraph.Items.Add(b.Text);
                    }
                }
                // PreviewData holds the item count as text. For example, three ListItem blocks
                // give "3"; with no items it is "0", and the empty list is still saved.
                paragraph.PreviewData = paragraph.Items.Count.ToString();
                controller.Save(paragraph, true, false, false, false, true);
                results.Add(paragraph);
                return results;
            }
            else
            {
                return null;
            }
        }
    }
}
