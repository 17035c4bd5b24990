/*
 * Converts a Text-type legacy paragraph into text paragraphs, one for each block from
 * TextConverter. Every paragraph is saved with the same caption, sidebar picture and preview
 * settings. Block types decide how results are grouped: Standard blocks are added plainly, Column
 * and Tab blocks set the group's type, and Tab blocks also carry a caption. TextBlock and
 * TextBlocks, also used by the list and table converters, hold each block as an XML document with
 * a root "p" element and a map of string properties.
 */
using System.Collections.Generic;
using System.Xml.Linq;
using ZalvaRo;

using NGPluginParagraphTextNS;

namespace LegacyImporter
{
    public class LegacyParagraphConverterText : LegacyParagraphConverter
    {
        NGObjectController<NGPluginParagraphText> controller;

        public LegacyParagraphConverterText(LegacyProjectImporter projectImporter)
            : base(projectImporter)
        {
            controller = new NGObjectController<NGPluginParagraphText>(projectImporter.Session);
        }

        public override LegacyParagraphConverterResults Convert(LegacyParagraph legacyParagraph, string parentUid, string pageUID)
        {
            if (legacyParagraph.ParagraphType == LegacyParagraph.ParagraphTypes.Text)
            {
                LegacyParagraphConverterResults results = new LegacyParagraphConverterResults();

                TextConverter textConverter = new TextConverter(ProjectImporter);
                TextBlocks blocks = textConverter.ConvertLegacyText(legacyParagraph.Text);
                // An empty result from TextConverter still yields one empty paragraph, because a
                // new TextBlock holds an empty "p" element.
                if (blocks.Count == 0)
                    blocks.Add(new TextBlock());
                foreach (TextBlock b in blocks)
                {
                    NGPluginParagraphText paragraph = new NGPluginParagraphText();
                    SetDefaultProperties(legacyParagraph, paragraph, parentUid);

                    paragraph.Text = b.Text;

                    // The side picture is looked up again for every block, so every paragraph from
                    // this legacy paragraph gets the same sidebar.
                    string strSidePictureUid = ProjectImporter.Matches.LegacyUidToUid(legacyParagraph.UidPicture);

                    // An empty mapped uid means there is no side picture, and all sidebar settings
                    // stay at their defaults.
                    if (strSidePictureUid != "")
                    {
                        paragraph.SidebarMode = NGPluginParagraphText.SidebarModes.Picture;
                        paragraph.SidebarFlow = true;
                        paragraph.SidebarPictureUID = strSidePictureUid;
                        // Only the exact value "Links" selects left placement; any other value
                        // keeps the default placement.
                        if (legacyParagraph.QueryAdvancedProperty("design.paragraph.sidepicture.align", "") == "Links")
                        {
                            paragraph.SidebarPlacement = NGPluginParagraphText.SidebarPlacements.Left;
                        }
                        switch (legacyParagraph.ZoomMode)
                        {
                            case LegacyObject.ZoomModes.NoZoom:
                                paragraph.SidebarPictureClickBehaviour = NGPicture.PictureClickBehaviours.DoNothing;
                                break;
                            // When both ZoomUrl and ZoomUid are set, the page link from ZoomUid is
                            // applied last and wins.
                            case LegacyObject.ZoomModes.Link:
                                if (legacyParagraph.ZoomUrl != "")
                                {
                                    paragraph.SidebarPictureClickBehaviour = NGPicture.PictureClickBehaviours.Link;
                                    paragraph.SidebarPictureSelectedLink = new NGLink(legacyParagraph.ZoomUrl);
                                }
                                if (legacyParagraph.ZoomUid != "")
                                {
                                    paragraph.SidebarPictureClickBehaviour = NGPicture.PictureClickBehaviours.Link;
                                    paragraph.SidebarPictureSelectedLink = new NGLink(ProjectImporter.GetLinkForUid(legacyParagraph.ZoomUid));
                                }
                                break;
                        }
                    }

                    // Preview height is one unit per 200 characters of markup, clamped to the
                    // range 1 to 10. For example, 450 characters give 2, and 3000 characters give
                    // 15, which is clamped to 10.
                    int height = paragraph.Text.Length / 200;
                    if (height < 1)
                        height = 1;
                    if (height > 10)
                        height = 10;

                    paragraph.PreviewData = string.Format("{0},{1},{2},{3}",
                        height,
                        NG.EnumToString(paragraph.SidebarMode),
                        NG.EnumToString(paragraph.SidebarPlacement),
                        NG.EnumToString(paragraph.SidebarWidth)
                        );

                    // Each paragraph is saved before grouping, so a block whose type is none of
                    // the three handled cases is still saved but is left out of the results.
                    controller.Save(paragraph, true, false, false, false, true);

                    switch (b.Blocktype)
                    {
                        case LegacyParagraphConverterResults.BlockTypes.Standard:
                            results.Add(paragraph);
                            break;
                        case LegacyParagraphConverterResults.BlockTypes.Column:
                            // The last Column or Tab block seen sets the group type for the whole
                            // results list.
                            results.BlockType = LegacyParagraphConverterResults.BlockTypes.Column;
                            results.Add(new LegacyParagraphConverterResult() { Paragraph = paragraph, TabCaption = "" });
                            break;
                        case LegacyParagraphConverterResults.BlockTypes.Tab:
                            results.BlockType = LegacyParagraphConverterResults.BlockTypes.Tab;
                            results.Add(new LegacyParagraphConverterResult() { Paragraph = paragraph, TabCaption = b.GetAdvancedProperty("caption") });
                            break;
                    }
                }
                return results;
            }
            else
            {
                return null;
            }
        }
    }

    /// <summary>
    /// The unit produced by TextConverter: a block type, an XML body, and extra string properties
    /// such as caption, picture or zoommode that the converters read.
    /// </summary>
    public class TextBlock
    {
        public LegacyParagraphConverterResults.BlockTypes Blocktype { get; set; }
        public XDocument Document { get; private set; }
        public Dictionary<string, string> AdvancedProperties { get; private set; }

        public string Text
        {
            get
            {
                // The root element is serialized without formatting, so the text includes the "p"
                // wrapper. A fresh block gives "<p />".
                return Document.Root.ToString(SaveOptions.DisableFormatting);
            }
        }

        public TextBlock()
            : this(LegacyParagraphConverterResults.BlockTypes.Standard)
        {
        }

        public TextBlock(LegacyParagraphConverterResults.BlockTypes blockType)
        {
            Blocktype = blockType;
            Document = new XDocument();
            Document.Add(new XElement("p"));
            AdvancedProperties = new Dictionary<string, string>();
        }

        /// <summary>
        /// A missing key returns an empty string rather than throwing, so callers can compare the
        /// result against "" directly.
        /// </summary>
        public string GetAdvancedProperty(string id)
        {
            if (AdvancedProperties.ContainsKey(id))
            {
                return AdvancedProperties[id];
            }
            else
            {
                return "";
            }
        }
    }

    public class TextBlocks : List<TextBlock>
    {
        public TextBlocks()
        {
        }
    }

}
