/*
 * Describes a downloadable file attached to an order item: identifiers, caption, URL and three
 * integer limits, bindable through PropertyChanged and converted to and from a download element.
 * ToXml creates the download element under the parent it receives and writes all seven values as
 * children. ParseXml takes that element, clears first and reads back whichever children it finds,
 * so absent ones stay at the zero or empty defaults. CreateUrl builds a relative endpoint path
 * from an order identifier and a download identifier.
 */
using System.ComponentModel;
using System.Xml;

namespace ZalvaRo
{
    // objectuid
    // downloaduid
    // caption
    // expiresdaysafterbuy
    // expiresminutesafterdownload
    // maxdownloads
    // url
    public class NGShopOrderItemDownload : INotifyPropertyChanged
    {
        #region variables

        string objectUID;
        string downloadUID;
        string caption;
        string url;
        /// <summary>
        /// Clear and the constructor set all three limits to 0; the class stores any integer it is
        /// given.
        /// </summary>
        int expiresDaysAfterBuy;
        int expiresMinutesAfterDownload;
        int maxDownloads;

        public string ObjectUID
        {
            get { return objectUID; }
            set
            {
                if (objectUID != value)
                {
                    objectUID = value;
                    OnPropertyChanged("ObjectUID");
                }
            }
        }

        public string DownloadUID
        {
            get { return downloadUID; }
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
            get { return caption; }
            set
            {
                if (caption != value)
                {
                    caption = value;
                    OnPropertyChanged("Caption");
                }
            }
        }

        public string Url
        {
            get { return url; }
            set
            {
                if (url != value)
                {
                    url = value;
                    OnPropertyChanged("Url");
                }
            }
        }

        public int ExpiresDaysAfterBuy
        {
            get { return expiresDaysAfterBuy; }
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
            get { return expiresMinutesAfterDownload; }
            set
            {
                if (expiresMinutesAfterDownload != value)
                {
                    expiresMinutesAfterDownload = value;
                    OnPropertyChanged("ExpiresMinutesAfterDownload");
                }
            }
        }

        public int MaxDownloads
        {
            get { return maxDownloads; }
            set
            {
                if (maxDownloads != value)
                {
                    maxDownloads = value;
                    OnPropertyChanged("MaxDownloads");
                }
            }
        }

        #endregion

        #region xml

        /// <summary>
        /// NGShopDownload uses the same element name for its root, but the two classes read and
        /// write different children under it.
        /// </summary>
        internal const string NodeDownload = "download";
        const string NodeDownloadUID = "downloaduid";
        const string NodeObjectUID = "objectuid";
        const string NodeCaption = "caption";
        const string NodeExpiresDaysAfterBuy = "expiresdaysafterbuy";
        const string NodeExpiresMinutesAfterDownload = "expiresminutesafterdownload";
        const string NodeMaxDownloads = "maxdownloads";
        const string NodeURL = "url";

        public void ToXml(XmlElement parentNode)
        {
            // The element is created here, so callers pass the container that should hold it.
            // ParseXml, in turn, expects the download element itself.
            XmlElement nodeDownload = NGRest.AddElement(parentNode, NodeDownload);
            NGRest.AddElement(nodeDownload, NodeObjectUID, this.ObjectUID);
            NGRest.AddElement(nodeDownload, NodeDownloadUID, this.DownloadUID);
            NGRest.AddElement(nodeDownload, NodeCaption, this.Caption);
            NGRest.AddElement(nodeDownload, NodeURL, this.Url);

            // The integer limits are written through NGRest.AddElement and read back with
            // NG.StringToInt.
            NGRest.AddElement(nodeDownload, NodeExpiresDaysAfterBuy, this.ExpiresDaysAfterBuy);
            NGRest.AddElement(nodeDownload, NodeExpiresMinutesAfterDownload, this.ExpiresMinutesAfterDownload);
            NGRest.AddElement(nodeDownload, NodeMaxDownloads, this.MaxDownloads);
        }

        public void ParseXml(XmlElement rootNode)
        {
            // Clearing first keeps no value from an earlier parse. Each child must be an element
            // because of the foreach cast, and unknown names are skipped.
            Clear();
            foreach (XmlElement childNode in rootNode.ChildNodes)
            {                
                if (childNode.Name == NodeObjectUID) { ObjectUID = childNode.InnerText; }
                if (childNode.Name == NodeDownloadUID) { DownloadUID = childNode.InnerText; }
                if (childNode.Name == NodeCaption) { Caption = childNode.InnerText; }
                if (childNode.Name == NodeURL) { this.Url = childNode.InnerText; }

                if (childNode.Name == NodeExpiresDaysAfterBuy) { this.ExpiresDaysAfterBuy = NG.StringToInt(childNode.InnerText); }
                if (childNode.Name == NodeExpiresMinutesAfterDownload) { this.ExpiresMinutesAfterDownload = NG.StringToInt(childNode.InnerText); }
                if (childNode.Name == NodeMaxDownloads) { this.MaxDownloads = NG.StringToInt(childNode.InnerText); }
            }
        }

        #endregion

        #region internals

        /// <summary>
        /// Initializes the instance.
        /// </summary>
        public NGShopOrderItemDownload()
        {
            this.Clear();
        }

        public void Clear()
        {
            this.ObjectUID = "";
            this.DownloadUID = "";
            this.Caption    = "";
            this.Url = "";
            this.ExpiresDaysAfterBuy = 0;
            this.ExpiresMinutesAfterDownload = 0;
            this.MaxDownloads = 0;
        }

        /// <summary>
        /// Copies the values of this instance to another.
        /// </summary>
        /// <param name="other">Copied instance.</param>
        public void CloneTo(NGShopOrderItemDownload other)
        {
            // Assigns through other's setters, which notify only for values that differ.
            other.ObjectUID = this.ObjectUID;
            other.DownloadUID = this.DownloadUID;
            other.Caption = this.Caption;
            other.Url = this.Url;
            other.ExpiresDaysAfterBuy = this.ExpiresDaysAfterBuy;
            other.ExpiresMinutesAfterDownload = this.ExpiresMinutesAfterDownload;
            other.MaxDownloads = this.MaxDownloads;
        }

        public bool IsEqual(NGShopOrderItemDownload other)
        {
            // A null argument returns false. All seven values must match for true, and they are
            // checked in the same order in which CloneTo copies them.
            if (other == null) { return false; }
            if (other.ObjectUID != this.ObjectUID) { return false; }
            if (other.DownloadUID != this.DownloadUID) { return false; }
            if (other.Caption != this.Caption) { return false; }
            if (other.Url != this.Url) { return false; }
            if (other.ExpiresDaysAfterBuy != this.ExpiresDaysAfterBuy) { return false; }
            if (other.ExpiresMinutesAfterDownload != this.ExpiresMinutesAfterDownload) { return false; }
            if (other.MaxDownloads != this.MaxDownloads) { return false; }
            return true;
        }

        /// <summary>
        /// Returns a copy of this instance.
        /// </summary>
        /// <returns>New instance with same values.</returns>
        public NGShopOrderItemDownload Clone()
        {
            // The fresh instance begins with Clear's defaults and CloneTo overwrites all seven
            // values, so the clone is equal by IsEqual.
            NGShopOrderItemDownload clone = new NGShopOrderItemDownload();
            this.CloneTo(clone);
            return clone;
        }

        #endregion

        /// <summary>
        /// Inserts both identifiers verbatim into the query string, o for the order and d for the
        /// download. For example, orderUID "A1" and downloadUID "B2" give a path ending in
        /// ?o=A1&amp;d=B2. The result has no scheme or host.
        /// </summary>
        public static string CreateUrl(string orderUID, string downloadUID)
        {
            return $"classes/plugins/ngpluginshop/endpoints/download/?o={orderUID}&d={downloadUID}";
        }

        #region InotifyPropertyChanged member

        public event PropertyChangedEventHandler PropertyChanged;

        void OnPropertyChanged(string propertyName)
        {
            // The null check is needed because the event is null while nobody is subscribed.
            if (this.PropertyChanged != null)
            {
                this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
        #endregion
    }
}
