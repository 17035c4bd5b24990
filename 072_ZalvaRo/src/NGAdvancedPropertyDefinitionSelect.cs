/*
 * Describes a select advanced property: a string default plus an ordered list of allowed values
 * held in an ObservableCollection. ToXml writes one defaultvalue element and then one value
 * element per entry. ParseXML and CloneTo refill the existing collection in place rather than
 * replacing it.
 */
using System.Collections.ObjectModel;
using System.Xml.Linq;
namespace ZalvaRo
{
    public class NGAdvancedPropertyDefinitionSelect : NGAdvancedPropertyDefinition
    {
        public const string NodeDefaultValue = "defaultvalue";
        public const string NodeValue = "value";

        public const string TypeSelect = "select";

        /// <summary>
        /// Assigned only in the constructor, so the same collection instance lives as long as the
        /// definition and bindings to it stay attached.
        /// </summary>
        public ObservableCollection<string> Values
        {
            get;
            private set;
        }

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

        public NGAdvancedPropertyDefinitionSelect()
        {
            this.defaultValue = "";
            this.Values = new ObservableCollection<string>();
        }

        override public XElement ToXml()
        {
            var rootNode = base.ToXml();
            rootNode.Add(new XElement(NodeDefaultValue, this.DefaultValue));
            // Entries are written in collection order. For Values ["S","M"], the element gains
            // <value>S</value> and then <value>M</value>.
            foreach (string value in this.Values)
            {
                rootNode.Add(new XElement(NodeValue, value));
            }
            return rootNode;
        }

        override public void ParseXML(XElement rootNode)
        {
            base.ParseXML(rootNode);
            this.defaultValue = rootNode.Element(NodeDefaultValue).SafeValue("");
            // Clearing the existing collection instead of creating a new one keeps observers
            // attached. They see a reset followed by one add per value element.
            this.Values.Clear();
            // Every value child is read in document order, duplicates and empty entries included.
            foreach (var node in rootNode.Elements(NodeValue))
            {
                this.Values.Add(node.Value);
            }
        }

        override public string PropertyType
        {
            get { return TypeSelect; }
        }

        override public NGAdvancedPropertyDefinition Clone()
        {
            var clone = new NGAdvancedPropertyDefinitionSelect();
            this.CloneTo(clone);
            return clone;
        }
        override public void CloneTo(NGAdvancedPropertyDefinition other)
        {
            base.CloneTo(other);
            ((NGAdvancedPropertyDefinitionSelect)other).defaultValue = this.defaultValue;
            ((NGAdvancedPropertyDefinitionSelect)other).Values.Clear();
            // The target is cleared first and then refilled in order, so other ends up with
            // exactly this list rather than a merge.
            foreach (string value in this.Values)
            {
                ((NGAdvancedPropertyDefinitionSelect)other).Values.Add(value);
            }
        }
    }
}
