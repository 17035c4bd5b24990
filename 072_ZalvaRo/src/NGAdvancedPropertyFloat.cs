/*
 * Holds a double advanced-property value whose text form goes through NG.FloatToString and
 * NG.StringToFloat. It is compared with the definition's default by exact equality.
 */
namespace ZalvaRo
{
    public class NGAdvancedPropertyFloat : NGAdvancedProperty
    {
        private double value;
        public double Value
        {
            get { return this.value; }
            set
            {
                // Compares with != without any tolerance. Because NaN != NaN is true, assigning
                // NaN raises "Value" every time.
                if (this.value != value)
                {
                    this.value = value;
                    OnPropertyChanged("Value");
                }
            }
        }

        public NGAdvancedPropertyFloat(NGAdvancedPropertyDefinitionFloat definition, string category, string valueAsString)
            : base(definition, category)
        {
            // Only null selects the default; any other string goes through NG.StringToFloat.
            if (valueAsString == null)
                this.Value = definition.DefaultValue;
            else
                this.ValueAsString = valueAsString;
        }

        public override void ResetToDefault()
        {
            this.Value = ((NGAdvancedPropertyDefinitionFloat)base.Definition).DefaultValue;
        }

        public override string ValueAsString
        {
            get { return NG.FloatToString(this.Value); }
            set { this.Value = NG.StringToFloat(value); }
        }

        public override bool HasDefaultValue
        {
            get
            {
                // Exact equality with no tolerance. A NaN default never matches, since NaN == NaN
                // is false.
                return ((NGAdvancedPropertyDefinitionFloat)base.Definition).DefaultValue == Value;
            }
        }
    }
}
