/*
 * Turns legacy tagged text into a list of text blocks, each holding an XML document built from the
 * tags. ConvertLegacyText resets the shared state and hands the whole tag list to ParseRange.
 * ParseRange walks the tags, recursing into bold and italic ranges and starting a new block at
 * each column, list item, table or cell tag. Later text is appended to the newest block's root.
 * The same result object is returned on every call, so the next conversion clears what an earlier
 * call returned.
 */
using System.Xml.Linq;

namespace LegacyImporter;


public class TextConverter {

	/// <summary>
	/// Shared by ConvertLegacyText and ParseRange; every start and end index in ParseRange points
	/// into this list.
	/// </summary>
	CCMLTags tags;
	TextBlocks result = new TextBlocks();
	/// <summary>
	/// Set by AddBlock. The table and cell branches write attributes into it right after creating
	/// it.
	/// </summary>
	TextBlock currentBlock;
	LegacyProjectImporter ProjectImporter;

	public TextConverter(LegacyProjectImporter projectImporter) {
		ProjectImporter = projectImporter;
	}

	public TextBlocks ConvertLegacyText(string text) {
		result.Clear();
		currentBlock = null;
		tags = new CCMLScript(text, "").GetAllTags();

		// With no tags the end index is -1, so the loop never runs and an empty result is
		// returned.
		ParseRange(null, 0, tags.Count - 1);
		
		return result;
	}

	/// <summary>
	/// A null parent means no block yet; the first text, br, link, bold or italic creates a
	/// Standard block. Since parent is local, a block opened inside a bold or italic range only
	/// becomes the parent for the rest of that range.
	/// </summary>
	void ParseRange(XElement parent, int start, int end) {
		
		for (int i = start; i <= end; i++) {
			CCMLTag tag = tags[i];
			switch (tag.TagType) {
				case CCMLTag.TagTypes.Plain:
					if (parent == null) {
						parent = AddBlock(LegacyParagraphConverterResults.BlockTypes.Standard);
					}
					parent.Add(new XText(tag.Text));
					break;
				case CCMLTag.TagTypes.Start:
					if (tag.BaseTag == "i") {
						// If no closing index is found (-1), the tag adds nothing and its inner
						// tags are parsed at the current level.
						int closing = tags.FindClosingIndex(i);
						if (closing != -1) {
							XElement em = new XElement("em");
							if (parent == null) {
								parent = AddBlock(LegacyParagraphConverterResults.BlockTypes.Standard);
							}
							parent.Add(em);
							ParseRange(em, i + 1, closing);
							// The range up to closing has been handled by the recursive call, so
							// the loop resumes after it.
							i = closing;
						}
					}

					if (tag.BaseTag == "br") {
						if (parent == null) {
							parent = AddBlock(LegacyParagraphConverterResults.BlockTypes.Standard);
						}
						parent.Add(new XElement("br"));
					}
					if (tag.BaseTag == "b") {
						int closing = tags.FindClosingIndex(i);
						if (closing != -1) {
							XElement strong = new XElement("strong");
							if (parent == null) {
								parent = AddBlock(LegacyParagraphConverterResults.BlockTypes.Standard);
							}
							parent.Add(strong);
							ParseRange(strong, i + 1, closing);
							i = closing;
						}
					}

					// LINK
					if (tag.BaseTag == "pg.link") {
						if (parent == null) {
							parent = AddBlock(LegacyParagraphConverterResults.BlockTypes.Standard);
						}
						parent.Add(CreateA(tag));
					}
					
					// COLUMN
					if (tag.BaseTag == "pg.column") {
						// Only a tabmode of exactly "1" makes a Tab block, with caption defaulting
						// to "Register"; any other value makes a Column block.
						if (tag.Attributes.ContainsKey("tabmode") && tag.Attributes["tabmode"] == "1") {
							string caption = "Register";
							if (tag.Attributes.ContainsKey("caption")) {
								caption = tag.Attributes["caption"];
							}
							parent = AddBlock(LegacyParagraphConverterResults.BlockTypes.Tab, caption);
						} else {
							parent = AddBlock(LegacyParagraphConverterResults.BlockTypes.Column);
						}
					}

					// LI
					if (tag.BaseTag == "pg.li") {
						parent = AddBlock(LegacyParagraphConverterResults.BlockTypes.ListItem);
					}

					// TR
					if (tag.BaseTag == "pg.tr") {
						parent = AddBlock(LegacyParagraphConverterResults.BlockTypes.TableRow);
					}

					// TD
					if (tag.BaseTag == "pg.td") {
						parent = AddBlock(LegacyParagraphConverterResults.BlockTypes.TableColumn);
						// The zoom attributes are copied only when a picture attribute is present.
						if (tag.Attributes.ContainsKey("picture")) {
							currentBlock.AdvancedProperties["picture"] = tag.Attributes["picture"];
							
							if (tag.Attributes.ContainsKey("zoommode")) {
								currentBlock.AdvancedProperties["zoommode"] = tag.Attributes["zoommode"];
							}
							if (tag.Attributes.ContainsKey("zoomuid")) {
								currentBlock.AdvancedProperties["zoomuid"] = tag.Attributes["zoomuid"];
							}
							if (tag.Attributes.ContainsKey("zoomurl")) {
								currentBlock.AdvancedProperties["zoomurl"] = tag.Attributes["zoomurl"];
							}
						}
					}

					// TABLE
					if (tag.BaseTag == "pg.table") {
						parent = AddBlock(LegacyParagraphConverterResults.BlockTypes.Table);
						if (tag.Attributes.ContainsKey("rowheader")) {
							currentBlock.AdvancedProperties["rowheader"] = tag.Attributes["rowheader"];
						}
						if (tag.Attributes.ContainsKey("colheader")) {
							currentBlock.AdvancedProperties["colheader"] = tag.Attributes["colheader"];
						}
					}
					break;
				default:
					break;
			}
		}
	}

	XElement CreateA(CCMLTag tag) {
		XElement result = new XElement("a");

		if (tag.Attributes.ContainsKey("caption")) {
			result.Add(new XText(CCMLTag.RemoveEntities(tag.Attributes["caption"])));
		}
		// A url wins over a uid. An empty link from the uid lookup leaves the anchor without href.
		if (tag.Attributes.ContainsKey("url")) {
			result.Add(new XAttribute("href",tag.Attributes["url"]));
		} else if (tag.Attributes.ContainsKey("uid")) {
			string link = ProjectImporter.GetLinkForUid(tag.Attributes["uid"]);
			if (link != "") {
				result.Add(new XAttribute("href",link));
			}
		}

		return result;
	}

	/// <summary>
	/// Returns the new block's root so callers append content directly into that block.
	/// </summary>
	XElement AddBlock(LegacyParagraphConverterResults.BlockTypes blockType, string caption) {
		currentBlock = new TextBlock(blockType);
		currentBlock.AdvancedProperties["caption"] = caption;
		result.Add(currentBlock);
		return currentBlock.Document.Root;
	}

	XElement AddBlock(LegacyParagraphConverterResults.BlockTypes blockType) {
		return AddBlock(blockType, "");
	}
}
