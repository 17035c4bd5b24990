/*
 * Models one downloadable item of a product, with an identifier, a caption, expiry limits and a
 * download cap, and converts it to and from a flat XML element named productdownload. Text comes
 * in through ParseString, which resets every field, parses the XML and hands the element to
 * ParseXML. ToString goes the other way through ToXML and emits the element on a single line. Both
 * constructors run Clear first, so every field starts as an empty string or zero, and every setter
 * raises PropertyChanged only on an actual change. Clone and CloneTo copy all five values one by
 * one.
 */
using System.ComponentModel;
using System.Xml.Linq;

namespace ZalvaRo
{
    // ---------------------------------------------------------------------
    //  NGProductDownload
    // ---------------------------------------------------------------------
    public class NGProductDownload : INotifyPropertyChanged
    {
        // Basic XML nodes
        internal const string NodeProductDownload = "productdownload";
        private const string NodeDownloadUID = "downloaduid";
        private const string NodeCaption = "caption";
        private const string NodeExpiresDaysAfterBuy = "expiresdaysafterbuy";
        private const string NodeExpiresMinutesAfterDownload = "expiresminutesafterdownload";
        private const string NodeMaxDownloads = "maxdownloads";

        // Basic properties
        private string downloadUID;
        private string caption;
        private int expiresDaysAfterBuy;
        private int expiresHoursAfterDownload;
        private int maxDownloads;

        // Properties
        public string DownloadUID
        {
            get => downloadUID;
            set
            {
                if (downloadUID != value)
                {
                    downloadUID = value;
                    OnPropertyChanged("DownloadUID");
                }
            }
        }

        public string Caption
        {
            get => caption;
            set
            {
                if (caption != value)
                {
                    caption = value;
                    OnPropertyChanged("Caption");
                }
            }
        }

        public int ExpiresDaysAfterBuy
        {
            get => expiresDaysAfterBuy;

            set
            {
                if (expiresDaysAfterBuy != value)
                {
                    expiresDaysAfterBuy = value;
                    OnPropertyChanged("ExpiresDaysAfterBuy");
                }
            }
        }

        public int ExpiresMinutesAfterDownload
        {
            get => expiresHoursAfterDownload;

            set
            {
                if (expiresHoursAfterDownload != value)
                {
                    expiresHoursAfterDownload = value;
                    OnPropertyChanged("ExpiresMinutesAfterDownload");
                }
            }
        }

        public int MaxDownloads
        {
            get => maxDownloads;

            set
            {
                if (maxDownloads != value)
                {
                    maxDownloads = value;
                    OnPropertyChanged("MaxDownloads");
                }
            }
        }

        private void OnPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }

        public event PropertyChangedEventHandler PropertyChanged;



        // Constructors
        public NGProductDownload()
        {
            Clear();
        }

        /// <summary>
        /// Chains to the parameterless constructor, so the fields are cleared before ParseString
        /// runs, and ParseString clears them once more.
        /// </summary>
        public NGProductDownload(string data) : this()
        {
            ParseString(data);
        }

        // Methods

        public void Clear()
        {
            DownloadUID = "";
            Caption = "";
            ExpiresDaysAfterBuy = 0;
            ExpiresMinutesAfterDownload = 0;
            MaxDownloads = 0;
        }

        /// <summary>
        /// Empty text leaves the cleared defaults. Null text is not equal to "" and reaches
        /// XElement.Parse, which throws ArgumentNullException; malformed XML throws XmlException.
        /// </summary>
        public void ParseString(string data)
        {
            Clear();

            if (data != "")
            {
                XElement node = XElement.Parse(data);

                ParseXML(node);
            }
        }

        public override string ToString()
        {
            // DisableFormatting keeps the element on one line without indentation, which suits
            // holding it as a single string, as NGProductDownloads.ToStringList does.
            string result = ToXML().ToString(SaveOptions.DisableFormatting);

            return result;
        }

        // From parent node
        public void ParseXML(XElement node)
        {
            // Each value comes from the first child element with the given name, and a missing
            // child yields "" or 0. The root element's own name is not checked, so any element
            // that has these children parses.
            DownloadUID = node.Element(NodeDownloadUID) != null ? node.Element(NodeDownloadUID).Value : "";
            Caption = node.Element(NodeCaption) != null ? node.Element(NodeCaption).Value : "";
            // The numeric fields are read through the StringToInt extension, and ToXML writes them
            // back through IntToString, so parsing and writing use paired conversions.
            ExpiresDaysAfterBuy = node.Element(NodeExpiresDaysAfterBuy) != null ? node.Element(NodeExpiresDaysAfterBuy).Value.StringToInt() : 0;
            ExpiresMinutesAfterDownload = node.Element(NodeExpiresMinutesAfterDownload) != null ? node.Element(NodeExpiresMinutesAfterDownload).Value.StringToInt() : 0;
            MaxDownloads = node.Element(NodeMaxDownloads) != null ? node.Element(NodeMaxDownloads).Value.StringToInt() : 0;
        }

        // To XElement
        public XElement ToXML()
        {
            // All five children are always written, even for empty strings or zero, so an item
            // that is parsed and written again always carries every child in this order.
            XElement result = new XElement(NodeProductDownload);

            result.Add(new XElement(NodeDownloadUID, DownloadUID));
            result.Add(new XElement(NodeCaption, Caption));
            result.Add(new XElement(NodeExpiresDaysAfterBuy, ExpiresDaysAfterBuy.IntToString()));
            result.Add(new XElement(NodeExpiresMinutesAfterDownload, ExpiresMinutesAfterDownload.IntToString()));
            result.Add(new XElement(NodeMaxDownloads, MaxDownloads.IntToString()));

            return result;
        }

        // Clone
        public void CloneTo(NGProductDownload other)
        {
            other.DownloadUID = this.DownloadUID;
            other.Caption = this.Caption;
            other.ExpiresDaysAfterBuy = this.ExpiresDaysAfterBuy;
            other.ExpiresMinutesAfterDownload = this.ExpiresMinutesAfterDownload;
            other.MaxDownloads = this.MaxDownloads;

        }

        public NGProductDownload Clone()
        {
            NGProductDownload result = new NGProductDownload();

            CloneTo(result);

            return result;
        }
    }
}
