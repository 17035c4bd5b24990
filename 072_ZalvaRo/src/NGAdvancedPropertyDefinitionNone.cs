/*
 * Describes an advanced property of type "none" that carries no data beyond the base definition,
 * so its XML, parsing and cloning just defer to the base class. NGAdvancedProperty.Create has no
 * branch for this type and throws NotImplementedException if given one.
 */
using System.Xml.Linq;

namespace ZalvaRo
{
    public class NGAdvancedPropertyDefinitionNone : NGAdvancedPropertyDefinition
    {
        public const string TypeNone = "none";

        public NGAdvancedPropertyDefinitionNone()
        {
        }

        override public XElement ToXml()
        {
            return base.ToXml();
        }

        override public void ParseXML(XElement rootNode)
        {
            base.ParseXML(rootNode);
        }

        override public string PropertyType
        {
            get { return TypeNone; }
        }

        override public NGAdvancedPropertyDefinition Clone()
        {
            var clone = new NGAdvancedPropertyDefinitionNone();
            this.CloneTo(clone);
            return clone;
        }
        override public void CloneTo(NGAdvancedPropertyDefinition other)
        {
            base.CloneTo(other);
        }
    }
}
