/*
 * Creates or loads the paragraph streams that belong to a page. CreateParagraphStreams saves one
 * stream per entry in StreamNames, each with a German caption. Its parent is either the new page
 * matched to a legacy page or the given page object. LoadParagraphStreams instead reads a page's
 * existing stream children. All three methods return dictionaries keyed by stream name, so callers
 * can pick a stream such as "content" the same way either way.
 */
using System.Collections.Generic;
using ZalvaRo;
using NGPluginPageDefaultNS;

namespace LegacyImporter
{
	/// <summary>
	/// Erstellt und lädt Absatzströme.
	/// </summary>
	public class LegacyParagraphStreamImporter : LegacyObjectImporter
	{
		private NGObjectController<NGParagraphStream> controller;

		/// <summary>
		/// Each key becomes a stream's Name and its dictionary key, and each value becomes its
		/// Caption. With five entries, each Create call saves five streams.
		/// </summary>
		readonly Dictionary<string, string> StreamNames = new Dictionary<string, string>()
		{
			{ "header", "Oben" },
			{ "sidebarleft", "Links" },
			{ "sidebarright", "Rechts" },
			{ "content", "Inhalt" },
			{ "footer", "Unten" }
		};

		public LegacyParagraphStreamImporter(LegacyProjectImporter projectImporter) : base(projectImporter)
		{
			controller = new NGObjectController<NGParagraphStream>(projectImporter.Session);
		}

		public Dictionary<string, NGParagraphStream> LoadParagraphStreams(NGPluginPageDefault page)
		{
			// Loads the page's child objects of type NGParagraphStream, found by the page's
			// ObjectUID.
			var childObjects = controller.LoadChildObjects<NGParagraphStream>(page.ObjectUID, "", true, false, false, "NGParagraphStream", false);
			Dictionary<string, NGParagraphStream> results = new Dictionary<string, NGParagraphStream>();
			foreach (var paragraphStream in childObjects) 
			{
				// The indexer overwrites, so if two loaded streams share a Name, the one
				// enumerated last is kept and no exception is thrown.
				results[paragraphStream.Name] = paragraphStream;
			}
			return results;
		}

        /// <summary>
		/// Erstellt alle möglichen Ströme in einer Seite
		/// </summary>
		public Dictionary<string, NGParagraphStream> CreateParagraphStreams(LegacyPage legacyPage)
		{
			Dictionary<string, NGParagraphStream> results = new Dictionary<string, NGParagraphStream>();
			foreach (var streamName in StreamNames)
			{
				// Streams are created and saved one after another in the dictionary's enumeration
				// order.
				results[streamName.Key] = CreateParagraphStream(streamName, legacyPage);
			}
			return results;
		}
        public Dictionary<string, NGParagraphStream> CreateParagraphStreams(NGPluginPageDefault page)
        {
            Dictionary<string, NGParagraphStream> results = new Dictionary<string, NGParagraphStream>();
            foreach (var streamName in StreamNames)
            {
                results[streamName.Key] = CreateParagraphStream(streamName, page);
            }
            return results;
        }
        /// <summary>
        /// Erstellt einen Absatzstrom
        /// </summary>
        private NGParagraphStream CreateParagraphStream(KeyValuePair<string, string> streamName, LegacyPage legacyPage)
		{
			NGParagraphStream paragraphStream = new NGParagraphStream()
			{
				ParentUID = ProjectImporter.Matches.LegacyUidToUid(legacyPage.Uid),
				Name = streamName.Key,
				Caption = streamName.Value
			};

			// The stream is saved at once, before any paragraphs go into it;
			// LegacyParagraphImporter later saves it again with its sort manual.
			controller.Save(paragraphStream, true, false, false, false, true);
			return paragraphStream;
		}

		/// <summary>
		/// Erstellt einen Absatzstrom
		/// </summary>
		private NGParagraphStream CreateParagraphStream(KeyValuePair<string, string> streamName, NGPluginPageDefault page)
		{
			NGParagraphStream paragraphStream = new NGParagraphStream()
			{
				ParentUID = page.ObjectUID,
				Name = streamName.Key,
				Caption = streamName.Value
			};

			controller.Save(paragraphStream, true, false, false, false, true);
			return paragraphStream;
		}
	}
}
