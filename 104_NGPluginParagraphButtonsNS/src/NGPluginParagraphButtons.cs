/*
 * Defines the buttons paragraph type. Its button list is stored as one XML string in Items, and
 * its justification is an enum exposed to the mapping layer as text through JustifyItemsVebose.
 * ItemsToString and StringToItems convert between that XML and ListItemButton objects for the
 * editor control. Clone copies the paragraph through the base CloneTo, and CreatePreview returns a
 * Preview control bound to PreviewData.
 */
using ZalvaRo;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Xml.Linq;

namespace NGPluginParagraphButtonsNS
{

    [NGObjectMapped("NGPluginParagraph")]
    public class NGPluginParagraphButtons : NGPluginParagraph
    {
        public enum Justification
        {
            Left = 1,
            Center = 2,
            Right = 3,
            Justify = 4
        }

        public const string DomainParagraphButtons = "paragraphbuttons";

        public NGPluginParagraphButtons() : base()
        {
            // set the plugin name
            PluginName = "NGPluginParagraphButtons";

            Items = "";
            JustifyItems = Justification.Right;
        }

        [NGObjectMappedProperty("items", NGProperty.PropertyTypes.TypeText, Domain = DomainParagraphButtons, Localized = true)]
        public string Items { get; set; }

        /// <summary>
        /// Not mapped itself; it is persisted through JustifyItemsVebose.
        /// </summary>
        public Justification JustifyItems { get; set; }

        [NGObjectMappedProperty("justifyitems", NGProperty.PropertyTypes.TypeString, Domain = DomainParagraphButtons)]
        public string JustifyItemsVebose
        {
            get
            {
                return NG.EnumToString(JustifyItems);
            }
            set
            {
                // Right is passed as the default value, matching the constructor's default.
                JustifyItems = NG.StringToEnum(value, Justification.Right);
            }
        }

        public override NGObjectMapped Clone()
        {
            // create a new plugin
            NGPluginParagraphButtons plugin = new NGPluginParagraphButtons();

            // call the clone method on the base class paragraph to clone to the new plugin
            CloneTo(plugin);

            return plugin;
        }

        public override FrameworkElement CreatePreview()
        {
            Preview preview = new Preview();

            // we just bind the PreviewData property from the paragraph to the preview control.
            preview.SetBinding(Preview.PreviewDataProperty, new System.Windows.Data.Binding("PreviewData") { Source = this });
            return preview;

        }

        /// <summary>
        /// Writes each entry as an item element and omits empty fields. For example, an entry with
        /// only the caption Home becomes
        /// &lt;items&gt;&lt;item&gt;&lt;linkcaption&gt;Home&lt;/linkcaption&gt;&lt;/item&gt;&lt;/items&gt;.
        /// DisableFormatting keeps the whole list on a single line.
        /// </summary>
        static internal string ItemsToString(IEnumerable<ListItemButton> items)
        {
            XElement xitems = new XElement("items");
            foreach (ListItemButton item in items)
            {
                XElement xitem = new XElement("item");
                if (item.Icon != "")
                {
                    xitem.Add(new XElement("icon", item.Icon));
                }
                if (item.LinkCaption != "")
                {
                    xitem.Add(new XElement("linkcaption", item.LinkCaption));
                }
                if (item.LinkUid != "")
                {
                    xitem.Add(new XElement("linkuid", item.LinkUid));
                }
                if (item.LinkTitle != "")
                {
                    xitem.Add(new XElement("linktitle", item.LinkTitle));
                }
                xitems.Add(xitem);
            }
            return xitems.ToString(SaveOptions.DisableFormatting);
        }

        /// <summary>
        /// Null or empty text yields an empty list, while malformed XML makes XElement.Parse throw.
        /// Only item children are read. Each field is read with SafeValue and an empty-string
        /// fallback, mirroring how ItemsToString omits empty fields.
        /// </summary>
        static internal IEnumerable<ListItemButton> StringToItems(string value)
        {
            List<ListItemButton> items = new List<ListItemButton>();
            if (!String.IsNullOrEmpty(value))
            {
                XElement xitems = XElement.Parse(value);
                foreach (XElement xitem in xitems.Elements("item"))
                {
                    items.Add(new ListItemButton() { Icon = xitem.Element("icon").SafeValue(""), LinkCaption = xitem.Element("linkcaption").SafeValue(""), LinkUid = xitem.Element("linkuid").SafeValue(""), LinkTitle = xitem.Element("linktitle").SafeValue("") });
                }
            }
            return items;
        }
    }
}
