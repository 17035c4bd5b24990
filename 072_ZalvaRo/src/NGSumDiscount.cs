/*
 * Describes discounts, each with a From value, an Amount and an AmountType of Amount or Percent,
 * and stores a list of them as XML text. NGSumDiscount reads and writes one sumdiscount element
 * with from, amount and amounttype children. NGSumDiscounts is an observable collection that
 * parses the whole string into items and writes them back sorted by From.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using System.ComponentModel;
using System.Collections.ObjectModel;

namespace ZalvaRo
{
    public class NGSumDiscount : INotifyPropertyChanged
    {
        internal const string NodeSumDiscount = "sumdiscount";
        const string NodeFrom = "from";
        const string NodeAmount = "amount";
		const string NodeAmountType = "amounttype";

        double from = 0;
        double amount = 0;
        AmountTypes amoutType = AmountTypes.Percent;

        public enum AmountTypes { Amount, Percent }

        public NGSumDiscount()
        {
            from = 0;
            amount = 0;
            amoutType = AmountTypes.Percent;
        }

        /// <summary>
        /// Field initializers already give From 0, Amount 0 and Percent before ParseXml overwrites
        /// all three.
        /// </summary>
        public NGSumDiscount(XElement element)
        {
            ParseXml(element);
        }

        public double From
        {
            get { return from; }
            set
            {
                if (from != value)
                {
                    from = value;
                    OnPropertyChanged("From");
                }
            }
        }

        public double Amount
        {
            get { return amount; }
            set
            {
                if (amount != value)
                {
                    amount = value;
                    OnPropertyChanged("Amount");
                }
            }
        }

        public AmountTypes AmountType
        {
            get { return amoutType; }
            set
            {
                if (amoutType != value)
                {
                    amoutType = value;
                    OnPropertyChanged("AmountType");
                }
            }
        }

        void ParseXml(XElement element)
        {
            From = element.Element(NodeFrom) != null ? NG.StringToFloat(element.Element(NodeFrom).Value) : 0;
            Amount = element.Element(NodeAmount) != null ? NG.StringToFloat(element.Element(NodeAmount).Value) : 0;
            // A missing child leaves that value at 0. For AmountType the literal 0 is Amount, the
            // first member, so an element holding only from 50 gives From 50, Amount 0 and
            // AmountType Amount, not the Percent the default constructor uses.
            AmountType = element.Element(NodeAmountType) != null ? NG.StringToEnum<AmountTypes>(element.Element(NodeAmountType).Value, AmountTypes.Amount) : 0;
        }

        internal XElement ToXml()
        {
            XElement root = new XElement(NodeSumDiscount);
            root.Add(new XElement(NodeFrom, NG.FloatToString(From)));
            root.Add(new XElement(NodeAmount, NG.FloatToString(Amount)));
            root.Add(new XElement(NodeAmountType, NG.EnumToString(AmountType)));

            return root;
        }

        void OnPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;
    }

    public class NGSumDiscounts : ObservableCollection<NGSumDiscount>
    {
        const string NodeSumDiscounts = "sumdiscounts";

        public override string ToString()
        {
            // An empty collection yields "" rather than an empty sumdiscounts element, and
            // ParseString reads "" back as an empty collection.
            if (this.Count == 0)
            {
                return "";
            }

            return ToXml().ToString(SaveOptions.DisableFormatting);
        }

        public NGSumDiscounts(string value)
            : this()
        {
            ParseString(value);
        }

        public NGSumDiscounts()
        {
        }

        public void ParseString(string value)
        {
            Clear();

            // Only the exact empty string is skipped. Other text goes to XElement.Parse, which
            // throws on malformed XML after the collection has already been cleared.
            if (value != "")
            {
                XElement root = XElement.Parse(value);
                ParseXml(root);
            }
        }

        public void ParseXml(XElement root)
        {
            Clear();

            // Reads only direct children named sumdiscount; the root element's own name is not
            // checked.
            foreach (var element in root.Elements(NGSumDiscount.NodeSumDiscount))
            {
                Add(new NGSumDiscount(element));
            }
        }

        public XElement ToXml()
        {
            // Sorts a copy, so the collection's own order and its observers are untouched; items
            // with From 200 and 50 are written 50 first. List.Sort is not stable, so items with
            // equal From values may come out in either order.
            List<NGSumDiscount> sumDiscountsOrdered = new List<NGSumDiscount>(this);
            sumDiscountsOrdered.Sort((i, j) => i.From.CompareTo(j.From));
            XElement root = new XElement(NodeSumDiscounts);

            foreach (var sumDiscount in sumDiscountsOrdered)
            {
                root.Add(sumDiscount.ToXml());
            }
            
            return root;
        }
    }
}
