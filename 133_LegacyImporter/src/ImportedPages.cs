/*
 * Pairs each legacy page with the page built for it and that page's paragraph streams, and keeps
 * these pairs in a list that can be searched by legacy UID.
 */
using System.Collections.Generic;
using ZalvaRo;
using NGPluginPageDefaultNS;


namespace LegacyImporter
{
    public class ImportedPage
    {
        #region Properties

        public LegacyPage LegacyPage { get; set; }

        public NGPluginPageDefault Page { get; set; }

        public Dictionary<string, NGParagraphStream> ParagraphStreams { get; set; }

        public NGParagraphStream ParagraphStreamContent
        {
            get
            {
                // Throws KeyNotFoundException when the streams were built without a "content"
                // entry.
                return ParagraphStreams["content"];
            }
        }

        public NGParagraphStream ParagraphStreamSidebar
        {
            get
            {
                return ParagraphStreams["sidebarright"];
            }
        }

        #endregion Properties
    }


    public class ImportedPages : List<ImportedPage>
    {
        #region Methods

        public ImportedPage FindByLegacyUid(string uid)
        {
            // Returns null when no entry has this legacy UID; if there are duplicates, the first
            // one added wins.
            return this.Find(r => r.LegacyPage.Uid == uid);
        }

        #endregion Methods
    }
}
