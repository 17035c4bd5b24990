/*
 * Holds one configurable option of an order item (caption, value, price and file name) as a
 * bindable object and converts it to and from a config element. ToXml creates that element under
 * the parent it is given. ParseXml receives the config element itself and clears before reading,
 * so missing children end up at their defaults.
 */
using System.ComponentModel;
using System.Xml;

namespace ZalvaRo
{
    public class NGShopOrderItemConfig : INotifyPropertyChanged
    {
        #region variables

        string caption, value, filename;
        double price;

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

        public string Value
        {
            // A getter has no value parameter, so this returns the field.
            get { return value; }
            set
            {
                // In the setter, value is the implicit parameter, which is why the field of the
                // same name has to be reached through this.value.
                if (this.value != value)
                {
                    this.value = value;
                    OnPropertyChanged("Value");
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

        public double Price
        {
            get { return price; }
            set
            {
                // The doubles are compared exactly, so any difference, however small, raises
                // PropertyChanged.
                if (price != value)
                {
                    price = value;
                    OnPropertyChanged("Price");
                }
            }
        }

        #endregion

        #region xml

        internal const string NodeConfig = "config";
        const string NodeCaption = "caption";
        const string NodeValue = "value";
        const string NodePrice = "price";
        const string NodeFilename = "filename";

        public void ToXml(XmlElement parentNode)
        {
            XmlElement nodeConfig = NGRest.AddElement(parentNode, NodeConfig);
            NGRest.AddElement(nodeConfig, NodeCaption, this.Caption);
            NGRest.AddElement(nodeConfig, NodeValue, this.Value);
            NGRest.AddElement(nodeConfig, NodePrice, this.Price);
            NGRest.AddElement(nodeConfig, NodeFilename, this.Filename);
        }

        public void ParseXml(XmlElement rootNode)
        {
            this.Clear();
            // Every child must be an element because of the foreach cast. Unknown names are
            // ignored, and a repeated name keeps its last value.
            foreach (XmlElement childNode in rootNode.ChildNodes)
            {
                if (childNode.Name == NodeCaption) { this.Caption = childNode.InnerText; }
                if (childNode.Name == NodeValue) { this.Value = childNode.InnerText; }
                // Price is written through NGRest.AddElement as a double and parsed back by
                // NG.StringToFloat, so the two must agree on number format for a price to survive
                // a round trip.
                if (childNode.Name == NodePrice) { this.Price = NG.StringToFloat(childNode.InnerText); }
                if (childNode.Name == NodeFilename) { this.Filename = childNode.InnerText; }
            }
        }

        #endregion

        #region internals

        /// <summary>
        /// Initializes the instance.
        /// </summary>
        public NGShopOrderItemConfig()
        {
            // Clear runs through the setters, so strings start out empty rather than null and the
            // price starts at 0.
            this.Clear();
        }

        public void Clear()
        {
            this.Caption    = "";
            this.Value      = "";
            this.Filename   = "";
            this.Price      = 0;
        }

        /// <summary>
        /// Copies the values of this instance to another.
        /// </summary>
        /// <param name="other">Copied instance.</param>
        public void CloneTo(NGShopOrderItemConfig other)
        {
            // Assigns through other's setters, which raise notifications for each value that
            // changes.
            other.Caption = this.Caption;
            other.Value = this.Value;
            other.Price = this.Price;
			other.Filename = this.Filename;
        }

        public bool IsEqual(NGShopOrderItemConfig other)
        {
            // A null argument returns false instead of throwing. Price is compared exactly, so a
            // value that changed slightly through text conversion makes two configs unequal.
            if (other == null) { return false; }
            if (other.Caption != this.Caption) { return false; }
            if (other.Value != this.Value) { return false; }
            if (other.Price != this.Price) { return false; }
			if (other.Filename != this.Filename) { return false; }
            return true;
        }

        /// <summary>
        /// Returns a copy of this instance.
        /// </summary>
        /// <returns>New instance with same values.</returns>
        public NGShopOrderItemConfig Clone()
        {
            NGShopOrderItemConfig clone = new NGShopOrderItemConfig();
            this.CloneTo(clone);
            return clone;
        }


        #endregion

        #region InotifyPropertyChanged member

        public event PropertyChangedEventHandler PropertyChanged;

        void OnPropertyChanged(string propertyName)
        {
            if (this.PropertyChanged != null)
            {
                this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
        #endregion

    }
}
