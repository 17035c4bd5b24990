/*
 * Holds one column: a primary flag and an ordered list of content items. It converts to and from a
 * "col" XML element whose children are the items' own elements. ParseString and ParseXml both
 * reset the column before reading, so reusing a column never mixes old and new items.
 */
using System.Collections.ObjectModel;
using System.Windows;
using System.Xml.Linq;

namespace NGPluginParagraphOneOfThreeNS
{
    public class OneOfThreeCol : DependencyObject
    {
        public static readonly DependencyProperty IsPrimaryProperty = DependencyProperty.Register("IsPrimary", typeof(bool),
            typeof(OneOfThreeCol), new
            UIPropertyMetadata(false));

        public bool IsPrimary
        {
            get => (bool)GetValue(IsPrimaryProperty);
            set => SetValue(IsPrimaryProperty, value);
        }

        public ObservableCollection<IOneOfThreeItem> Items { get; }

        public void Clear()
        {
            Items.Clear();
            IsPrimary = false;
        }

        public OneOfThreeCol()
        {
            Items = new ObservableCollection<IOneOfThreeItem>();
            // Clear must run after Items is created, because it calls Items.Clear.
            Clear();
        }

        public XElement ToXml()
        {
            XElement e = new("col");
            if (IsPrimary)
            {
                e.Add(new XAttribute("primary", "true"));
            }

            foreach (IOneOfThreeItem i in Items)
            {
                e.Add(i.ToXml());
            }

            return e;
        }

        public void ParseXml(XElement xml)
        {
            Clear();
            // Only the exact lowercase text "true" sets the flag, which is what ToXml writes;
            // "True" or "1" leave it false.
            if (xml.Attribute("primary") != null && xml.Attribute("primary").Value == "true")
            {
                IsPrimary = true;
            }

            foreach (XElement i in xml.Elements())
            {
                // Each child element is handed to OneOfThreeItem.FromXml, and the items keep their
                // document order.
                Items.Add(OneOfThreeItem.FromXml(i));
            }
        }

        public void ParseString(string value)
        {
            Clear();
            // An empty string leaves an empty, non-primary column; null or malformed XML throws
            // from XElement.Parse after the column has already been cleared.
            if (value != "")
            {
                ParseXml(XElement.Parse(value));
            }
        }
    }
}
