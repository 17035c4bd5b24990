/*
 * Converts each legacy paragraph of a page's content or a topic's sidebar into new paragraph
 * objects, records every legacy-to-new match, and saves the target stream with an XML sort manual
 * that lays the paragraphs out. The public ImportParagraphs overloads all lead to the private list
 * overload. It checks the cancellation token, hands each paragraph to ImportParagraph, and
 * collects the converter results in list order. CreateSortManual then turns those results into a
 * root with plain paragraphs and column, tab and accordion groups. The sectionMode field is shared
 * state that only CreateSortManual uses, and it resets that field on every call.
 */
using System;
using System.Collections.Generic;
using ZalvaRo;
using System.Text;
using System.Xml.Linq;

namespace LegacyImporter
{
	/// <summary>
	/// Importiert Absätze.
	/// </summary>
	public class LegacyParagraphImporter : LegacyObjectImporter
	{
		/// <summary>
		/// Tells CreateSortManual whether results currently go to the root or into an open tab or
		/// accordion item.
		/// </summary>
		private SectionModes sectionMode = SectionModes.Root;
		private NGObjectController<NGParagraphStream> paragraphStreamController;
		private List<LegacyParagraphConverter> converters;

		public LegacyParagraphImporter(LegacyProjectImporter projectImporter) : base(projectImporter)
		{
			// The order matters: CreateParagraph uses the first converter whose Convert returns
			// non-null, so a converter listed earlier wins over later ones for the same paragraph.
			converters = new List<LegacyParagraphConverter>
			{
				new LegacyParagraphConverterText(projectImporter),
				new LegacyParagraphConverterPicture(projectImporter),
				new LegacyParagraphConverterTab(projectImporter),
				new LegacyParagraphConverterList(projectImporter),
				new LegacyParagraphConverterTable(projectImporter),
				new LegacyParagraphConverterTeaser(projectImporter),
				new LegacyParagraphConverterHTML(projectImporter),
				new LegacyParagraphConverterVideo(projectImporter),
				new LegacyParagraphConverterPlugin(projectImporter),
				new LegacyParagraphConverterForm(projectImporter),
				new LegacyParagraphConverterShopPut(projectImporter)
			};

			// One controller is reused to save every stream this importer fills.
			paragraphStreamController = new NGObjectController<NGParagraphStream>(projectImporter.Session);
		}
		/// <summary>
		/// Importiert die Absätze aller Seiten.
		/// </summary>
		public void ImportParagraphs()
		{
			// Only each page's content stream is filled here.
			foreach (ImportedPage importedPage in ProjectImporter.Pages)
				ImportParagraphs(importedPage.LegacyPage, importedPage.ParagraphStreamContent);
		}
		/// <summary>
		/// Importiert alle Absätze einer Seite.
		/// </summary>
		public void ImportParagraphs(LegacyPage page, NGParagraphStream paragraphStream)
		{
			// Fills the given stream from the page's own paragraph list.
			ImportParagraphs(page.Paragraphs, paragraphStream);
		}
		/// <summary>
		/// Importiert alle Absätze eines Abschnittes.
		/// </summary>
		public void ImportParagraphs(LegacyTopic topic, NGParagraphStream paragraphStream)
		{
			// Only the topic's Sidebar list is imported.
			ImportParagraphs(topic.Sidebar, paragraphStream);
		}
		/// <summary>
		/// Importiert eine Liste von Absätzen in einen Strom
		/// </summary>
		private void ImportParagraphs(UidList<LegacyParagraph> paragraphs, NGParagraphStream paragraphStream)
		{
            // If cancellation is already requested, the stream keeps its current sort manual and
            // is not saved.
            if (ProjectImporter.Token.IsCancellationRequested)
                return;

            List<LegacyParagraphConverterResults> allResults = new List<LegacyParagraphConverterResults>();
            foreach (LegacyParagraph legacyParagraph in paragraphs)
            {
                // Cancelling partway through returns before the sort manual is set or the stream
                // saved, so paragraphs converted so far do not appear in it.
                if (ProjectImporter.Token.IsCancellationRequested)
                    return;

                // The stream's ObjectUID is the parent for the new paragraphs, and the stream's
                // ParentUID is passed on as the page uid.
                ImportParagraph(paragraphStream.ObjectUID, paragraphStream.ParentUID, allResults, legacyParagraph);
            }
            // Sort manual entries follow the order in which results were collected, which is the
            // legacy list order minus paragraphs that yielded no results.
            paragraphStream.SortManual = CreateSortManual(allResults);
            paragraphStreamController.Save(paragraphStream, true, false, false, false, true);
		}
		private void ImportParagraph(string parentUid, string pageUid, List<LegacyParagraphConverterResults> allResults, LegacyParagraph legacyParagraph)
		{
            if (ProjectImporter.Token.IsCancellationRequested)
				return;

			// Any exception while converting one paragraph is reported with that paragraph and its
			// message, adds nothing to allResults, and lets the caller's loop continue.
			try
			{
				// An Alias paragraph stores the uid of another paragraph in its Text; that target
				// is converted in its place, and an unresolved uid is skipped with nothing
				// recorded.
				if (legacyParagraph.ParagraphType == LegacyParagraph.ParagraphTypes.Alias) 
				{
					if (ProjectImporter.Project.FindByUid(legacyParagraph.Text) is LegacyParagraph autoParagraph)
					{
						// The target is converted with this stream's parent and page uids, and
						// Matches records the target paragraph rather than the alias.
						LegacyParagraphConverterResults result = CreateParagraph(autoParagraph, parentUid, pageUid);
						if (result != null)
							allResults.Add(result);
					}
				}
				else
				{
					// A null result means no converter accepted the paragraph; CreateParagraph has
					// still recorded a null match for it.
					LegacyParagraphConverterResults result = CreateParagraph(legacyParagraph, parentUid, pageUid);
					if (result != null)
						allResults.Add(result);
				}
			} 
			catch (Exception ex) 
			{
                ProjectImporter.OnObjectImportFailed(new LegacyObjectException(legacyParagraph, ex.Message, ex));
		    }
		}

		/// <summary>
		/// Builds the sort manual from the collected blocks. Example: blocks Standard A,
		/// StartSectionTab "X", Standard B, StartSectionTab "Y", Standard C, EndSection, Standard D
		/// yield a root holding paragraph A, then one tab group with item X containing B and item Y
		/// containing C, then paragraph D. Each paragraph element holds a new paragraph's
		/// ObjectUID.
		/// </summary>
		private string CreateSortManual(List<LegacyParagraphConverterResults> allResults)
		{
			// The field outlives a call, so it is reset here; otherwise a stream whose blocks end
			// without EndSection would start the next stream inside a section.
			sectionMode = SectionModes.Root;
			XDocument sortManual = new XDocument();
			XElement sortManualRoot = new XElement("sortmanual");
			XElement currentContainer = sortManualRoot;
			sortManual.Add(sortManualRoot);
			foreach (LegacyParagraphConverterResults results in allResults)
			{
				switch (results.BlockType)
				{
					case LegacyParagraphConverterResults.BlockTypes.Standard:
						{
							foreach (LegacyParagraphConverterResult result in results)
							{
								// Standard results go to the current container, which is the root
								// or the open tab or accordion item.
								currentContainer.Add(new XElement("paragraph", result.Paragraph.ObjectUID));
							}
							break;
						}
					case LegacyParagraphConverterResults.BlockTypes.Column:
						{
							// At root, a column block becomes its own column group, with each
							// paragraph wrapped in an item that has a fresh uid.
							if (sectionMode == SectionModes.Root) 
							{
								XElement xColumn = new XElement("column", new XAttribute("uid", NG.CreateLocalUIDLong()));
								sortManualRoot.Add(xColumn);
								foreach (LegacyParagraphConverterResult result in results)
								{
									xColumn.Add(new XElement("item",
										new XAttribute("uid", NG.CreateLocalUIDLong()),
										new XElement("paragraph", result.Paragraph.ObjectUID)));
								}
							} 
							else
							{
								// Inside a tab or accordion item the column structure is dropped
								// and its paragraphs are added flat to that item.
								foreach (LegacyParagraphConverterResult result in results)
								{
									currentContainer.Add(new XElement("paragraph", result.Paragraph.ObjectUID));
								}
							}
							break;
						}
					case LegacyParagraphConverterResults.BlockTypes.Tab:
						{
							if (sectionMode == SectionModes.Root)
							{
								// At root, a tab block becomes its own tab group, with one item
								// per result captioned by that result's TabCaption.
								XElement xTab = new XElement("tab", new XAttribute("uid", NG.CreateLocalUIDLong()));
								sortManualRoot.Add(xTab);
								foreach (LegacyParagraphConverterResult result in results)
								{
									xTab.Add(new XElement("item",
										new XAttribute("uid", NG.CreateLocalUIDLong()),
										new XAttribute("caption", result.TabCaption),
										new XElement("paragraph", result.Paragraph.ObjectUID)));
								}
							} 
							else
							{
								foreach (LegacyParagraphConverterResult result in results)
								{
									currentContainer.Add(new XElement("paragraph", result.Paragraph.ObjectUID));
								}
							}
							break;
						}
					case LegacyParagraphConverterResults.BlockTypes.StartSectionTab:
						{
							// Section starts carry no paragraphs themselves; the caption comes
							// from the block, not from a result.
							XElement newTab = new XElement("item", 
								new XAttribute("uid", NG.CreateLocalUIDLong()),
								new XAttribute("caption", results.TabCaption));

							// While already in tab mode, the new item becomes the next sibling of
							// the current item in the same tab group. From root or accordion mode,
							// a new tab group is opened at the root.
							if (sectionMode == SectionModes.Tab) 
							{
								currentContainer.AddAfterSelf(newTab);
							}
							else 
							{
								sectionMode = SectionModes.Tab;
								XElement tabGroup = new XElement("tab", new XAttribute("uid", NG.CreateLocalUIDLong()));
								sortManualRoot.Add(tabGroup);
								tabGroup.Add(newTab);
							}
							// Following blocks fill this item until the next section start or
							// EndSection.
							currentContainer = newTab;
							break;
						}
					case LegacyParagraphConverterResults.BlockTypes.StartSectionAccordion:
						{
							XElement newAccordion = new XElement("item",
								new XAttribute("uid", NG.CreateLocalUIDLong()),
								new XAttribute("caption", results.TabCaption));
							// The open attribute is written only when IsOpen is true and is
							// otherwise omitted.
							if (results.IsOpen)
								newAccordion.Add(new XAttribute("open", "true"));

							// Works like the tab case: consecutive accordion starts share one
							// accordion group, and any other mode opens a new group at the root.
							if (sectionMode == SectionModes.Accordeon)
							{
								currentContainer.AddAfterSelf(newAccordion);
							} else
							{
								sectionMode = SectionModes.Accordeon;
								XElement accordeonGroup = new XElement("accordion", new XAttribute("uid", NG.CreateLocalUIDLong()));
								sortManualRoot.Add(accordeonGroup);
								accordeonGroup.Add(newAccordion);
							}
							currentContainer = newAccordion;
							break;
						}
					case LegacyParagraphConverterResults.BlockTypes.EndSection:
						{
							// EndSection adds no element; it only sends later results back to the
							// root.
							sectionMode = SectionModes.Root;
							currentContainer = sortManualRoot;
							break;
						}
				}
			}

			// Only the root element is serialized, without indentation, and the result is stored
			// in the stream's SortManual.
			return sortManualRoot.ToString(SaveOptions.DisableFormatting);
		}

		/// <summary>
		/// Records matches as it goes. There is one match per result paragraph, or a single null
		/// match when the chosen converter returned an empty set or no converter accepted the
		/// paragraph. An empty set is still returned, because section blocks such as
		/// StartSectionTab or EndSection carry no paragraphs but still shape the sort manual.
		/// </summary>
		private LegacyParagraphConverterResults CreateParagraph(LegacyParagraph legacyParagraph, string parentUid, string pageUID)
		{
			LegacyParagraphConverterResults results = null;
			foreach (LegacyParagraphConverter converter in converters)
			{
				results = converter.Convert(legacyParagraph, parentUid, pageUID);
				if (results != null)
					break;
			}
			
			if (results != null)
			{
				if (results.Count > 0)
				{
					foreach (var result in results)
					{
						ProjectImporter.Matches.Add(legacyParagraph, result.Paragraph);
					}
				} else
				{
					ProjectImporter.Matches.Add(legacyParagraph, null);
				}
				return results;
			} else
			{
				ProjectImporter.Matches.Add(legacyParagraph, null);
				return null;
			}
		}

		/// <summary>
		/// The value names are used as they stand, including Accordeon.
		/// </summary>
		private enum SectionModes
		{
			Root,
			Tab,
			Accordeon
		}
	}
}
