/*
 * A list content item with an icon name, an icon color and an ordered set of HTML entries. It is
 * serialized as a "list" element with icon and iconcolor attributes and one "item" child per
 * entry. Parsing replaces all entries but keeps the current icon values when their attributes are
 * missing.
 */
using ZalvaRo;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Media;
using System.Xml.Linq;

namespace NGPluginParagraphOneOfThreeNS
{
    public class OneOfThreeItemList : DependencyObject, IOneOfThreeItem

    {
        public static readonly DependencyProperty IconProperty = DependencyProperty.Register("Icon", typeof(string),
            typeof(OneOfThreeItemList), new
            UIPropertyMetadata("default"));

        /// <summary>
        /// The default color 68,68,68 is the same value ParseXml passes when it converts the
        /// iconcolor attribute.
        /// </summary>
        public static readonly DependencyProperty IconColorProperty = DependencyProperty.Register("IconColor", typeof(Color),
            typeof(OneOfThreeItemList), new UIPropertyMetadata(Color.FromRgb(68, 68, 68)));

        public const string Id = "list";

        public string Icon
        {
            get => (string)GetValue(IconProperty);
            set => SetValue(IconProperty, value);
        }

        public Color IconColor
        {
            get => (Color)GetValue(IconColorProperty);
            set => SetValue(IconColorProperty, value);
        }

        public ObservableCollection<OneOfThreeListItem> Items { get; }

        /// <summary>
        /// Items is created once and later only cleared, so bindings to this collection keep
        /// pointing at the same instance.
        /// </summary>
        public OneOfThreeItemList() => Items = new ObservableCollection<OneOfThreeListItem>();

        public XElement ToXml()
        {
            // Icon goes into an attribute, and XAttribute throws if Icon is null.
            XElement e = new(Id,
                new XAttribute("icon", Icon),
                new XAttribute("iconcolor", NGColor.ConvertRGBToWebColor(IconColor))
            );

            foreach (OneOfThreeListItem i in Items)
            {
                // HTML is stored as element text, so its markup is escaped rather than nested as
                // XML; reading i.Value returns the unescaped string.
                e.Add(new XElement("item", i.HTML));
            }

            return e;
        }

        public void ParseXml(XElement node)
        {
            if (node.Attribute("icon") != null)
            {
                Icon = node.Attribute("icon").Value;
            }

            if (node.Attribute("iconcolor") != null)
            {
                IconColor = NGColor.ConvertWebColorToRGB(node.Attribute("iconcolor").Value, Color.FromRgb(68, 68, 68));
            }

            // The entries are cleared before the loop, so parsing again does not append
            // duplicates.
            Items.Clear();
            foreach (XElement i in node.Elements("item"))
            {
                Items.Add(new OneOfThreeListItem()
                {
                    HTML = i.Value
                });
            }
        }
    }
}
