/*
 * NGDownload is a mapped file object that adds an icon string stored in the download domain; its
 * constructor sets Icon to empty, and Clone fills a fresh NGDownload through CloneTo.
 */
namespace ZalvaRo
    {
    [NGObjectMappedAttribute ("NGDownload")]
    public class NGDownload : NGFile
        {
        public NGDownload()
            {
            this.Icon = "";
            }

        public const string DomainDownload = "download";

        string icon;
        [NGObjectMappedProperty("icon", NGProperty.PropertyTypes.TypeString, Domain = DomainDownload)]
        public string Icon
            {
            get { return icon; }
            set {
                // Icon is raised only on a real change.
                if (icon != value)
                    {
                    icon = value;
                    OnPropertyChanged("Icon");
                    }
                }
            }

        public override NGObjectMapped Clone()
            {
            NGDownload clone = new NGDownload();
            CloneTo(clone);
            return clone;
            }
        }
}
