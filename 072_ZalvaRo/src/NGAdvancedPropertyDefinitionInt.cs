/*
 * Integer property definition that adds a default value, a unit and optional minimum and maximum
 * bounds. Null bounds and an empty unit are left out of the XML, and on parsing an absent bound
 * element reads back as null. Number text goes through NG.IntToString and NG.StringToInt in both
 * directions.
 */
using System.Xml.Linq;

namespace ZalvaRo
{
    public class NGAdvancedPropertyDefinitionInt : NGAdvancedPropertyDefinition
    {
        public const string NodeDefaultValue = "defaultvalue";
        public const string NodeMinValue = "minvalue";
        public const string NodeMaxValue = "maxvalue";
        public const string NodeUnit = "unit";

        public const string TypeInt = "int";

        private int defaultValue;

        private string unit;

        /// <summary>
        /// Null means no lower bound; nothing in this class checks the bounds against each other or
        /// against DefaultValue.
        /// </summary>
        private int? minValue;

        private int? maxValue;

        /// <summary>
        /// Starts with default 0, no bounds and an empty unit, the same values ParseXML falls back
        /// to.
        /// </summary>
        public NGAdvancedPropertyDefinitionInt()
        {
            defaultValue = 0;
            minValue = null;
            maxValue = null;
            unit = "";
        }

        public string Unit
        {
            get
            {
                return unit;
            }
            set
            {
                if (unit != value)
                {
                    unit = value;
                    OnPropertyChanged("Unit");
                }
            }
        }

        public int DefaultValue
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

        public int? MinValue
        {
            get
            {
                return minValue;
            }
            set
            {
                if (minValue != value)
                {
                    minValue = value;
                    OnPropertyChanged("MinValue");
                }
            }
        }

        public int? MaxValue
        {
            get
            {
                return maxValue;
            }
            set
            {
                if (maxValue != value)
                {
                    maxValue = value;
                    OnPropertyChanged("MaxValue");
                }
            }
        }

        public override System.Xml.Linq.XElement ToXml()
        {
            System.Xml.Linq.XElement elm = base.ToXml();
            // The default value is always written, even when it is 0.
            elm.Add(new System.Xml.Linq.XElement(NodeDefaultValue, NG.IntToString(DefaultValue)));
            // The unit element is written only when non-empty.
            if (Unit != "") elm.Add(new System.Xml.Linq.XElement(NodeUnit, Unit));
            if (MinValue.HasValue) elm.Add(new System.Xml.Linq.XElement(NodeMinValue, NG.IntToString(MinValue.Value)));
            if (MaxValue.HasValue) elm.Add(new System.Xml.Linq.XElement(NodeMaxValue, NG.IntToString(MaxValue.Value)));
            return elm;
        }

        public override void ParseXML(System.Xml.Linq.XElement rootNode)
        {
            base.ParseXML(rootNode);
            // DefaultValue and Unit are assigned to their fields without notification, while the
            // bounds below go through their setters and notify.
            this.defaultValue = NG.StringToInt(rootNode.Element(NodeDefaultValue).SafeValue("0"));
            this.unit = rootNode.Element(NodeUnit).SafeValue("");
            // The element is read only when present. For example, with "maxvalue" present and
            // "minvalue" absent, MinValue becomes null and MaxValue takes the parsed integer.
            if (rootNode.Element(NodeMinValue) != null) MinValue = NG.StringToInt(rootNode.Element(NodeMinValue).Value);
            else MinValue = null;
            if (rootNode.Element(NodeMaxValue) != null) MaxValue = NG.StringToInt(rootNode.Element(NodeMaxValue).Value);
            else MaxValue = null;
        }

        public override string PropertyType
        {
            get
            {
                return TypeInt;
            }
        }

        public override NGAdvancedPropertyDefinition Clone()
        {
            NGAdvancedPropertyDefinitionInt copy = new NGAdvancedPropertyDefinitionInt();
            CloneTo(copy);
            return copy;
        }

        public override void CloneTo(NGAdvancedPropertyDefinition other)
        {
            // The cast assumes other is an int definition; the default, both bounds and the unit
            // are copied field by field without notification.
            base.CloneTo(other);
            ((NGAdvancedPropertyDefinitionInt)other).defaultValue = defaultValue;
            ((NGAdvancedPropertyDefinitionInt)other).minValue = minValue;
            ((NGAdvancedPropertyDefinitionInt)other).maxValue = maxValue;
            ((NGAdvancedPropertyDefinitionInt)other).unit = unit;
        }

    }
}
