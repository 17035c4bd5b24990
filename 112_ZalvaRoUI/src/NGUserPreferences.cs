/*
 * Holds one process-wide set of display preferences, created on first access to Instance and kept
 * only in memory.
 */
using System;
using System.Collections.Generic;

namespace ZalvaRo.UI
{
    public class NGUserPreferences
    {
        #region Singelton
        private static NGUserPreferences instance;

        private NGUserPreferences()
        {
            this.HideNewParagraphs = false;
            this.HideNewPages = false;
            this.HideNewTopics = false;
            this.ShowPluginCaptions = false;
            this.ShowSocial = false;
            // Four stream names start out hidden; the list is a public settable property, so
            // callers can add to it, remove from it or replace it, even with null.
            this.HiddenParagraphStreams = new List<string>() { "header", "sidebarleft", "sidebarright", "footer" };
        }

        public static NGUserPreferences Instance
        {
            get
            {
                if (instance == null)
                    instance = new NGUserPreferences();

                return instance;
            }
        }
        #endregion Singelton

        public Boolean HideNewParagraphs { get; set; }
        public Boolean HideNewPages { get; set; }
        public Boolean ShowSocial { get; set; }
        public Boolean HideNewTopics { get; set; }
        public Boolean ShowPluginCaptions { get; set; }

        public List<String> HiddenParagraphStreams { get; set; }
    }
}
