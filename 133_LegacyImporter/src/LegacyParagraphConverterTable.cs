/*
 * Rebuilds a table paragraph from a Table-type legacy paragraph by walking the TextConverter
 * blocks in order. A Table block sets the header flags, each TableRow block advances the row
 * cursor, and each TableColumn block fills the next cell of the current row. Cells are keyed "x:y"
 * and prefixed "txt:" or "pic:". The largest indexes seen give the column and row counts.
 */
using System;
using ZalvaRo;

using NGPluginParagraphTableNS;

namespace LegacyImporter
{
    class LegacyParagraphConverterTable : LegacyParagraphConverter
    {
        NGObjectController<NGPluginParagraphTable> controller;

        public LegacyParagraphConverterTable(LegacyProjectImporter projectImporter)
            : base(projectImporter)
        {
            controller = new NGObjectController<NGPluginParagraphTable>(projectImporter.Session);
        }

        public override LegacyParagraphConverterResults Convert(LegacyParagraph legacyParagraph, string parentUid, string pageUID)
        {
            // The cursors start at -1 so that the first row or column block moves them to index 0.
            // w and h track the largest counts seen so far.
            int cx = -1;
            int cy = -1;
            int w = 0;
            int h = 0;

            if (legacyParagraph.ParagraphType == LegacyParagraph.ParagraphTypes.Table)
            {
                LegacyParagraphConverterResults results = new LegacyParagraphConverterResults();
                NGPluginParagraphTable paragraph = new NGPluginParagraphTable();
                SetDefaultProperties(legacyParagraph, paragraph, parentUid);

                TextConverter textConverter = new TextConverter(ProjectImporter);
                TextBlocks blocks = textConverter.ConvertLegacyText(legacyParagraph.Text);
                foreach (TextBlock b in blocks)
                {
                    switch (b.Blocktype)
                    {
                        case LegacyParagraphConverterResults.BlockTypes.Table:
                            if (b.GetAdvancedProperty("rowheader") == "1")
                                paragraph.RowHeaders = true;
                            if (b.GetAdvancedProperty("colheader") == "1")
                                paragraph.ColumnHeaders = true;
                            break;

                        case LegacyParagraphConverterResults.BlockTypes.TableRow:
                            cy++;
                            // Resetting cx makes each row's first column land at index 0. Shorter
                            // rows leave gaps, and w still reflects the widest row. For example,
                            // rows of 3 and 2 columns give w=3, h=2 and no cell "2:1".
                            cx = -1;
                            if (cy + 1 > h)
                                h = cy + 1;
                            break;

                        case LegacyParagraphConverterResults.BlockTypes.TableColumn:
                            cx++;
                            if (cx + 1 > w)
                                w = cx + 1;

                            if (b.GetAdvancedProperty("picture") != "")
                            {
                                // Picture cells start with Enlarge and center scaling, and
                                // zoommode may then switch them to DoNothing or Link. When both
                                // zoomurl and zoomuid are set, the page link from zoomuid is
                                // applied last and wins.
                                NGPictureCell pictureCell = new NGPictureCell(ProjectImporter.Matches.LegacyUidToUid(b.GetAdvancedProperty("picture")), NGPicture.PictureClickBehaviours.Enlarge, "", "", NGPictureCell.ScaleModes.Center);
                                if (b.GetAdvancedProperty("zoommode") == "nozoom")
                                    pictureCell.ClickBehaviour = NGPicture.PictureClickBehaviours.DoNothing;
                                if (b.GetAdvancedProperty("zoommode") == "link")
                                {
                                    if (b.GetAdvancedProperty("zoomurl") != "")
                                    {
                                        pictureCell.Link = b.GetAdvancedProperty("zoomurl");
                                        pictureCell.ClickBehaviour = NGPicture.PictureClickBehaviours.Link;
                                    }
                                    if (b.GetAdvancedProperty("zoomuid") != "")
                                    {
                                        pictureCell.Link = ProjectImporter.GetLinkForUid(b.GetAdvancedProperty("zoomuid"));
                                        pictureCell.ClickBehaviour = NGPicture.PictureClickBehaviours.Link;
                                    }
                                }
                                // The cell stores the picture cell's string form after "pic:".
                                // Text cells store the block's markup after "txt:".
                                paragraph.Cells[cx.ToString() + ":" + cy.ToString()] = "pic:" + pictureCell.ToString();
                            }
                            else
                            {
                                paragraph.Cells[cx.ToString() + ":" + cy.ToString()] = "txt:" + b.Text;
                            }
                            break;
                    }
                }
                paragraph.Columns = w;
                paragraph.Rows = h;
                // The preview lists the column count, the row count capped at 16, and two false
                // flags. For example, 4 columns by 20 rows gives "4,16," followed by the two false
                // values as NG.BoolToString renders them.
                paragraph.PreviewData = string.Format("{0},{1},{2},{3}", w, Math.Min(16, h), NG.BoolToString(false), NG.BoolToString(false));
                controller.Save(paragraph, true, false, false, false, true);
                results.Add(paragraph);
                return results;
            }
            else
                return null;
        }
    }
}
