/*
 * Boolean property definition that adds a default value, stored as a "defaultvalue" child element
 * of the base definition XML.
 */
using System.Xml.Linq;

namespace ZalvaRo
{
    public class NGAdvancedPropertyDefinitionBool : NGAdvancedPropertyDefinition
    {
        public const string NodeDefaultValue = "defaultvalue";

        public const string TypeBool = "bool";

        private bool defaultValue;

        public NGAdvancedPropertyDefinitionBool()
        {
            this.defaultValue = false;
        }

        public bool DefaultValue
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
            // XElement writes a bool as lowercase "true" or "false".
            elm.Add(new System.Xml.Linq.XElement(NodeDefaultValue, DefaultValue));
            return elm;
        }

        public override void ParseXML(System.Xml.Linq.XElement rootNode)
        {
            base.ParseXML(rootNode);
            // Assigns the field directly, so parsing raises no DefaultValue notification, unlike
            // Id and Caption, which the base sets through their setters.
            this.defaultValue = rootNode.Element(NodeDefaultValue).SafeValue(false);
        }

        public override string PropertyType
        {
            get
            {
                return TypeBool;
            }
        }

        public override NGAdvancedPropertyDefinition Clone()
        {
            NGAdvancedPropertyDefinitionBool copy = new NGAdvancedPropertyDefinitionBool();
            CloneTo(copy);
            return copy;
        }

        public override void CloneTo(NGAdvancedPropertyDefinition other)
        {
            // The cast assumes other is a bool definition; any other subclass throws
            // InvalidCastException. Clone always passes a new NGAdvancedPropertyDefinitionBool.
            base.CloneTo(other);
            ((NGAdvancedPropertyDefinitionBool)other).defaultValue = defaultValue;
        }

    }
}
