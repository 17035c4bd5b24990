/*
 * Represents the shipping option of a shop order: identifier, caption, price, VAT rate and
 * tracking id, each raising PropertyChanged on an actual change. ToXml writes a shipping element
 * with a uid attribute and four child elements through the NGRest helpers, and ParseXml clears the
 * object and reads the same layout back. IsEqual, CloneTo and Clone compare and copy all five
 * values. The price helpers compute the same way as those of the order payment, treating Price as
 * gross in B2C mode and as net in B2B mode.
 */
using System.ComponentModel;
using System.Xml;

namespace ZalvaRo
{
    // ---------------------------------------------------------------------
    //	NGShopOrderShipping
    // ---------------------------------------------------------------------
    public class NGShopOrderShipping : INotifyPropertyChanged
    {
        // Basic XML nodes
        internal const string NodeShipping = "shipping";
        private const string NodeUID = "uid";
        private const string NodeCaption = "caption";
        private const string NodePrice = "price";
        private const string NodeVatRate = "vatRate";
        private const string NodeTrackingId = "trackingid";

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
        public double Price
        {
            get => price;

            set
            {
                if (price != value)
                {
                    price = value;
                    OnPropertyChanged("Price");
                }
            }
        }
        public double VatRate
        {
            get => vatRate;

            set
            {
                if (vatRate != value)
                {
                    vatRate = value;
                    OnPropertyChanged("VatRate");
                }
            }
        }
        public string TrackingId
        {
            get => trackingId;

            set
            {
                if (trackingId != value)
                {
                    trackingId = value;
                    OnPropertyChanged("TrackingId");
                }
            }
        }

        // Property fields

        private string objectUID;
       
        private string caption;

        private double price;
        private double vatRate;

        private string trackingId;

        // notify property changed
        public event PropertyChangedEventHandler PropertyChanged;

        private void OnPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }

        // Methods
        public void Clear()
        {
            ObjectUID = "";
            Caption = "";
            TrackingId = "";
            Price = 0;
            VatRate = 0;
            TrackingId = "";
        }

        // Constructor
        public NGShopOrderShipping()
        {
            // Runs Clear so strings start empty and numbers start at zero rather than null.
            Clear();
        }

        public void ToXml(XmlElement parentNode)
        {
            // Main node
            XmlElement nodeShipping = NGRest.AddElement(parentNode, NodeShipping);

            // ObjectUID is written as the uid attribute, not as a child element, and ParseXml
            // reads it from there.
            NGRest.AddAttribute(nodeShipping, NodeUID, ObjectUID);

            NGRest.AddElement(nodeShipping, NodeCaption, Caption);
            NGRest.AddElement(nodeShipping, NodePrice, Price);
            NGRest.AddElement(nodeShipping, NodeVatRate, VatRate);
            NGRest.AddElement(nodeShipping, NodeTrackingId, TrackingId);
        }

        public void ParseXml(XmlElement rootNode)
        {
            Clear();
            // Without a uid attribute, ObjectUID stays empty after Clear.
            if (rootNode.HasAttribute(NodeUID))
            {
                ObjectUID = rootNode.GetAttribute(NodeUID);
            }

            // Every child node is cast to XmlElement, so a comment or text node among them throws
            // InvalidCastException. Unknown names are skipped, and a repeated name keeps its last
            // value.
            foreach (XmlElement node in rootNode.ChildNodes)
            {
                if (node.Name == NodeCaption) Caption = node.InnerText;
                if (node.Name == NodePrice) Price = node.InnerText.StringToFloat();
                if (node.Name == NodeVatRate) VatRate = node.InnerText.StringToFloat();
                if (node.Name == NodeTrackingId) TrackingId = node.InnerText;
            }
        }

        // Clone
        public bool IsEqual(NGShopOrderShipping other)
        {
            // A null argument counts as unequal instead of throwing. Prices and rates are compared
            // as exact doubles, so values that were rounded differently do not match.
            if (other == null) return false;
            if (other.ObjectUID != ObjectUID) return false;
            if (other.Caption != Caption) return false;
            if (other.Price != Price) return false;
            if (other.VatRate != VatRate) return false;
            if (other.TrackingId != TrackingId) return false;

            return true;
        }

        /// <summary>
        /// Copies through the target's setters, so the target raises a notification for each value
        /// that differs.
        /// </summary>
        public void CloneTo(NGShopOrderShipping other)
        {
            other.ObjectUID = ObjectUID;
            other.Caption = Caption;
            other.Price = Price;
            other.VatRate = VatRate;
            other.TrackingId = TrackingId;
        }

        public NGShopOrderShipping Clone()
        {
            NGShopOrderShipping result = new NGShopOrderShipping();

            CloneTo(result);

            return result;
        }

        // Get net or gross price
        public double GetNetOrGrossPrice(NGSettingsShop.ShopModes shopMode)
        {
            // Returns the price on the other side of VAT. With Price 59.5 and VatRate 19, B2C
            // yields 59.5 - 9.5 = 50 net; with Price 50, B2B yields 50 + 9.5 = 59.5 gross; other
            // modes return Price.
            switch (shopMode)
            {
                case NGSettingsShop.ShopModes.B2C:
                    return (Price - GetVatAmount(shopMode));
                case NGSettingsShop.ShopModes.B2B:
                    return Price + GetVatAmount(shopMode);
                default:
                    return Price;
            }
        }

        // Get VAT amount
        public double GetVatAmount(NGSettingsShop.ShopModes shopMode)
        {
            // B2C extracts the included tax as Price / (100 + VatRate) * VatRate, and B2B applies
            // the rate to a net price as Price * VatRate / 100; any other mode yields 0. A VatRate
            // of 0 gives zero tax in both modes.
            switch (shopMode)
            {
                case NGSettingsShop.ShopModes.B2C:
                    return ((Price / (100 + VatRate)) * VatRate);
                case NGSettingsShop.ShopModes.B2B:
                    return Price * VatRate / 100;
                default:
                    return 0;
            }
        }
    }
}
