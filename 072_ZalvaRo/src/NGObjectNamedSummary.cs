/*
 * Extends the named object with a full-text summary and a text link preview, both localized in the
 * "summary" domain and starting as empty strings.
 */
namespace ZalvaRo
{
    [NGObjectMapped("NGObjectNamedSummary")]
    public class NGObjectNamedSummary : NGObjectNamed
    {
        public const string DomainSummary = "summary";

        private string summary;
        private string linkPreview; 

        [NGObjectMappedProperty("summary", NGProperty.PropertyTypes.TypeFullText, Domain = DomainSummary, Localized = true)]
        public string Summary
        {
            get { return this.summary; }
            set { this.summary = value; OnPropertyChanged("Summary"); }
        }

        [NGObjectMappedProperty("linkpreview", NGProperty.PropertyTypes.TypeText, Domain = DomainSummary, Localized = true)]
        public string LinkPreview
        {
            get { return this.linkPreview; }
            set { this.linkPreview = value; OnPropertyChanged("LinkPreview"); }
        }

        public NGObjectNamedSummary ()
        {
            this.Summary = "";
            this.LinkPreview = "";
        }

        /// <summary>
        /// Overridden so the copy is an NGObjectNamedSummary. CloneProperties sets Summary and
        /// LinkPreview on it through reflection, and that would throw on a plain NGObjectNamed
        /// target.
        /// </summary>
        public override NGObjectMapped Clone()
        {
            NGObjectNamedSummary newObject = new NGObjectNamedSummary();
            CloneTo(newObject);
            return newObject;
        }
    }
}
