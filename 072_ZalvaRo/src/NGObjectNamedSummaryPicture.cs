/*
 * Adds a Picture string, tagged as a UID value in the "picture" domain and not localized. Clone is
 * overridden so copies keep this type and receive the property.
 */
namespace ZalvaRo
{
    [NGObjectMapped("NGObjectNamedSummaryPicture")]
    public class NGObjectNamedSummaryPicture : NGObjectNamedSummary
    {
        public const string DomainPicture = "picture";

        private string picture;

        [NGObjectMappedProperty("picture", NGProperty.PropertyTypes.TypeUID, Domain = DomainPicture, Localized = false)]
        public string Picture
        {
            get { return this.picture; }
            set { this.picture = value; OnPropertyChanged("Picture"); }
        }

        public NGObjectNamedSummaryPicture ()
        {
            this.Picture = "";
        }

        public override NGObjectMapped Clone()
        {
            NGObjectNamedSummaryPicture newObject = new NGObjectNamedSummaryPicture();
            CloneTo(newObject);
            return newObject;
        }
    }
}
