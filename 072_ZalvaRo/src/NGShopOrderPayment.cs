/*
 * Represents the payment method chosen for a shop order: identifier, caption, price, VAT rate,
 * handler name and a list of extra data fields. ToXml writes it as a payment element under a given
 * parent through the NGRest helpers. ParseXml reads such an element back after Clear, taking the
 * identifier from the uid attribute and the rest from child elements. The data fields live in an
 * observable collection created once in the constructor and afterwards only cleared or refilled.
 * GetVatAmount and GetNetOrGrossPrice derive the tax part and the opposite price from Price and
 * VatRate, depending on whether the shop mode is B2C or B2B.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Xml;

namespace ZalvaRo
{
    // ---------------------------------------------------------------------
    //	NGShopOrderPayment
    // ---------------------------------------------------------------------

    public class NGShopOrderPayment : INotifyPropertyChanged
    {
        // Basic XML nodes
        internal const string NodePayment = "payment";
        private const string NodeUID = "uid";
        private const string NodeCaption = "caption";
        private const string NodePrice = "price";
        private const string NodeVatRate = "vatRate";
        private const string NodePluginName = "pluginname";
        private const string NodeData = "data";

        // Properties
        public ObservableCollection<NGShopOrderPaymentDataField> Data { get; private set; }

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
        public string PluginName
        {
            get => pluginName;

            set
            {
                if (pluginName != value)
                {
                    pluginName = value;
                    OnPropertyChanged("PluginName");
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

        // Basic properties
        private string objectUID;
        private string pluginName;
        private string caption;

        private double price;
        private double vatRate;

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
            Price = 0;
            VatRate = 0;
            PluginName = "";
            Data.Clear();
        }

        // Constructor
        public NGShopOrderPayment()
        {
            // Data must exist before Clear runs, because Clear calls Data.Clear().
            Data = new ObservableCollection<NGShopOrderPaymentDataField>();
            Clear();
        }

        public void ToXml(XmlElement parentNode)
        {
            // Main node
            XmlElement nodePayment = NGRest.AddElement(parentNode, NodePayment);

            NGRest.AddAttribute(nodePayment, NodeUID, ObjectUID);

            NGRest.AddElement(nodePayment, NodeCaption, Caption);
            NGRest.AddElement(nodePayment, NodePrice, Price);
            NGRest.AddElement(nodePayment, NodeVatRate, VatRate);

            NGRest.AddElement(nodePayment, NodePluginName, PluginName);
            // The data wrapper element is written only when there is at least one field, so an
            // empty list produces no data node; ParseXml yields an empty Data list in both cases.
            if (Data.Count > 0)
            {
                XmlElement nodeData = NGRest.AddElement(nodePayment, NodeData);
                foreach (var dataItem in Data)
                {
                    dataItem.ToXml(nodeData);
                }
            }
        }

        public void ParseXml(XmlElement rootNode)
        {
            Clear();
            if (rootNode.HasAttribute(NodeUID))
            {
                ObjectUID = rootNode.GetAttribute(NodeUID);
            }

            // Every child node is cast to XmlElement, so a comment or text node among the children
            // makes the loop throw InvalidCastException. Unknown element names are ignored, and
            // when a name repeats the last value wins.
            foreach (XmlElement node in rootNode.ChildNodes)
            {
                if (node.Name == NodeCaption) Caption = node.InnerText;
                if (node.Name == NodePrice) Price = node.InnerText.StringToFloat();
                if (node.Name == NodeVatRate) VatRate = node.InnerText.StringToFloat();
                if (node.Name == NodePluginName) PluginName = node.InnerText;

                if (node.Name == NodeData)
                {
                    // Only children named field become data entries; Data is empty at this point
                    // because Clear ran first, so entries are appended in document order.
                    foreach (var itemNode in node.ChildNodes)
                    {
                        if (((XmlElement)itemNode).Name == NGShopOrderPaymentDataField.NodeField)
                        {
                            var dataItem = new NGShopOrderPaymentDataField();
                            dataItem.ParseXml((XmlElement)itemNode);
                            Data.Add(dataItem);
                        }
                    }
                }
            }
        }

        // Clone
        public void CloneTo(NGShopOrderPayment other)
        {
            other.ObjectUID = ObjectUID;
            other.Caption = Caption;
            other.Price = Price;
            other.VatRate = VatRate;
            other.PluginName = PluginName;

            // The target's Data is emptied and refilled with clones, so the two payments share no
            // field objects.
            other.Data.Clear();

            foreach (var item in Data)
            {
                other.Data.Add(item.Clone());
            }
        }

        public bool IsEqual(NGShopOrderPayment other)
        {
            if (other.ObjectUID != ObjectUID) return false;
            if (other.Caption != Caption) return false;
            if (other.Price != Price) return false;
            if (other.VatRate != VatRate) return false;

            if (other.PluginName != PluginName) return false;

            // Data fields are compared position by position, so the same fields in another order
            // count as different; Price and VatRate are compared as exact doubles.
            if (other.Data.Count != Data.Count) return false;

            for (var index = 0; index < other.Data.Count; index++)
            {
                if (!other.Data[index].IsEqual(Data[index])) return false;
            }
            return true;
        }

        public NGShopOrderPayment Clone()
        {
            NGShopOrderPayment result = new NGShopOrderPayment();

            CloneTo(result);

            return result;
        }

        // Get net or gross price
        public double GetNetOrGrossPrice(NGSettingsShop.ShopModes shopMode)
        {
            // In B2C mode Price is treated as gross and the net is returned; in B2B mode it is
            // treated as net and the gross is returned; any other mode returns Price unchanged.
            // With Price 119 and VatRate 19, B2C gives 119 - 19 = 100; with Price 100, B2B gives
            // 100 + 19 = 119.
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
            // B2C extracts the tax already contained in a gross price, 119 / (100 + 19) * 19 = 19.
            // B2B adds tax on a net price, 100 * 19 / 100 = 19. Other modes report no tax.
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
