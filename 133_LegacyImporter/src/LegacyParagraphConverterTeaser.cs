/*
 * Converts a Teaser-type legacy paragraph by parsing its CCML and creating one or more teaser
 * paragraphs for each "teaser" or "easyteaser" tag. Tags of type "productsonly" become shop
 * teasers only when the shop teaser plugin is loaded; otherwise they become regular teasers.
 * Legacy style, sort and topic attributes are translated through the lookup tables and the
 * importer's uid matches. Controllers are created on their first save, and a result holding more
 * than one paragraph is marked as a column group.
 */
using System.Collections.Generic;
using ZalvaRo;

using NGPluginParagraphTeaserNS;
using NGPluginParagraphShopTeaserNS;

namespace LegacyImporter
{
    public class LegacyParagraphConverterTeaser : LegacyParagraphConverter
    {
        /// <summary>
        /// Both controllers stay null until the first paragraph of their kind is saved. A converter
        /// that never meets a shop teaser never builds that controller.
        /// </summary>
        NGObjectController<NGPluginParagraphTeaser> controllerTeaser;
        NGObjectController<NGPluginParagraphShopTeaser> controllerShopTeaser;

        /// <summary>
        /// Maps legacy style values to teaser style names. An unknown or missing style makes the
        /// direct indexer in SetTeaserProperties throw KeyNotFoundException.
        /// </summary>
        Dictionary<string, string> StyleMappings = new Dictionary<string, string>()
        {
            { "caption", "NGPluginTeaserCaption"},
            { "captionabstract", "NGPluginTeaserCaptionSummary"},
            { "captionabstractpicture", "NGPluginTeaserCaptionSummaryPicture"},
            { "lookup", "NGPluginTeaserCaption"},
        };

        /// <summary>
        /// Maps the same legacy styles for shop teasers. Both caption-only styles and "lookup"
        /// share the text layout, while the picture style uses the grid.
        /// </summary>
        Dictionary<string, string> StyleMappingsShop = new Dictionary<string, string>()
        {
            { "caption", "NGPluginShopTeaserText"},
            { "captionabstract", "NGPluginShopTeaserText"},
            { "captionabstractpicture", "NGPluginShopTeaserGrid"},
            { "lookup", "NGPluginShopTeaserText"},
        };

        /// <summary>
        /// Maps the same legacy style keys as StyleMappingsShop to product info identifiers for the
        /// shop teaser.
        /// </summary>
        Dictionary<string, string> ProductInfoMappingsShop = new Dictionary<string, string>()
        {
            { "caption", "caption"},
            { "captionabstract", "caption-summary-info"},
            { "captionabstractpicture", "caption-summary-info-center"},
            { "lookup", "caption"},
        };

        /// <summary>
        /// Maps legacy sortby values to bouquet sort modes. "date" sorts newest first, "calendar"
        /// sorts oldest first, and "user" keeps the natural order. Any other sortby value throws on
        /// lookup.
        /// </summary>
        Dictionary<string, NGBouquet.SortModes> SortMappings = new Dictionary<string, NGBouquet.SortModes>()
        {
            { "caption", NGBouquet.SortModes.NameAsc},
            { "date", NGBouquet.SortModes.CreationDateDesc},
            { "calendar", NGBouquet.SortModes.CreationDateAsc},
            { "user", NGBouquet.SortModes.Natural},
        };

        public LegacyParagraphConverterTeaser(LegacyProjectImporter projectImporter)
            : base(projectImporter)
        {
        }

        public override LegacyParagraphConverterResults Convert(LegacyParagraph legacyParagraph, string parentUid, string pageUID)
        {
            if (legacyParagraph.ParagraphType == LegacyParagraph.ParagraphTypes.Teaser)
            {
                LegacyParagraphConverterResults results = new LegacyParagraphConverterResults();

                CCMLScript script = new CCMLScript(legacyParagraph.Text);

                // Every tag is checked, so one legacy paragraph containing several teaser tags
                // yields several paragraphs in the same results.
                foreach (CCMLTag tag in script.GetAllTags())
                {
                    string strType = tag.GetAttributeValue("type", "");

                    if (tag.BaseTag == "teaser")
                    {
                        // When the shop plugin isn't loaded, a "productsonly" teaser falls back to
                        // a regular teaser that reads child pages.
                        if (strType == "productsonly" && ProjectImporter.Session.ParagraphController.LoadedPlugins.ContainsKey("NGPluginParagraphShopTeaser"))
                        {
                            ConvertShopTeaser(legacyParagraph, parentUid, results, tag);
                        }
                        else
                        {
                            NGPluginParagraphTeaser paragraph = new NGPluginParagraphTeaser();
                            SetDefaultProperties(legacyParagraph, paragraph, parentUid);
                            SetTeaserProperties(paragraph, tag);
                            if (controllerTeaser == null)
                                controllerTeaser = new NGObjectController<NGPluginParagraphTeaser>(ProjectImporter.Session);
                            controllerTeaser.Save(paragraph, true, false, false, false, true);
                            results.Add(paragraph);
                        }
                    }
                    if (tag.BaseTag == "easyteaser")
                    {
                        if (strType == "productsonly" && ProjectImporter.Session.ParagraphController.LoadedPlugins.ContainsKey("NGPluginParagraphShopTeaser"))
                        {
                            ConvertShopEasyTeaser(legacyParagraph, parentUid, results, tag);
                        }
                        else
                        {
                            // An easyteaser is split into colcount paragraphs that page through
                            // the same source. Column i skips i*pagelimit items and shows
                            // pagelimit items. For example, colcount 3 with pagelimit 5 gives
                            // skips of 0, 5 and 10, each showing 5. A colcount of 0, or a missing
                            // one, creates no paragraphs.
                            int cols = tag.GetAttributeValueInt("colcount", 0);
                            int limit = tag.GetAttributeValueInt("pagelimit", 0);
                            for (int i = 0; i < cols; i++)
                            {
                                NGPluginParagraphTeaser paragraph = new NGPluginParagraphTeaser();
                                SetDefaultProperties(legacyParagraph, paragraph, parentUid);
                                SetTeaserProperties(paragraph, tag);
                                // These assignments come after SetTeaserProperties, so they
                                // override any limitstart or limitcount given on the tag.
                                paragraph.SkipItems = i * limit;
                                paragraph.MaxItems = limit;
                                if (controllerTeaser == null)
                                    controllerTeaser = new NGObjectController<NGPluginParagraphTeaser>(ProjectImporter.Session);
                                controllerTeaser.Save(paragraph, true, false, false, false, true);
                                results.Add(paragraph);
                            }
                        }
                    }
                }

                // Two or more results, whether from several tags or from a multi-column
                // easyteaser, mark the group as columns. A single result keeps the Standard type.
                if (results.Count > 1)
                    results.BlockType = LegacyParagraphConverterResults.BlockTypes.Column;

                return results;
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Same body as ConvertShopTeaser. A shop easyteaser becomes one shop teaser, with colcount
        /// stored in its configuration instead of producing separate paragraphs.
        /// </summary>
        private void ConvertShopEasyTeaser(LegacyParagraph legacyParagraph, string parentUid, LegacyParagraphConverterResults results, CCMLTag tag)
        {
            NGPluginParagraphShopTeaser paragraph = new NGPluginParagraphShopTeaser();
            SetDefaultProperties(legacyParagraph, paragraph, parentUid);
            SetShopTeaserProperties(paragraph, tag);
            if (controllerShopTeaser == null)
                controllerShopTeaser = new NGObjectController<NGPluginParagraphShopTeaser>(ProjectImporter.Session);
            controllerShopTeaser.Save(paragraph, true, false, false, false, true);
            results.Add(paragraph);
        }

        private void ConvertShopTeaser(LegacyParagraph legacyParagraph, string parentUid, LegacyParagraphConverterResults results, CCMLTag tag)
        {
            NGPluginParagraphShopTeaser paragraph = new NGPluginParagraphShopTeaser();
            SetDefaultProperties(legacyParagraph, paragraph, parentUid);
            SetShopTeaserProperties(paragraph, tag);
            if (controllerShopTeaser == null)
                controllerShopTeaser = new NGObjectController<NGPluginParagraphShopTeaser>(ProjectImporter.Session);
            controllerShopTeaser.Save(paragraph, true, false, false, false, true);
            results.Add(paragraph);
        }

        /// <summary>
        /// Copies tag attributes onto a regular teaser. Type "topic" reads child folders, while
        /// "page", "pagesonly" and "productsonly" read child pages. For these four types, a topic
        /// other than "this" or "all" is mapped to the new parent uid; otherwise ItemsParentUID is
        /// left unchanged. Type "manual" builds an explicit item list from the topic value.
        /// </summary>
        private void SetTeaserProperties(NGPluginParagraphTeaser paragraph, CCMLTag tag)
        {
            paragraph.TeaserStyle = StyleMappings[tag.GetAttributeValue("style", "")];
            paragraph.PreviewData = paragraph.TeaserStyle;

            string strType = tag.GetAttributeValue("type", "");
            string strTopic = tag.GetAttributeValue("topic", "");

            if (strType == "topic" || strType == "page" || strType == "pagesonly" || strType == "productsonly")
            {
                if (strType == "topic")
                {
                    paragraph.ItemsSource = NGBouquet.ItemSources.ChildFolders;
                }
                if (strType == "page" || strType == "pagesonly" || strType == "productsonly")
                {
                    paragraph.ItemsSource = NGBouquet.ItemSources.ChildPages;
                }

                if (strTopic != "this" && strTopic != "all")
                {
                    paragraph.ItemsParentUID = ProjectImporter.Matches.LegacyUidToUid(strTopic);
                }
            }

            if (strType == "manual")
            {
                paragraph.ItemsSource = NGBouquet.ItemSources.Manual;
                paragraph.Items = CreateManualBouquet(strTopic);
            }

            // A caption attribute replaces the legacy caption copied by SetDefaultProperties,
            // which therefore has to run first.
            if (tag.Attributes.ContainsKey("caption"))
            {
                paragraph.Caption = tag.Attributes["caption"];
            }

            if (tag.Attributes.ContainsKey("sortby"))
            {
                paragraph.SortMode = SortMappings[tag.Attributes["sortby"]];
            }

            if (tag.Attributes.ContainsKey("limitcount"))
            {
                paragraph.MaxItems = tag.GetAttributeValueInt("limitcount", 0);
            }
            if (tag.Attributes.ContainsKey("limitstart"))
            {
                paragraph.SkipItems = tag.GetAttributeValueInt("limitstart", 0);
            }
        }

        /// <summary>
        /// Shop teasers always read child pages. ItemsParentUID is cleared first and replaced only
        /// when the topic is neither "this" nor "all". A missing topic reaches LegacyUidToUid as an
        /// empty string.
        /// </summary>
        private void SetShopTeaserProperties(NGPluginParagraphShopTeaser paragraph, CCMLTag tag)
        {
            paragraph.TeaserStyle = StyleMappingsShop[tag.GetAttributeValue("style", "")];
            paragraph.PreviewData = paragraph.TeaserStyle;
            paragraph.ProductInfoId = ProductInfoMappingsShop[tag.GetAttributeValue("style", "")];

            paragraph.ItemsSource = NGBouquet.ItemSources.ChildPages;
            paragraph.ItemsParentUID = "";

            // The column count defaults to "1" and is stored as the raw attribute text, without
            // parsing.
            if (tag.Attributes.ContainsKey("colcount"))
            {
                paragraph.Configuration["cols"] = tag.GetAttributeValue("colcount", "");
            }
            else
            {
                paragraph.Configuration["cols"] = "1";
            }

            // Only the attribute's presence matters: any directput value, even "0", stores "true".
            if (tag.Attributes.ContainsKey("directput"))
            {
                paragraph.Configuration["directput"] = "true";
            }

            if (tag.Attributes.ContainsKey("sortby"))
            {
                paragraph.SortMode = SortMappings[tag.Attributes["sortby"]];
            }

            string strTopic = tag.GetAttributeValue("topic", "");
            if (strTopic != "this" && strTopic != "all")
            {
                paragraph.ItemsParentUID = ProjectImporter.Matches.LegacyUidToUid(strTopic);
            }

            if (tag.Attributes.ContainsKey("limitcount"))
            {
                paragraph.MaxItems = tag.GetAttributeValueInt("limitcount", 0);
            }
            if (tag.Attributes.ContainsKey("limitstart"))
            {
                paragraph.SkipItems = tag.GetAttributeValueInt("limitstart", 0);
            }
        }

        /// <summary>
        /// Splits the space-separated legacy uid list and looks up each uid among the imported
        /// objects. Matched objects are added as bouquet items in list order, and unmatched uids
        /// are skipped. For example, "a b c" with only a and c imported yields two items. The
        /// method returns the bouquet's XML form.
        /// </summary>
        private string CreateManualBouquet(string uidList)
        {
            string[] uids = uidList.Split(' ');
            NGBouquet bq = new NGBouquet();
            foreach (string uid in uids)
            {
                LegacyObjectMatch match = ProjectImporter.Matches.FindByLegacyUid(uid);
                if (match != null)
                {
                    NGObjectNamed obj = match.ImportedObject as NGObjectNamed;
                    bq.Items.Add(new NGBouquetItem(obj.ObjectUID, obj.Caption, obj.ObjectClass));
                }
            }
            return bq.ItemsXML;
        }
    }
}
