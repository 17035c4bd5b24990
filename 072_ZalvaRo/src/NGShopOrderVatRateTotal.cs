/*
 * Holds one line of an order's VAT summary, a rate together with the amount collected at that
 * rate, and writes it as a vatrate element with rate and amount children. ParseXml clears the
 * object and reads those children back; IsEqual, Clone and CloneTo work on both values. Ordering
 * compares only the rate, so a sorted list of these totals runs from the lowest rate to the
 * highest.
 */
using System;
using System.ComponentModel;
using System.Xml;

namespace ZalvaRo
{
    // ---------------------------------------------------------------------
    //	NGShopOrderVatRateTotal
    // ---------------------------------------------------------------------

    /// <summary>
    /// Container to store an relevant VAT data for an order
    /// </summary>
    public class NGShopOrderVatRateTotal : INotifyPropertyChanged, IComparable<NGShopOrderVatRateTotal>
    {
        // Basic XML nodes
        internal const string NodeVatRate = "vatrate";
        private const string NodeRate = "rate";
        private const string NodeAmount = "amount";

        // Properties
        public double Rate
        {
            get => rate;

            set
            {
                // Setting the same value again raises nothing, except for NaN, which never equals
                // itself and so notifies every time.
                if (rate != value)
                {
                    rate = value;
                    OnPropertyChanged("Rate");
                }
            }
        }

        public double Amount
        {
            get => amount;

            set
            {
                if (amount != value)
                {
                    amount = value;
                    OnPropertyChanged("Amount");
                }
            }
        }

        // Basic properties
        private double rate;
        private double amount;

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
            Rate = 0;
            Amount = 0;
        }

        // Constructor
        public NGShopOrderVatRateTotal()
        {
            Clear();
        }

        // Update from and to XML

        public void ToXml(XmlElement parentNode)
        {
            // Main node
            XmlElement nodeVatRate = NGRest.AddElement(parentNode, NodeVatRate);

            // Both values are written as child elements, not attributes, even when they are zero.
            NGRest.AddElement(nodeVatRate, NodeRate, Rate);
            NGRest.AddElement(nodeVatRate, NodeAmount, Amount);
        }

        public void ParseXml(XmlElement rootNode)
        {
            Clear();

            // Every child node is cast to XmlElement, so a comment or text node among them throws
            // InvalidCastException; a missing rate or amount stays 0.
            foreach (XmlElement node in rootNode.ChildNodes)
            {
                if (node.Name == NodeRate) Rate = node.InnerText.StringToFloat();
                if (node.Name == NodeAmount) Amount = node.InnerText.StringToFloat();
            }
        }

        // Clone
        public bool IsEqual(NGShopOrderVatRateTotal other)
        {
            // Uses exact double comparison; other must not be null.
            if (other.Rate != Rate) return false;
            if (other.Amount != Amount) return false;

            return true;
        }

        /// <summary>
        /// Copies through the target's setters, which notify only for values that differ.
        /// </summary>
        public void CloneTo(NGShopOrderVatRateTotal other)
        {
            other.Rate = Rate;
            other.Amount = Amount;
        }

        public NGShopOrderVatRateTotal Clone()
        {
            NGShopOrderVatRateTotal result = new NGShopOrderVatRateTotal();

            CloneTo(result);

            return result;
        }

        // Compare
        public int CompareTo(NGShopOrderVatRateTotal other) => Rate.CompareTo(other.Rate);
    }
}
