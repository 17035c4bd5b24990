/*
 * Holds one criterion of a product search profile and carries it to and from XML. The criterion
 * has a name, a caption and two flags for showing it in the search form and in the result list.
 * ToXml writes a criteria element with the name as an attribute and the caption and both flags as
 * child elements. ParseXml reads that layout back, and FromXml applies it to a new instance. Only
 * the two show flags raise PropertyChanged.
 */
using System.ComponentModel;
using System.Xml.Linq;

namespace ZalvaRo.UI
{
    public class WindowSearchProductsProfileCriteria : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        public const string NodeCriteria = "criteria";
        public const string NodeName = "name";
        public const string NodeCaption = "caption";
        public const string NodeShowInSearch = "showinsearch";
        public const string NodeShowInResults = "showinresults";

        public string Name { get; set; }
        public string Caption { get; set; }
        /// <summary>
        /// The Allow flags are neither written by ToXml nor read by ParseXml, so they must be set
        /// again after loading.
        /// </summary>
        public bool AllowShowInSearch { get; set; }
        public bool AllowShowInResults { get; set; }

        private bool showInSearch { get; set; }
        public bool ShowInSearch
        {
            get => showInSearch;
            set
            {
                if (showInSearch != value)
                {
                    showInSearch = value;
                    OnPropertyChanged(nameof(ShowInSearch));
                }
            }
        }

        private bool showInResults { get; set; }

        internal XElement ToXml() => new
        (
            NodeCriteria,
            new XAttribute(NodeName, Name),
            new XElement(NodeCaption, Caption),
            new XElement(NodeShowInResults, ShowInResults),
            new XElement(NodeShowInSearch, ShowInSearch)
        );

        internal void ParseXml(XElement root)
        {
            Name = root.SafeAttribute(NodeName, "");
            Caption = root.Element(NodeCaption).SafeValue("");
            ShowInResults = root.Element(NodeShowInResults).SafeValue(false);
            ShowInSearch = root.Element(NodeShowInSearch).SafeValue(false);
        }

        public static WindowSearchProductsProfileCriteria FromXml(XElement root)
        {
            WindowSearchProductsProfileCriteria pc = new WindowSearchProductsProfileCriteria();
            // The new instance has no subscribers yet, so the flag setters inside ParseXml raise
            // no visible events here.
            pc.ParseXml(root);
            return pc;
        }

        public WindowSearchProductsProfileCriteria()
        {
        }

        public bool ShowInResults
        {
            get => showInResults;
            set
            {
                if (showInResults != value)
                {
                    showInResults = value;
                    OnPropertyChanged(nameof(ShowInResults));
                }
            }
        }

        protected void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
