/*
 * Keeps an observable list of food menu entries and converts it to and from a single "items" XML
 * element, which is the text the paragraph stores.
 */
using Collections = System.Collections;
using Xml = System.Xml.Linq;
using System.Collections.ObjectModel;

namespace NGPluginParagraphFoodMenuNS
{
    public class Items : ObservableCollection<Item>
    {
        internal const string NodeItems = "items";

        public Items()
        {
        }

        /// <summary>
        /// Appends without clearing, so calling this on a filled list adds to the existing entries.
        /// Only direct "item" children are read.
        /// </summary>
        internal void ParseXML(Xml.XElement root)
        {
            var items = root.Elements("item");
            foreach (var item in items)
            {
                this.Add(new Item(item));
            }
        }

        internal Xml.XElement ToXml()
        {
            var root = new Xml.XElement(NodeItems);

            foreach (var item in this)
            {
                root.Add(item.ToXml());
            }

            return root;
        }

        public Items Clone()
        {
            Items newItems = new Items();

            this.CloneTo(newItems);

            return newItems;
        }
        /// <summary>
        /// Adds a separate copy of each entry, so later edits to one list do not reach the other.
        /// </summary>
        public void CloneTo(Items other)
        {
            other.Clear();

            foreach (Item item in this)
            {
                other.Add(item.Clone());
            }
        }

        /// <summary>
        /// An empty string gives an empty list, matching ToString, which returns "" when there are
        /// no entries. The list is cleared before parsing, so text that XElement.Parse rejects
        /// throws and leaves the list empty.
        /// </summary>
        public void ParseString(string value)
        {
            this.Clear();

            if (value != "")
            {
                this.ParseXML(Xml.XElement.Parse(value));
            }
        }
        public override string ToString()
        {
            if (this.Count > 0)
            {
                return this.ToXml().ToString(Xml.SaveOptions.DisableFormatting);
            }
            else
            {
                return "";
            }
        }
    }
}
