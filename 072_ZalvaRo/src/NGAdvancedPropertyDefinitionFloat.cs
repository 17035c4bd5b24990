/*
 * Floating-point property definition that adds a default value, a display precision, a unit and
 * optional minimum and maximum bounds. Null bounds and an empty unit are left out of the XML, and
 * on parsing an absent bound element reads back as null. Number text goes through NG.FloatToString
 * and NG.StringToFloat in both directions, so saved and parsed values use the same conversion.
 */
using System.Xml.Linq;

namespace ZalvaRo
{
    public class NGAdvancedPropertyDefinitionFloat : NGAdvancedPropertyDefinition
    {
        public const string NodeDefaultValue = "defaultvalue";
        public const string NodeMinValue = "minvalue";
        public const string NodeMaxValue = "maxvalue";
        public const string NodePrecision = "precision";
        public const string NodeUnit = "unit";

        public const string TypeFloat = "float";

        private double defaultValue;

        private string unit;

        /// <summary>
        /// Null means no bound on that side; the setters do not compare the bounds with each other
        /// or with DefaultValue.
        /// </summary>
        private double? minValue;

        private double? maxValue;

        private int precision;

        public NGAdvancedPropertyDefinitionFloat()
        {
            defaultValue = 0.0;
            // Matches the "2" fallback used for precision in ParseXML.
            precision = 2;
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

        public double DefaultValue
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

        public int Precision
        {
            get
            {
                return precision;
            }
            set
            {
                if (precision != value)
                {
                    precision = value;
                    OnPropertyChanged("Precision");
                }
            }
        }

        public double? MinValue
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

        public double? MaxValue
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
            elm.Add(new System.Xml.Linq.XElement(NodeDefaultValue, NG.FloatToString(DefaultValue)));
            elm.Add(new System.Xml.Linq.XElement(NodePrecision, NG.IntToString(Precision)));
            // The unit is written only when non-empty, and ParseXML reads an absent unit with ""
            // as the fallback.
            if (Unit != "") elm.Add(new System.Xml.Linq.XElement(NodeUnit, Unit)); 
            // A bound is written only when it has a value, so the absence of the element is what
            // encodes null.
            if (MinValue.HasValue) elm.Add(new System.Xml.Linq.XElement(NodeMinValue, NG.FloatToString(MinValue.Value)));
            if (MaxValue.HasValue) elm.Add(new System.Xml.Linq.XElement(NodeMaxValue, NG.FloatToString(MaxValue.Value)));
            return elm;
        }

        public override void ParseXML(System.Xml.Linq.XElement rootNode)
        {
            base.ParseXML(rootNode);
            // DefaultValue, Precision and Unit are assigned to their fields without notification,
            // while MinValue and MaxValue go through their setters and do notify.
            this.defaultValue = NG.StringToFloat(rootNode.Element(NodeDefaultValue).SafeValue("0"));
            this.precision = NG.StringToInt(rootNode.Element(NodePrecision).SafeValue("2"));
            this.unit = rootNode.Element(NodeUnit).SafeValue("");
            // The presence check makes it safe to read Value directly. For example, an element
            // with "minvalue" but no "maxvalue" gives MinValue set and MaxValue null, clearing any
            // bound the instance held before.
            if (rootNode.Element(NodeMinValue) != null) MinValue = NG.StringToFloat(rootNode.Element(NodeMinValue).Value);
            else MinValue = null;
            if (rootNode.Element(NodeMaxValue) != null) MaxValue = NG.StringToFloat(rootNode.Element(NodeMaxValue).Value);
            else MaxValue = null;
        }

        public override string PropertyType
        {
            get
            {
                return TypeFloat;
            }
        }

        public override NGAdvancedPropertyDefinition Clone()
        {
            NGAdvancedPropertyDefinitionFloat copy = new NGAdvancedPropertyDefinitionFloat();
            CloneTo(copy);
            return copy;
        }

        public override void CloneTo(NGAdvancedPropertyDefinition other)
        {
            // The cast assumes other is a float definition; all five fields, including the
            // nullable bounds, are copied without notification.
            base.CloneTo(other);
            ((NGAdvancedPropertyDefinitionFloat)other).defaultValue = defaultValue;
            ((NGAdvancedPropertyDefinitionFloat)other).minValue = minValue;
            ((NGAdvancedPropertyDefinitionFloat)other).maxValue = maxValue;
            ((NGAdvancedPropertyDefinitionFloat)other).precision = precision;
            ((NGAdvancedPropertyDefinitionFloat)other).unit = unit;
        }

    }
}
