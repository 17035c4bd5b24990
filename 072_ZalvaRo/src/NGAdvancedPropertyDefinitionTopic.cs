/*
 * Describes a topic advanced property with a string default. The default is stored in a
 * defaultvalue element after the base XML, and ParseXML restores it after base parsing. Cloning
 * copies base data and then the default.
 */
using System.Xml.Linq;
namespace ZalvaRo
{
    public class NGAdvancedPropertyDefinitionTopic : NGAdvancedPropertyDefinition
    {
        public const string NodeDefaultValue = "defaultvalue";

        public const string TypeTopic = "topic";

        private string defaultValue;
        public string DefaultValue
        {
            get
            {
                return this.defaultValue;
            }
            set
            {
                if (this.defaultValue != value)
                {
                    this.defaultValue = value;
                    OnPropertyChanged("DefaultValue");
                }
            }
        }

        public NGAdvancedPropertyDefinitionTopic()
        {
            // Empty string start keeps DefaultValue non-null on a new definition.
            this.defaultValue = "";
        }

        override public XElement ToXml()
        {
            var rootNode = base.ToXml();
            rootNode.Add(new XElement(NodeDefaultValue, this.DefaultValue));
            return rootNode;
        }

        override public void ParseXML(XElement rootNode)
        {
            base.ParseXML(rootNode);
            // Goes straight to the field, so parsing raises no DefaultValue notification.
            this.defaultValue = rootNode.Element(NodeDefaultValue).SafeValue("");
        }

        override public string PropertyType
        {
            get { return TypeTopic; }
        }

        override public NGAdvancedPropertyDefinition Clone()
        {
            var clone = new NGAdvancedPropertyDefinitionTopic();
            this.CloneTo(clone);
            return clone;
        }
        override public void CloneTo(NGAdvancedPropertyDefinition other)
        {
            base.CloneTo(other);
            ((NGAdvancedPropertyDefinitionTopic)other).defaultValue = this.defaultValue;
        }
    }
}
