/*
 * Stock level record for an object, split into a base class with an identifier and a nullable
 * quantity, and a derived class that adds a change identifier. ToXml writes the identifiers as
 * attributes on a stock element and the quantity as its text, with no text when the quantity is
 * null; ParseXml reads the same layout back. ToXmlDocument, ToString, ParseXmlDocument and
 * ParseString wrap these into a whole document or string. Because ToXml, ParseXml, Clear and Clone
 * are virtual, the wrappers also carry the derived change identifier.
 */
using System.ComponentModel;
using System.IO;
using System.Xml;

namespace ZalvaRo
{
    // ---------------------------------------------------------------------
    //	NGShopStockBase
    // ---------------------------------------------------------------------
    public class NGShopStockBase : INotifyPropertyChanged       // (6b)
    {
        // Basic XML nodes
        internal const string NodeStock = "stock";
        private const string NodeObjectUID = "objectuid";

        // Basic properties
        private string objectUID;
        /// <summary>
        /// Null means no quantity is known and is distinct from 0; it is written as an element with
        /// no text.
        /// </summary>
        private int? stock;

        // Properties
        public string ObjectUID
        {
            get => objectUID;

            set
            {
                if (objectUID != value)
                {
                    objectUID = value;
                    OnPropertyChanged("ObjectUID");
                }
            }
        }
        public int? Stock
        {
            get => stock;

            set
            {
                if (stock != value)
                {
                    stock = value;
                    OnPropertyChanged("Stock");
                }
            }
        }

        // Property changed event
        public event PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }

        // Methods
        public virtual void Clear()
        {
            // We don't want to call OnChange events when clearing this item

            ObjectUID = "";
            // Assigns the field directly, so no Stock notification is raised, whereas ObjectUID
            // goes through its setter and may notify.
            stock = null;
        }

        // Constructors
        public NGShopStockBase()
        {
            // Clear is virtual, so for an NGShopStock this call already runs the derived Clear,
            // before the derived constructor calls it again.
            Clear();
        }

        // XML
        public virtual void ToXml(XmlElement nodeStock)
        {
            NGRest.AddAttribute(nodeStock, NodeObjectUID, ObjectUID);

            if (stock != null)
                nodeStock.InnerText = ((int)stock).IntToString();
        }
        public virtual void ParseXml(XmlElement rootNode)
        {
            // ParseXml does not call Clear, so an absent objectuid attribute leaves the previous
            // ObjectUID in place. Empty text sets Stock to null, which matches what ToXml writes
            // for null.
            if (rootNode.HasAttribute(NodeObjectUID)) ObjectUID = rootNode.GetAttribute(NodeObjectUID);

            if (rootNode.InnerText == "")
                Stock = null;
            else
                Stock = rootNode.InnerText.StringToInt();
        }

        // XML2
        public virtual XmlDocument ToXmlDocument()
        {
            XmlDocument result = new XmlDocument();

            // Main section
            XmlElement mainNode = result.CreateElement(NodeStock);
            result.AppendChild(mainNode);

            // Update XmlElement
            ToXml(mainNode);

            return result;
        }

        /// <summary>
        /// Writes the document through an XmlTextWriter into a string; ToXmlDocument adds no
        /// declaration, so the output is just the stock element.
        /// </summary>
        public override string ToString()
        {
            using (StringWriter writer = new StringWriter())
            using (XmlTextWriter xmlWriter = new XmlTextWriter(writer))
            {
                ToXmlDocument().WriteTo(xmlWriter);
                return writer.ToString();
            }
        }

        public virtual void ParseXmlDocument(XmlDocument document)
        {
            ParseXml(document.DocumentElement);
        }

        /// <summary>
        /// LoadXml throws XmlException on malformed text, and the root element's name is not
        /// checked before ParseXml reads it.
        /// </summary>
        public virtual void ParseString(string xml)
        {
            XmlDocument doc = new XmlDocument();

            doc.LoadXml(xml);

            ParseXmlDocument(doc);
        }

        // Clone
        public bool IsEqual(NGShopStockBase other)
        {
            if (other.ObjectUID != ObjectUID) return false;
            if (other.Stock != Stock) return false;

            return true;
        }

        /// <summary>
        /// Copies through the setters, so the target raises notifications for the values that
        /// change.
        /// </summary>
        public void CloneTo(NGShopStockBase other)
        {
            other.ObjectUID = ObjectUID;
            other.Stock = Stock;
        }

        /// <summary>
        /// NGShopStock overrides this to return a copy that also carries ChangeUID.
        /// </summary>
        public virtual NGShopStockBase Clone()
        {
            NGShopStockBase result = new NGShopStockBase();

            CloneTo(result);

            return result;
        }
    }
    // ---------------------------------------------------------------------
    //	NGShopStock
    // ---------------------------------------------------------------------
    public class NGShopStock : NGShopStockBase       // (6b)
    {
        // Basic XML nodes
        private const string NodeChangeUID = "changeuid";

        // Basic properties
        private string changeUID;

        // Properties
        public string ChangeUID
        {
            get => changeUID;

            set
            {
                if (changeUID != value)
                {
                    changeUID = value;
                    OnPropertyChanged("ChangeUID");
                }
            }
        }

        // Methods
        public override void Clear()
        {
            // We don't want to call OnChange events when clearing this item

            base.Clear();

            ChangeUID = "";
        }

        // Constructors
        public NGShopStock()
        {
            Clear();
        }

        // XML

        public override void ToXml(XmlElement nodeStock)
        {
            base.ToXml(nodeStock);

            NGRest.AddAttribute(nodeStock, NodeChangeUID, ChangeUID);
        }

        // XML
        public override void ParseXml(XmlElement rootNode)
        {
            base.ParseXml(rootNode);

            // As in the base class, an absent changeuid attribute leaves the current ChangeUID
            // unchanged.
            if (rootNode.HasAttribute(NodeChangeUID)) ChangeUID = rootNode.GetAttribute(NodeChangeUID);
        }

        // Clone
        public bool IsEqual(NGShopStock other)
        {
            if (!base.IsEqual(other)) return false;

            if (other.ChangeUID != ChangeUID) return false;

            return true;
        }

        /// <summary>
        /// This overloads rather than overrides the base CloneTo, so ChangeUID is copied only when
        /// the call is made on an NGShopStock-typed reference with an NGShopStock-typed argument.
        /// </summary>
        public void CloneTo(NGShopStock other)
        {
            base.CloneTo(other);

            other.ChangeUID = ChangeUID;
        }

        public override NGShopStockBase Clone()
        {
            NGShopStock result = new NGShopStock();

            CloneTo(result);

            return result;
        }
    }
}
