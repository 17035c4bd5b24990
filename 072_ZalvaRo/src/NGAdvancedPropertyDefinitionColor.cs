/*
 * Describes a colour advanced property whose default is kept as a WPF Color. That default is
 * written to and read from XML as a web-colour string, inside a defaultvalue element appended
 * after the base element's content.
 */
using System.Windows.Media;
using System.Xml.Linq;
namespace ZalvaRo
{
    public class NGAdvancedPropertyDefinitionColor : NGAdvancedPropertyDefinition
    {
        public const string NodeDefaultValue = "defaultvalue";

        public const string TypeColor = "color";

        private Color defaultValue;
        public Color DefaultValue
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

        public NGAdvancedPropertyDefinitionColor()
        {
            // Assigns the field directly, so construction raises no DefaultValue notification.
            this.defaultValue = Colors.White;
        }

        override public XElement ToXml()
        {
            var rootNode = base.ToXml();
            rootNode.Add(new XElement(NodeDefaultValue, NGColor.ConvertRGBToWebColor(this.DefaultValue)));
            return rootNode;
        }

        override public void ParseXML(XElement rootNode)
        {
            base.ParseXML(rootNode);
            // Writes the field rather than DefaultValue, so parsing raises no change notification.
            // Colors.White goes in as the second conversion argument, matching the constructor's
            // default.
            this.defaultValue = NGColor.ConvertWebColorToRGB(rootNode.Element(NodeDefaultValue).SafeValue(""), Colors.White);
        }

        override public string PropertyType
        {
            get { return TypeColor; }
        }

        override public NGAdvancedPropertyDefinition Clone()
        {
            var clone = new NGAdvancedPropertyDefinitionColor();
            this.CloneTo(clone);
            return clone;
        }
        override public void CloneTo(NGAdvancedPropertyDefinition other)
        {
            base.CloneTo(other);
            ((NGAdvancedPropertyDefinitionColor)other).defaultValue = this.defaultValue;
        }
    }
}
