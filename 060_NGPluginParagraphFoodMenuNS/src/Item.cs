/*
 * Represents one food menu entry made of four text fields, with change notification. It converts
 * to and from an "item" XML element with caption, price, summary and picture children. Items
 * builds and reads lists of these elements, and the clone methods copy an entry field by field.
 */
using System;
using System.ComponentModel;
using System.Xml.Linq;
using ZalvaRo;

namespace NGPluginParagraphFoodMenuNS
{
    [Serializable()]
    public class Item : INotifyPropertyChanged
    {
        /// <summary>
        /// ParseXML and ToXml share these element names. Items reads child elements by the literal
        /// "item", which has to stay equal to NodeItem.
        /// </summary>
        internal const string NodeItem = "item";
        internal const string NodeCaption = "caption";
        internal const string NodePrice = "price";
        internal const string NodeSummary = "summary";
        internal const string NodePicture = "picture";

        private string caption;
        private string price;
        private string summary;
        private string picture;

        public event PropertyChangedEventHandler PropertyChanged;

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

        public string Price
        {
            get { return price; }
            set
            {
                if (price != value)
                {
                    price = value;
                    OnPropertyChanged("Price");
                }
            }
        }

        public string Summary
        {
            get { return summary; }
            set
            {
                if (summary != value)
                {
                    summary = value;
                    OnPropertyChanged("Summary");
                }
            }
        }

        public string Picture
        {
            get { return picture; }
            set
            {
                if (picture != value)
                {
                    picture = value;
                    OnPropertyChanged("Picture");
                }
            }
        }

        /// <summary>
        /// Writes the fields directly rather than through the setters, so clearing raises no
        /// PropertyChanged events. Afterwards all four fields are "" rather than null, which is
        /// what ToXml tests for.
        /// </summary>
        public void Clear()
        {
            this.caption = "";
            this.price = "";
            this.summary = "";
            this.picture = "";
        }

        public Item()
        {
            Clear();
        }

        /// <summary>
        /// The this() call clears the fields before parsing, so any child the XML lacks stays "".
        /// </summary>
        internal Item(XElement root)
            : this()
        {
            ParseXML(root);
        }

        internal void ParseXML(XElement root)
        {
            // "" is passed to SafeValue as the fallback for each child element.
            Caption = root.Element(NodeCaption).SafeValue("");
            Price = root.Element(NodePrice).SafeValue("");
            Summary = root.Element(NodeSummary).SafeValue("");
            Picture = root.Element(NodePicture).SafeValue("");
        }

        /// <summary>
        /// Only non-empty fields become child elements. An entry with just the caption "Soup"
        /// yields &lt;item&gt;&lt;caption&gt;Soup&lt;/caption&gt;&lt;/item&gt;, and reading that
        /// back restores the other three fields as "".
        /// </summary>
        internal XElement ToXml()
        {
            var node = new XElement(NodeItem);

            if (Caption != "") node.Add(new XElement(NodeCaption, Caption));
            if (Price != "") node.Add(new XElement(NodePrice, Price));
            if (Summary != "")  node.Add(new XElement(NodeSummary, Summary));
            if (Picture != "") node.Add(new XElement(NodePicture, Picture));

            return node;
        }

        /// <summary>
        /// Copies through the setters, so the target raises PropertyChanged for each field whose
        /// value differs.
        /// </summary>
        internal void CloneTo(Item other)
        {
            other.Caption = this.Caption;
            other.Price = this.Price;
            other.Summary = this.Summary;
            other.Picture = this.Picture;
        }
        internal Item Clone()
        {
            Item other = new Item();
            this.CloneTo(other);
            return other;
        }

        private void OnPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
