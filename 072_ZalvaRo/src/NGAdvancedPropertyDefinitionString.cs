/*
 * String property definition that adds a default text value, stored as a "defaultvalue" child
 * element of the base definition XML.
 */
using System.Xml.Linq;

namespace ZalvaRo
{
    public class NGAdvancedPropertyDefinitionString : NGAdvancedPropertyDefinition
    {
        public const string NodeDefaultValue = "defaultvalue";

        public const string TypeString = "string";

        private string defaultValue;

        public NGAdvancedPropertyDefinitionString()
        {
            // The default text starts empty rather than null.
            defaultValue = "";
        }

        public string DefaultValue
        {
            get
            {
                return defaultValue;
            }
            set
            {
                if (defaultValue != value)
                {
                    defaultValue = value;
                    OnPropertyChanged("DefaultValue");
                }
            }
        }

        public override System.Xml.Linq.XElement ToXml()
        {
            System.Xml.Linq.XElement elm = base.ToXml();
            // The default is always written, even when it is the empty string.
            elm.Add(new System.Xml.Linq.XElement(NodeDefaultValue, DefaultValue));
            return elm;
        }

        public override void ParseXML(System.Xml.Linq.XElement rootNode)
        {
            base.ParseXML(rootNode);
            // Assigns the field directly, so parsing raises no DefaultValue notification.
            this.defaultValue = rootNode.Element(NodeDefaultValue).SafeValue("");
        }

        public override string PropertyType
        {
            get
            {
                return TypeString;
            }
        }

        public override NGAdvancedPropertyDefinition Clone()
        {
            NGAdvancedPropertyDefinitionString copy = new NGAdvancedPropertyDefinitionString();
            CloneTo(copy);
            return copy;
        }

        public override void CloneTo(NGAdvancedPropertyDefinition other)
        {
            // The cast assumes other is a string definition; Clone always passes one.
            base.CloneTo(other);
            ((NGAdvancedPropertyDefinitionString)other).defaultValue = defaultValue;
        }

    }
}
