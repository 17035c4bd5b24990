/*
 * Abstract base for typed property definitions: each has an id and a caption, raises change
 * notifications, and round-trips through XML. Subclasses report PropertyType, which ToXml writes
 * into the "type" attribute of a "definition" element. CreateFromXml reads that attribute back to
 * choose which subclass to build, then hands the element to that subclass's ParseXML. Subclasses
 * extend ToXml and ParseXML by calling the base first and then writing or reading their own child
 * elements. Clone builds a fresh instance of the same subclass and fills it through the CloneTo
 * chain.
 */
using System.Xml.Linq;

namespace ZalvaRo
{
    public abstract class NGAdvancedPropertyDefinition : System.ComponentModel.INotifyPropertyChanged
    {
        public const string NodeCaption = "caption";

        public const string NodeDefinition = "definition";

        public const string NodeID = "id";

        public const string NodeType = "type";

        private string caption;

        private string id;

        /// <summary>
        /// Caption starts as an empty string, but id stays null until it is set or parsed.
        /// </summary>
        public NGAdvancedPropertyDefinition()
        {
            caption = "";
        }

        public string Caption
        {
            get
            {
                return caption;
            }
            set
            {
                if (caption != value)
                {
                    caption = value;
                    OnPropertyChanged("Caption");
                }
            }
        }

        public string Id
        {
            get
            {
                return id;
            }
            set
            {
                if (id != value)
                {
                    id = value;
                    OnPropertyChanged("Id");
                }
            }
        }

        /// <summary>
        /// Writes the target's fields directly rather than its setters, so the target raises no
        /// PropertyChanged for the copied id and caption.
        /// </summary>
        public virtual void CloneTo(NGAdvancedPropertyDefinition other)
        {
            other.id = id;
            other.caption = caption;
        }

        /// <summary>
        /// Id must be set before this runs, because an XAttribute built from a null value throws;
        /// the caption goes into a child element rather than an attribute.
        /// </summary>
        public virtual XElement ToXml()
        {
            XElement root = new XElement(NodeDefinition);
            // This attribute is the discriminator that CreateFromXml switches on, so it must match
            // one of the subclasses' Type constants for the element to load back as the same
            // subclass.
            root.Add(new XAttribute(NodeType, PropertyType));
            root.Add(new XAttribute(NodeID, Id));
            root.Add(new XElement(NodeCaption, Caption));
            return root;
        }

        public abstract NGAdvancedPropertyDefinition Clone();

        public abstract string PropertyType { get;  }

        /// <summary>
        /// Assigns through the Id and Caption setters, so listeners are notified when a parsed
        /// value differs from the current one.
        /// </summary>
        public virtual void ParseXML(XElement rootNode)
        {
            this.Id = rootNode.SafeAttribute(NodeID, "");
            this.Caption = rootNode.Element(NodeCaption).SafeValue("");
        }

        protected void OnPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }

        /// <summary>
        /// Picks the subclass from the "type" attribute and lets it parse the rest of the element.
        /// For example, type="int" yields an NGAdvancedPropertyDefinitionInt. A missing or unknown
        /// type falls to the default branch and loads as a string definition, so a later ToXml
        /// writes it back with type "string".
        /// </summary>
        public static NGAdvancedPropertyDefinition CreateFromXml(XElement rootNode)
        {
            string type = rootNode.SafeAttribute(NodeType, "");
            switch (type)
            {
                case NGAdvancedPropertyDefinitionString.TypeString:
                    NGAdvancedPropertyDefinitionString stringDefinition = new NGAdvancedPropertyDefinitionString();
                    stringDefinition.ParseXML(rootNode);
                    return stringDefinition;
                case NGAdvancedPropertyDefinitionInt.TypeInt:
                    NGAdvancedPropertyDefinitionInt intDefinition = new NGAdvancedPropertyDefinitionInt();
                    intDefinition.ParseXML(rootNode);
                    return intDefinition;
                case NGAdvancedPropertyDefinitionFloat.TypeFloat:
                    NGAdvancedPropertyDefinitionFloat floatDefinition = new NGAdvancedPropertyDefinitionFloat();
                    floatDefinition.ParseXML(rootNode);
                    return floatDefinition;
                case NGAdvancedPropertyDefinitionBool.TypeBool:
                    NGAdvancedPropertyDefinitionBool boolDefinition = new NGAdvancedPropertyDefinitionBool();
                    boolDefinition.ParseXML(rootNode);
                    return boolDefinition;
                case NGAdvancedPropertyDefinitionColor.TypeColor:
                    NGAdvancedPropertyDefinitionColor colorDefinition = new NGAdvancedPropertyDefinitionColor();
                    colorDefinition.ParseXML(rootNode);
                    return colorDefinition;
                case NGAdvancedPropertyDefinitionSelect.TypeSelect:
                    NGAdvancedPropertyDefinitionSelect selectDefinition = new NGAdvancedPropertyDefinitionSelect();
                    selectDefinition.ParseXML(rootNode);
                    return selectDefinition;
                case NGAdvancedPropertyDefinitionDownload.TypeDownload:
                    NGAdvancedPropertyDefinitionDownload downloadDefinition = new NGAdvancedPropertyDefinitionDownload();
                    downloadDefinition.ParseXML(rootNode);
                    return downloadDefinition;
                case NGAdvancedPropertyDefinitionPicture.TypePicture:
                    NGAdvancedPropertyDefinitionPicture pictureDefinition = new NGAdvancedPropertyDefinitionPicture();
                    pictureDefinition.ParseXML(rootNode);
                    return pictureDefinition;
                case NGAdvancedPropertyDefinitionPage.TypePage:
                    NGAdvancedPropertyDefinitionPage pageDefinition = new NGAdvancedPropertyDefinitionPage();
                    pageDefinition.ParseXML(rootNode);
                    return pageDefinition;
                case NGAdvancedPropertyDefinitionTopic.TypeTopic:
                    NGAdvancedPropertyDefinitionTopic topicDefinition = new NGAdvancedPropertyDefinitionTopic();
                    topicDefinition.ParseXML(rootNode);
                    return topicDefinition;
                default:
                    NGAdvancedPropertyDefinitionString valuesDefinition = new NGAdvancedPropertyDefinitionString();
                    valuesDefinition.ParseXML(rootNode);
                    return valuesDefinition;
            }
        }

        /// <summary>
        /// Raised by OnPropertyChanged from the setters of this class and its subclasses.
        /// </summary>
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

    }
}
