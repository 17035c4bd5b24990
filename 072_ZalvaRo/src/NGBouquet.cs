/*
 * Holds an ordered collection of bouquet items together with settings for the item source, sort
 * mode and paging, and raises PropertyChanged when these are set. The items can be exchanged as an
 * XML string through ItemsXML. Reading it calls CreateXML, which writes an items root with one
 * item element per entry, carrying uid and objectclass attributes plus optional child elements.
 * Writing it calls ParseXml, which clears the current items and rebuilds them with LoadItemNode.
 * The override flags on each item decide which child elements are written, and reading those
 * elements sets the flags again, so a round trip keeps them.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Xml;
using System.Runtime.CompilerServices;
using System.IO;

namespace ZalvaRo
{
    public class NGBouquet : INotifyPropertyChanged
    {
        const string NodeItems = "items";
        const string NodeItem = "item";
        const string NodeUID = "uid";
        const string NodeObjectClass = "objectclass";
        const string NodeCaption = "caption";
        const string NodeSummary = "summary";
        const string NodePicture = "picture";
        const string NodeDisplayName = "displayname";
        const string NodeLink = "link";

        public enum ItemSources { ChildPages, ChildFolders, ChildPictures, Manual, ChildProducts }
        public enum SortModes { Natural, NameAsc, NameDesc, CreationDateAsc, CreationDateDesc, Shuffle }

        private ItemSources itemSource;
        public ItemSources ItemSource
        {
            get { return itemSource; }
            // This setter and those of ParentUID, SortMode and Items raise PropertyChanged even
            // when the value is unchanged.
            set { itemSource = value; OnPropertyChanged("ItemSource"); }
        }

        private string parentUID;
        public string ParentUID
        {
            get { return parentUID; }
            set { parentUID = value; OnPropertyChanged("ParentUID"); }
        }
        #region SortMode
        /// <summary>
        /// A bouquet built with the parameterless constructor starts with NameAsc, while the list
        /// constructor switches to Natural.
        /// </summary>
        private SortModes sortMode = SortModes.NameAsc;
        public SortModes SortMode
        {
            get { return sortMode; }
            set { sortMode = value; OnPropertyChanged("SortMode"); }
        }
        #endregion

        #region Limited Pages        
        private int skipItems;
        public int SkipItems
        {
            get { return skipItems; }
            set 
            {
                // Notification is raised only on an actual change, so assigning the same paging
                // value twice produces a single event.
                if (skipItems != value)
                {
                    skipItems = value;
                    OnPropertyChanged("SkipItems");
                }
            }
        }
        private int maxItems;
        public int MaxItems
        {
            get { return maxItems; }
            set 
            {
                if (maxItems != value)
                {
                    maxItems = value; 
                    OnPropertyChanged("MaxItems");
                }
            }
        }
        #endregion

        /// <summary>
        /// ParseXml and CreateXML work on this field, so they act on whatever collection the Items
        /// setter last assigned.
        /// </summary>
        private ObservableCollection<NGBouquetItem> items = new ObservableCollection<NGBouquetItem>();
        public ObservableCollection<NGBouquetItem> Items
        {
            get { return items; }
            set { items = value; OnPropertyChanged("Items"); }
        }

        /// <summary>
        /// Reading yields an empty string when there are no items, and writing an empty string
        /// clears the items, so both directions treat empty the same way.
        /// </summary>
        public string ItemsXML
        {
            get { return CreateXML(); }
            set { ParseXml(value); }
        }
        
        /// <summary>
        /// Only entries whose ObjectClass is exactly "NGPicture" become items, and others are
        /// skipped; the source is set to Manual and the sort mode to Natural.
        /// </summary>
        public NGBouquet(List<NGObjectNamed> items)
        {
            ItemSource = ItemSources.Manual;
            SortMode = SortModes.Natural;
            foreach (NGObjectNamed item in items)
            {
                if (item.ObjectClass == "NGPicture")
                    Items.Add(new NGBouquetItem(item));
            }
        }

        public NGBouquet() { }

        private void ParseXml(string value)
        {
            // The items are cleared before the string is parsed, so malformed XML makes LoadXml
            // throw and leaves the collection empty.
            items.Clear();
            if (value != "")
            {
                XmlDocument document = new XmlDocument();
                document.LoadXml(value);  
                // This local shadows the field only inside this method, and LoadItemNode still
                // adds to the field. Only direct children of the root named item are read.
                XmlNode items = document.DocumentElement;
                foreach (XmlNode node in items.ChildNodes)
                {
                    if (node.Name == NodeItem)
                        LoadItemNode(node);
                }
            }
        }

        private void LoadItemNode(XmlNode itemNode)
        {
            NGBouquetItem item = new NGBouquetItem();
            // Both attributes are required, because a missing one makes the indexer return null
            // and the Value access throw.
            item.ObjectUID = itemNode.Attributes[NodeUID].Value;
            item.ObjectClass = itemNode.Attributes[NodeObjectClass].Value;
            foreach (XmlNode node in itemNode.ChildNodes)
            {
                // Children are handled in document order, so a displayname that follows a caption
                // overwrites the DisplayName taken from that caption.
                if (node.Name == NodeDisplayName)
                    item.DisplayName = node.InnerText;
                else if (node.Name == NodeCaption)
                {
                    // A caption element fills both DisplayName and Caption and sets the override
                    // flag; CreateXML writes DisplayName back under caption when that flag is set.
                    item.DisplayName = node.InnerText;
                    item.Caption = node.InnerText;
                    item.OverrideCaption = true;
                }

                else if (node.Name == NodeLink)
                {
                    // The link text goes to the NGLink constructor, and AppendItemNode writes it
                    // back with Link.ToString().
                    item.Link = new NGLink(node.InnerText); ;
                    item.OverrideLink = true;
                }
                else if (node.Name == NodeSummary)
                {
                    item.Summary = node.InnerText;
                    item.OverrideSummary = true;
                }
                else if (node.Name == NodePicture)
                {
                    item.PictureUID = node.InnerText;
                    item.OverridePictureUID = true;
                }
            }
            items.Add(item);
        }

        private string CreateXML()
        {
            // An empty collection yields an empty string rather than an empty items element,
            // matching the empty-string branch in ParseXml.
            if (items.Count == 0)
                return "";

            XmlDocument document = new XmlDocument();
            XmlNode itemsNode = document.CreateElement(NodeItems);
            document.AppendChild(itemsNode);
            foreach (NGBouquetItem item in items)
                AppendItemNode(itemsNode, item);

            // No XML declaration is created, so the output is just the element tree, for example
            // an items element wrapping an item with uid and objectclass attributes and a
            // displayname child.
            StringWriter stringWriter = new StringWriter();
            XmlTextWriter xmlTextWriter = new XmlTextWriter(stringWriter);
            document.WriteTo(xmlTextWriter);
            return stringWriter.ToString();
        }

        private void AppendItemNode(XmlNode itemsNode, NGBouquetItem item)
        {
            XmlNode itemNode = itemsNode.OwnerDocument.CreateElement(NodeItem);

            XmlAttribute uidAttr = itemsNode.OwnerDocument.CreateAttribute(NodeUID);
            uidAttr.Value = item.ObjectUID;
            itemNode.Attributes.Append(uidAttr);

            XmlAttribute objectClassAttribute = itemsNode.OwnerDocument.CreateAttribute(NodeObjectClass);
            objectClassAttribute.Value = item.ObjectClass;
            itemNode.Attributes.Append(objectClassAttribute);

            // Each item gets exactly one of caption or displayname, and both carry DisplayName
            // rather than Caption.
            if (item.OverrideCaption)
            {
                XmlElement captionElement = itemsNode.OwnerDocument.CreateElement(NodeCaption);
                captionElement.InnerText = item.DisplayName;
                itemNode.AppendChild(captionElement);
            }
            else
            {
                XmlElement nameElement = itemsNode.OwnerDocument.CreateElement(NodeDisplayName);
                nameElement.InnerText = item.DisplayName;
                itemNode.AppendChild(nameElement);
            }

            // Summary, link and picture are written only when their override flags are set, and
            // LoadItemNode sets those flags when it reads the elements.
            if (item.OverrideSummary)
            {
                XmlElement summaryElement = itemsNode.OwnerDocument.CreateElement(NodeSummary);
                summaryElement.InnerText = item.Summary;
                itemNode.AppendChild(summaryElement);
            }

            if (item.OverrideLink)
            {
                XmlElement linkElement = itemsNode.OwnerDocument.CreateElement(NodeLink);
                linkElement.InnerText = item.Link.ToString();
                itemNode.AppendChild(linkElement);
            }

            if(item.OverridePictureUID)
            {
                XmlElement picElement = itemsNode.OwnerDocument.CreateElement(NodePicture);
                picElement.InnerText = item.PictureUID;
                itemNode.AppendChild(picElement);
            }

            itemsNode.AppendChild(itemNode);
        }

        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// This is public, so code outside the class can raise notifications under any property
        /// name.
        /// </summary>
        public void OnPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }

    }
}
