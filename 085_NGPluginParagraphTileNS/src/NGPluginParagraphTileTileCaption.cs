using System;
using System.Xml.Linq;
using System.ComponentModel;
using System.Collections.ObjectModel;
using ZalvaRo;

namespace NGPluginParagraphTileNS
{
    /// <summary>
    /// One button of a tile. Each setter raises PropertyChanged only when the value actually
    /// changes, so bound editors are not refreshed needlessly.
    /// </summary>
    public class TileButton : INotifyPropertyChanged
    {
        #region Attributes

        private string caption;
        private string link;
        private string linkTitle;
        private string icon;

        /// <summary>
        /// These element names form the stored XML of a button; renaming them makes buttons saved
        /// earlier read back as empty.
        /// </summary>
        public const string NodeButton = "button";
        public const string NodeCaption = "caption";
        public const string NodeLink = "link";
        public const string NodeLinkTitle = "linktitle";
        public const string NodeIcon = "icon";
        #endregion

        #region Properties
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

        public string Icon
        {
            get { return icon; }
            set
            {
                if (icon != value)
                {
                    icon = value;
                    OnPropertyChanged("Icon");
                }
            }
        }

        public string Link
        {
            get { return link; }
            set
            {
                if (link != value)
                {
                    link = value;
                    OnPropertyChanged("Link");
                }
            }
        }


        public string LinkTitle
        {
            get { return linkTitle; }
            set
            {
                if (linkTitle != value)
                {
                    linkTitle = value;
                    OnPropertyChanged("LinkTitle");
                }
            }
        }
        #endregion

        #region Constructors

        /// <summary>
        /// Starts every field except LinkTitle as an empty string, so ToXml writes empty elements
        /// rather than nulls for a new button.
        /// </summary>
        public TileButton()
        {
            Link = "";
            Caption = "";
            Icon = "";
        }

        public TileButton(XElement node)
        {
            ParseXml(node);
        }

        #endregion

        #region XML methods

        /// <summary>
        /// Return the XML representation of this object
        /// </summary>
        /// <returns>XML object representing this object's content.</returns>
        public XElement ToXml()
        {
            // Always writes all four elements, even when empty, so a round trip through ParseXml
            // keeps every field.
            return new XElement(NodeButton, new XElement(NodeCaption, Caption), new XElement(NodeLink, Link), new XElement(NodeLinkTitle, LinkTitle), new XElement(NodeIcon, Icon));
        }

        /// <summary>
        /// Update the object from XML representation
        /// </summary>
        /// <param name="node">The XML object to read</param>
        public void ParseXml(XElement node)
        {
            // A missing element reads as an empty string, so older XML lacking linktitle or icon
            // still parses.
            Caption = node.Element(NodeCaption).SafeValue("");
            Link = node.Element(NodeLink).SafeValue("");
            LinkTitle = node.Element(NodeLinkTitle).SafeValue("");
            Icon = node.Element(NodeIcon).SafeValue("");
        }

        #endregion

        #region INotifyPropertyChanged Members

        public event PropertyChangedEventHandler PropertyChanged;

        private void OnPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
        #endregion
    }

    /// <summary>
    /// Simple collection of TileButton objects
    /// </summary>
    public class TileButtons : ObservableCollection<TileButton>
    {
        #region Constants
        /// <summary>
        /// Name of the root element holding all button elements.
        /// </summary>
        internal const string NodeButtons = "buttons";
        #endregion

        #region Constructors

        /// <summary>
        /// Constructs an empty TileButtons object.
        /// </summary>
        public TileButtons()
            : base()
        {
        }

        /// <summary>
        /// Constructs a TileButtons object from XML representation.
        /// </summary>
        /// <param name="root">XML object to read.</param>
        public TileButtons(XElement root)
            : base()
        {
            ParseXml(root);
        }

        /// <summary>
        /// Constructs a TileButtons object from XML string representation.
        /// </summary>
        /// <param name="xml">String representation to read.</param>
        public TileButtons(string xml)
            : base()
        {
            ParseString(xml);
        }

        #endregion

        #region XML methods

        /// <summary>
        /// Return XML representation of this object in an XML object.
        /// </summary>
        /// <returns>XML object representing this objects content.</returns>
        public XElement ToXml()
        {
            XElement ret = new XElement(NodeButtons);
            foreach (var item in this)
            {
                ret.Add(item.ToXml());
            }
            return ret;
        }

        /// <summary>
        /// Return XML string representation of this object.
        /// </summary>
        public override string ToString()
        {
            // An empty collection is stored as an empty string rather than an empty buttons
            // element; ParseString treats that empty string as no buttons.
            if (this.Count == 0)
                return "";
            return ToXml().ToString(SaveOptions.DisableFormatting);
        }

        /// <summary>
        /// Parse an XML object.
        /// </summary>
        /// <param name="root">XML object to parse.</param>
        public void ParseXml(XElement root)
        {
            Clear();
            // Only direct children named button are read; any other child element is ignored.
            var nodes = root.Elements(TileButton.NodeButton);
            foreach (var node in nodes)
            {
                Add(new TileButton(node));
            }
        }

        /// <summary>
        /// Parse a XML string.
        /// </summary>
        /// <param name="xml">String to parse.</param>
        public void ParseString(string xml)
        {
            // Cleared first so parsing always replaces the existing buttons instead of appending
            // to them.
            Clear();
            // An empty string means no buttons; any other text must be well-formed XML or
            // XElement.Parse throws.
            if (xml != "")
                ParseXml(XElement.Parse(xml));
        }
        #endregion
    }
}
