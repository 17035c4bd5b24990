/*
 * Stores a list of international site links, each with a caption, URL and icon, plus a flag for
 * showing captions, and converts them to and from XML. A site is written as a site node with three
 * child elements. The list wraps the sites in a sites node that carries the flag as a showcaptions
 * attribute. Parsing clears the list and adds one site per site child, and an empty string stands
 * for an empty list in both directions.
 */
using ZalvaRo;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Xml.Linq;

namespace NGPluginLayoutFlexRNS
{
    public class NGInternationalSite : INotifyPropertyChanged
    {
        private const string NodeCaption = "caption";

        /// <summary>
        /// Public, but the list's parse loop uses the literal "site", which must stay equal to this
        /// value.
        /// </summary>
        public const string NodeSite = "site";

        private const string NodeUrl = "url";

        private const string NodeIcon = "icon";

        private string caption;

        private string icon;

        private string url;

        public string Caption
        {
            get
            {
                return this.caption;
            }
            set
            {
                if (this.caption != value)
                {
                    this.caption = value;
                    this.OnPropertyChanged("Caption");
                }
            }
        }

        public string Icon
        {
            get
            {
                return this.icon;
            }
            set
            {
                if (this.icon != value)
                {
                    this.icon = value;
                    this.OnPropertyChanged("Icon");
                }
            }
        }

        public string Url
        {
            get
            {
                return this.url;
            }
            set
            {
                if (this.url != value)
                {
                    this.url = value;
                    this.OnPropertyChanged("Url");
                }
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        private void OnPropertyChanged(string propertyName)
        {
            if (this.PropertyChanged != null)
            {
                this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        public XElement ToXml()
        {
            // A null property produces an empty child element, so ToXml still works for a site
            // built from incomplete XML.
            return new XElement(NodeSite, new object[]
                                          {
                                              new XElement(NodeCaption, this.Caption),
                                              new XElement(NodeUrl, this.Url),
                                              new XElement(NodeIcon, this.Icon)
                                          });
        }

        /// <summary>
        /// Goes through the property setters, so each changed value raises PropertyChanged. A
        /// missing child leaves that property as it was.
        /// </summary>
        public void ParseXml(XElement node)
        {
            if (node.Element(NodeCaption) != null)
            {
                this.Caption = node.Element(NodeCaption).Value;
            }
            if (node.Element(NodeUrl) != null)
            {
                this.Url = node.Element(NodeUrl).Value;
            }
            if (node.Element(NodeIcon) != null)
            {
                this.Icon = node.Element(NodeIcon).Value;
            }
        }

        public NGInternationalSite()
        {
            this.Caption = string.Empty;
            this.Icon = string.Empty;
            this.Url = string.Empty;
        }

        /// <summary>
        /// Does not set the empty defaults first, so any child missing from the node leaves its
        /// property null.
        /// </summary>
        public NGInternationalSite(XElement node)
        {
            this.ParseXml(node);
        }
    }

    public class NGInternationalSites : ObservableCollection<NGInternationalSite>
    {
        private const string NodeSites = "sites";

        private const string NodeShowCaptions = "showcaptions";

        public bool ShowCaptions { get; set; }

        public NGInternationalSites()
        {
            this.ShowCaptions = false;
        }
        
        /// <summary>
        /// Does not chain to the parameterless constructor, but ParseXml resets ShowCaptions
        /// itself.
        /// </summary>
        public NGInternationalSites(XElement root)
        {
            this.ParseXml(root);
        }

        public NGInternationalSites(string xml) : this()
        {
            if (xml != string.Empty)
            {
                this.ParseXml(XElement.Parse(xml));
            }
        }

        public XElement ToXml()
        {
            // ShowCaptions is written as an attribute through NG.BoolToString and read back with
            // NG.StringToBool.
            XElement xElement = new XElement(NodeSites, new XAttribute(NodeShowCaptions, NG.BoolToString(this.ShowCaptions)));
            foreach (NGInternationalSite current in this)
            {
                xElement.Add(current.ToXml());
            }
            return xElement;
        }

        public override string ToString()
        {
            // With no sites the result is an empty string even when ShowCaptions is true; reading
            // that back gives an empty list with ShowCaptions false.
            if (base.Count == 0)
            {
                return string.Empty;
            }
            return this.ToXml().ToString(SaveOptions.DisableFormatting);
        }

        public void ParseString(string xml)
        {
            this.Clear();
            if (xml != string.Empty)
            {
                this.ParseXml(XElement.Parse(xml));
            }
        }

        public void ParseXml(XElement root)
        {
            this.Clear();
            // Reset before reading, so a missing attribute means false rather than keeping the
            // earlier value.
            this.ShowCaptions = false;
            if (root.Attribute(NodeShowCaptions) != null)
            {
                this.ShowCaptions = NG.StringToBool(root.Attribute(NodeShowCaptions).Value);
            }
            foreach (var node in root.Elements("site"))
            {
                Add(new NGInternationalSite(node));
            }
        }
    }
}
