using System.Collections.Generic;
using System.Windows;

namespace ZalvaRo
{
    [NGObjectMappedAttribute("NGSettingsStandardPages")]
    public class NGSettingsStandardPages : NGSetting
    {
        /// <summary>
        /// Domain
        /// </summary>
        public const string DomainStandardPages = "standardpages";

        /// <summary>
        /// Backing store for the mapped UID dictionary; Pages holds the page objects.
        /// </summary>
        private Dictionary<string, string> pageUIDs;

        /// <summary>
        /// Keyed by page id; the indexer adds missing entries on read.
        /// </summary>
        public Dictionary<string, NGStandardPage> Pages { get; private set; }

        /// <summary>
        /// Konstruktor 
        /// </summary>
        public NGSettingsStandardPages() : base()
        {
            this.pageUIDs = new Dictionary<string, string>();
            this.Pages = new Dictionary<string, NGStandardPage>();
            this.Id = "pages";
        }

        /// <summary>
        /// Accessor für NG - nicht öffentlich weiterverwenden
        /// </summary>
        [NGObjectMappedProperty("pageuids", NGProperty.PropertyTypes.TypeUID, Multiplicity = NGObjectMappedPropertyAttribute.PropertyMultiplicity.Dictionary, Domain = DomainStandardPages)]
        public Dictionary<string, string> PageUIDs
        {
            get 
            {
                // Refreshes the UID map from the pages on each read, so it reflects the current
                // page objects. Entries are overwritten or added, never removed.
                foreach (KeyValuePair<string, NGStandardPage> kvp in this.Pages)
                {
                    this.pageUIDs[kvp.Key] = kvp.Value.ObjectUID;
                }
                return this.pageUIDs; 
            }
            set 
            {
                // The indexer creates a page for any key not yet present.
                foreach (KeyValuePair<string, string> kvp in value)
                {
                    this[kvp.Key].ObjectUID = kvp.Value;
                }
                this.pageUIDs = value; 
            }
        }

        /// <summary>
        /// Indexer
        /// </summary>
        /// <param name="id">Id der Seite</param>
        /// <returns>zugehörige NGStandardPage (wird bei Bedarf angelegt)</returns>
        public NGStandardPage this[string id]
        {
            get
            {
                // Reading an unknown id adds an empty page, so lookups also change Pages.
                if (this.Pages.ContainsKey(id))
                {
                    return this.Pages[id];
                }
                else
                {
                    NGStandardPage newPage = new NGStandardPage();
                    this.Pages[id] = newPage;
                    return this.Pages[id];
                }
            }
        }

        /// <summary>
        /// fügt eine Standardseite (oder ersetzt eine bestehende) hinzu
        /// </summary>
        /// <param name="id">Id der Seite</param>
        /// <param name="caption">Für diese Id in der aktuellen Sprache zu verwendende Beschriftung</param>
        public void AddStandardPage(string id, string caption)
        {
            // Creates the page if missing, otherwise only replaces its caption; ObjectUID is kept.
            this[id].Caption = caption;
        }

        /// <summary>
        /// fügt eine vordefinierte Liste von Standardseite ein
        /// </summary>
        /// <param name="standardPages">Dictionary mit den einzufügenden Standardseiten, Key=pageId, value=Caption</param>
        public void AddStandardPages(Dictionary<string, string> standardPages)
        {
            // A null argument does nothing; duplicate keys cannot occur within one dictionary.
            if (this.Pages != null && standardPages != null)
            {
                foreach (KeyValuePair<string, string> kvp in standardPages)
                {
                    // Existing pages keep their ObjectUID; only the caption changes.
                    this[kvp.Key].Caption = kvp.Value;
                }
            }
        }

        public override NGObjectMapped Clone()
        {
            // Creates a standard pages instance so the copy keeps its type before the base copy
            // runs.
            NGSettingsStandardPages newSettings = new NGSettingsStandardPages();
            this.CloneTo(newSettings);
            return newSettings;
        }
    }

    /// <summary>
    /// standardiserte Webseite
    /// </summary>
    public class NGStandardPage
    {
        /// <summary>
        /// Beschriftung für diese Seite
        /// </summary>
        public string Caption { get; set; }

        /// <summary>
        /// Walkthrough-UID näMl. NGParagraphWalkthrough
        /// </summary>
        public string ObjectUID { get; set; }

        /// <summary>
        /// Konstruktor
        /// </summary>
        public NGStandardPage()
        {
            // Empty strings rather than null, so callers can read both values without checks.
            this.Caption = "";
            this.ObjectUID = "";
        }

        public void CloneTo(NGStandardPage other)
        {
            // Copies both values into an existing instance.
            other.Caption = this.Caption;
            other.ObjectUID = this.ObjectUID;
        }

        /// <summary>
        /// Returns an independent instance with the same caption and UID.
        /// </summary>
        public NGStandardPage Clone()
        {
            NGStandardPage clone = new NGStandardPage();
            this.CloneTo(clone);
            return clone;
        }
    }
}
