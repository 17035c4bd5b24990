/*
 * Models download statistics for one object: an object identifier, a change identifier, a total
 * count and an observable list of individual accesses, each an NGShopDownloadAccess. ToXml writes
 * the identifiers as attributes of the download element and the total as a child element. Only
 * when the list is not empty does it add an accesses element, and each access fills that with its
 * own access child. ParseXml reverses this after clearing everything. The Accesses collection is
 * created once in the constructor and only its contents change afterwards, so bindings to it stay
 * valid.
 */
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.IO;
using System.Xml;

namespace ZalvaRo
{
    // objectuid
    // changeuid
    // total
    // accesses
    //	access[]
    //		time
    //		ip
    public class NGShopDownload : INotifyPropertyChanged
    {
        #region variables

        string objectUID;
        string changeUID;
        int total;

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

        public string ChangeUID
        {
            get { return changeUID; }
            set
            {
                if (changeUID != value)
                {
                    changeUID = value;
                    OnPropertyChanged("ChangeUID");
                }
            }
        }

        public int Total
        {
            get { return total; }
            set
            {
                if (total != value)
                {
                    total = value;
                    OnPropertyChanged("Total");
                }
            }
        }

        /// <summary>
        /// The private setter keeps one collection instance for the object's whole life; Clear and
        /// ParseXml only empty it and refill it.
        /// </summary>
        public ObservableCollection<NGShopDownloadAccess> Accesses { get; private set; }

        #endregion

        #region xml

        internal const string NodeDownload = "download";

        const string NodeObjectUID = "objectuid";
        const string NodeChangeUID = "changeuid";
        const string NodeOrderUID = "order_uid";

        const string NodeTotal = "total";
        const string NodeAccesses = "accesses";
       
        public override string ToString()
        {
            using (StringWriter strW = new StringWriter())
            {
                using (XmlTextWriter xmlW = new XmlTextWriter(strW))
                {
                    ToXmlDocument().WriteTo(xmlW);
                    return strW.ToString();
                }
            }
        }

        public XmlDocument ToXmlDocument()
        {
            XmlDocument doc = new XmlDocument();

            XmlElement nodeDownload = doc.CreateElement(NodeDownload);
            doc.AppendChild(nodeDownload);

            ToXml(nodeDownload);

            return doc;
        }

        public void ToXml(XmlElement nodeDownload)
        {
            NGRest.AddAttribute(nodeDownload, NodeObjectUID, this.ObjectUID);
            NGRest.AddAttribute(nodeDownload, NodeChangeUID, this.ChangeUID);

            NGRest.AddElement(nodeDownload, NodeTotal, this.Total);
            
            // With no accesses, the accesses element is left out entirely; ParseXml then adds
            // nothing, so an empty list still round-trips.
            if (Accesses.Count > 0)
            {
                var nodeAccesses = NGRest.AddElement(nodeDownload, NodeAccesses);

                foreach (var download in Accesses)
                {
                    // Each access creates its own access element under nodeAccesses, which is why
                    // the container is passed here rather than a per-access element.
                    download.ToXml(nodeAccesses);
                }
            }
        }

        public void ParseString(string xml)
        {
            XmlDocument doc = new XmlDocument();
            doc.LoadXml(xml);

            ParseXml(doc.DocumentElement);
        }
         
        public void ParseXml(XmlElement rootNode)
        {
            // Clearing first means that missing attributes or elements leave defaults, and parsed
            // accesses are never appended to a previous list.
            Clear();

            if (rootNode.HasAttribute(NodeObjectUID)) { ObjectUID = rootNode.GetAttribute(NodeObjectUID); }
            if (rootNode.HasAttribute(NodeChangeUID)) { ChangeUID = rootNode.GetAttribute(NodeChangeUID); }

            // Every child of the root and of accesses must be an element because of the foreach
            // cast. Elements with other names are skipped. If accesses appears twice, both lists
            // are appended in document order.
            foreach (XmlElement childNode in rootNode.ChildNodes)
            {
                if (childNode.Name == NodeTotal) { Total = NG.StringToInt(childNode.InnerText); }
                if (childNode.Name == NodeAccesses)
                {
                    foreach(XmlElement nodeAccess in childNode.ChildNodes)
                    {
                        if (nodeAccess.Name == NGShopDownloadAccess.NodeAccess)
                        {
                            var access = new NGShopDownloadAccess();
                            access.ParseXml(nodeAccess);

                            Accesses.Add(access);
                        }
                    }
                }
            }
        }


        #endregion

        #region internals

        /// <summary>
        /// Initializes the instance.
        /// </summary>
        public NGShopDownload()
        {
            // The collection must exist before Clear runs, because Clear calls Accesses.Clear().
            Accesses = new ObservableCollection<NGShopDownloadAccess>();
            this.Clear();
        }

        public void Clear()
        {
            this.ObjectUID = "";
            this.ChangeUID = "";
            this.Total = 0;
            Accesses.Clear();
        }

        /// <summary>
        /// Returns a copy of this instance.
        /// </summary>
        /// <returns>New instance with same values.</returns>
        public NGShopDownload Clone()
        {
            var clone = new NGShopDownload();
            this.CloneTo(clone);
            return clone;
        }

        /// <summary>
        /// Copies the values of this instance to another.
        /// </summary>
        /// <param name="clone">Copied instance.</param>
        public void CloneTo(NGShopDownload clone)
        {
            // Only the three scalar properties are copied and the target's Accesses collection is
            // left as it is, so Clone returns an instance with an empty list.
            clone.ObjectUID = ObjectUID;
            clone.ChangeUID = ChangeUID;
            clone.Total = Total;
        }

        public bool IsEqual(object otherObject)
        {
            // The as cast turns both null and an object of another type into null, and either case
            // returns false. Accesses take no part in the comparison.
            var other = otherObject as NGShopDownload;

            if (other == null) { return false; }

            if (other.ObjectUID != this.ObjectUID) { return false; }
            if (other.ChangeUID != this.ChangeUID) { return false; }
            if (other.Total != this.Total) { return false; }

            return true;
        }

        #endregion

        #region INotifyPropertyChanged Members

        public event PropertyChangedEventHandler PropertyChanged;

        void OnPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
        #endregion
    }
}
