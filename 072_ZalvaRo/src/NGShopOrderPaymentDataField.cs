/*
 * Holds one extra payment detail as an id, a caption and a text value, and maps it to a field
 * element whose text is the value and whose id and caption are attributes. ParseXml resets it with
 * Clear and then reads those parts back. Clone and CloneTo copy all three values, and IsEqual
 * compares all three as strings. NGShopOrderPayment uses these methods to write, copy and compare
 * its Data list.
 */
using System.ComponentModel;

namespace ZalvaRo
{
    // ---------------------------------------------------------------------
    //  Class NGShopOrderPaymentDataField
    // ---------------------------------------------------------------------

    public class NGShopOrderPaymentDataField : INotifyPropertyChanged
    {
        // Basic XML nodes
        internal const string NodeField = "field";
        private const string NodeCaption = "caption";
        private const string NodeId = "id";

        // Basic properties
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
        public string Value
        {
            // In the getter, "value" refers to the field, because the keyword meaning applies only
            // inside setters; the setter writes this.value to tell the field apart from the
            // incoming value.
            get => value;

            set
            {
                if (this.value != value)
                {
                    this.value = value;
                    OnPropertyChanged("Value");
                }
            }
        }

        public string Id
        {
            get => id;

            set
            {
                if (id != value)
                {
                    id = value;
                    OnPropertyChanged("Id");
                }
            }
        }

        // Property fields
        private string caption;
        private string value;
        private string id;


        // Methods
        public void Clear()
        {
            Id = "";
            Caption = "";
            Value = "";
        }

        // Constructor
        public NGShopOrderPaymentDataField()
        {
            Clear();
        }

        // Update from and to XML

        public void ToXml(System.Xml.XmlElement parentNode)
        {
            // Main node
            System.Xml.XmlElement nodeField = NGRest.AddElement(parentNode, NodeField, Value);

            // Id and caption are added as attributes after the element is created with the value
            // as its text, which is the layout ParseXml reads.
            NGRest.AddAttribute(nodeField, NodeId, Id);
            NGRest.AddAttribute(nodeField, NodeCaption, Caption);
        }

        public void ParseXml(System.Xml.XmlElement rootNode)
        {
            Clear();

            // Absent attributes keep the empty strings set by Clear.
            if (rootNode.HasAttribute(NodeId))
            {
                Id = rootNode.GetAttribute(NodeId);
            }

            if (rootNode.HasAttribute(NodeCaption))
            {
                Caption = rootNode.GetAttribute(NodeCaption);
            }

            // InnerText joins all descendant text, so markup nested inside the field element would
            // be flattened into the value.
            Value = rootNode.InnerText;
        }

        // Clone
        public void CloneTo(NGShopOrderPaymentDataField other)
        {
            other.Id = Id;
            other.Caption = Caption;
            other.Value = Value;
        }

        /// <summary>
        /// Uses string equality, which is ordinal and case-sensitive; other must not be null.
        /// </summary>
        public bool IsEqual(NGShopOrderPaymentDataField other)
        {
            if (other.Id != Id) return false;
            if (other.Caption != Caption) return false;
            if (other.Value != Value) return false;

            return true;
        }

        public NGShopOrderPaymentDataField Clone()
        {
            NGShopOrderPaymentDataField result = new NGShopOrderPaymentDataField();

            CloneTo(result);

            return result;
        }

        // Notify property changed
        public event PropertyChangedEventHandler PropertyChanged;

        private void OnPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }


    }
}
