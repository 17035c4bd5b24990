/*
 * Holds one bill record (object, order and customer identifiers, a bill date, a numeric id and a
 * file name) as a bindable object and converts it to and from XML. Each property setter compares
 * the new value with the stored one and raises PropertyChanged only on a real change. ToXml writes
 * every field as a child element of a given bill element, and ToXmlDocument wraps that in a new
 * bill root that ToString turns into text. ParseString loads text into an XmlDocument and hands
 * its root to ParseXml. Clear, run by the constructor, sets every field to its empty default, and
 * CloneTo, Clone and IsEqual cover all six fields.
 */
using System;
using System.Linq;
using System.Xml;
using System.ComponentModel;
using System.IO;

namespace ZalvaRo
{
    public class NGShopBill : INotifyPropertyChanged
    {
        #region variables

        string objectUID;
        string orderUID;
        string customerUID;
        DateTime billDate;
        int id;
        string filename;

        #endregion

        #region properties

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

        public string OrderUID
        {
            get { return orderUID; }
            set
            {
                if (orderUID != value)
                {
                    orderUID = value;
                    OnPropertyChanged("OrderUID");
                }
            }
        }

        public string CustomerUID
        {
            get { return customerUID; }
            set
            {
                if (customerUID != value)
                {
                    customerUID = value;
                    OnPropertyChanged("CustomerUID");
                }
            }
        }

        public DateTime BillDate
        {
            get { return billDate; }
            set
            {
                if (billDate != value)
                {
                    billDate = value;
                    OnPropertyChanged("BillDate");
                }
            }
        }

        public int Id
        {
            get { return id; }
            set
            {
                if (id != value)
                {
                    id = value;
                    OnPropertyChanged("Id");
                }
            }
        }

        public string Filename
        {
            get { return filename; }
            set
            {
                if (filename != value)
                {
                    filename = value;
                    OnPropertyChanged("Filename");
                }
            }
        }

        #endregion

        #region file operations

        /// <summary>
        /// Loads the bill from an XML string.
        /// </summary>
        /// <param name="xml">XML string with data.</param>
        public void ParseString(string xml)
        {
            XmlDocument doc = new XmlDocument();
            doc.LoadXml(xml);

            ParseXml(doc.DocumentElement);
        }

        #endregion

        #region xml

        internal const string NodeBill = "bill";

        const string NodeObjectUID = "objectuid";
        const string NodeOrderUID = "orderuid";
        const string NodeCustomerUID = "customeruid";
        const string NodeBillDate = "billdate";
        const string NodeId = "id";
        const string NodeFilename = "filename";
       
        // enthaelt Filename
        public void ToXml(XmlElement nodeBill)
        {
            NGRest.AddElement(nodeBill, NodeObjectUID, this.ObjectUID);
            NGRest.AddElement(nodeBill, NodeOrderUID, this.OrderUID);
            NGRest.AddElement(nodeBill, NodeCustomerUID, this.CustomerUID);
            // BillDate is written by NG.DateTimeToString with true as the second argument and read
            // back by NG.StringToDateTime in ParseXml, so both sides must keep agreeing on the
            // format for a date to round-trip.
            NGRest.AddElement(nodeBill, NodeBillDate, NG.DateTimeToString(this.BillDate, true));
            NGRest.AddElement(nodeBill, NodeId, this.Id);
            NGRest.AddElement(nodeBill, NodeFilename, this.Filename);
        }

        /// <summary>
        /// ParseXml does not call Clear, so a field whose element is absent keeps the value it had
        /// before; parse into a fresh or cleared instance to get defaults for missing elements. The
        /// foreach casts every child to XmlElement, so the bill element may contain only elements,
        /// and a text or comment child throws InvalidCastException. Unknown names are ignored, and
        /// if a name repeats, the last occurrence wins.
        /// </summary>
        public void ParseXml(XmlElement rootNode)
        {
            foreach (XmlElement childNode in rootNode.ChildNodes)
            {
                if (childNode.Name == NodeObjectUID) { this.ObjectUID = childNode.InnerText; }
                if (childNode.Name == NodeOrderUID) { this.OrderUID = childNode.InnerText; }
                if (childNode.Name == NodeCustomerUID) { this.CustomerUID = childNode.InnerText; }
                if (childNode.Name == NodeBillDate) { this.BillDate = NG.StringToDateTime(childNode.InnerText); }
                if (childNode.Name == NodeId) { this.Id = NG.StringToInt(childNode.InnerText); }
                if (childNode.Name == NodeFilename) { this.Filename = childNode.InnerText; }
            }
        }

        #endregion

        #region internals

        /// <summary>
        /// Initializes the bill.
        /// </summary>
        public NGShopBill()
        {
            // Clear runs through the property setters, but no handler can be subscribed yet, so no
            // events fire here. Strings start out empty rather than null.
            this.Clear();
        }

        /// <summary>
        /// Resets to the defaults of a new instance: empty strings, DateTime.MinValue and 0. Each
        /// field that actually changes raises its own PropertyChanged, so a bound view can receive
        /// up to six notifications.
        /// </summary>
        public void Clear()
        {
            this.ObjectUID = "";
            this.OrderUID = "";
            this.CustomerUID = "";
            this.BillDate = DateTime.MinValue;
            this.Id = 0;
            this.Filename = "";
        }

        /// <summary>
        /// Compares field by field and stops at the first difference. other must not be null,
        /// because its properties are read without a check. DateTime.Equals compares ticks only, so
        /// two dates with equal ticks but a different Kind count as equal.
        /// </summary>
        public bool IsEqual(NGShopBill other)
        {
            if (other.ObjectUID != this.ObjectUID) { return false; }
            if (other.OrderUID != this.OrderUID) { return false; }
            if (other.CustomerUID != this.CustomerUID) { return false; }
            if (other.BillDate.Equals(this.BillDate) == false) { return false; }
            if (other.Id != this.Id) { return false; }
            if (other.Filename != this.Filename) { return false; }
            return true;
        }

        /// <summary>
        /// Copies the values of this instance to another.
        /// </summary>
        /// <param name="other">Copied instance.</param>
        public void CloneTo(NGShopBill other)
        {
            // Assigns through the target's setters, so subscribers of other are notified for each
            // field that differs.
            other.ObjectUID = this.ObjectUID;
            other.OrderUID = this.OrderUID;
            other.CustomerUID = this.CustomerUID;
            other.BillDate = this.BillDate;
            other.Id = this.Id;
            other.Filename = this.Filename;
        }

        /// <summary>
        /// Returns a copy of this instance.
        /// </summary>
        /// <returns>New instance with same values.</returns>
        public NGShopBill Clone()
        {
            // The new instance starts from Clear's defaults and then receives every field through
            // CloneTo, so the clone passes IsEqual against this instance.
            NGShopBill clone = new NGShopBill();
            this.CloneTo(clone);
            return clone;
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

        public override string ToString()
        {
            // XmlTextWriter defaults to no indentation, and the document from ToXmlDocument has no
            // XML declaration, so the text is a single bill element with its children.
            using (StringWriter strW = new StringWriter())
            {
                using (XmlTextWriter xmlW = new XmlTextWriter(strW))
                {
                    this.ToXmlDocument().WriteTo(xmlW);
                    return strW.ToString();
                }
            }
        }

        public XmlDocument ToXmlDocument()
        {
            XmlDocument doc = new XmlDocument();

            XmlElement nodeBill = doc.CreateElement(NodeBill);
            doc.AppendChild(nodeBill);

            this.ToXml(nodeBill);

            return doc;
        }

    }
}
