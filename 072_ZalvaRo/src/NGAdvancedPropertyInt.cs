/*
 * Holds an integer advanced-property value whose text form goes through NG.IntToString and
 * NG.StringToInt. HasDefaultValue compares it with the definition's default.
 */
namespace ZalvaRo
{
    public class NGAdvancedPropertyInt : NGAdvancedProperty
    {
        private int value;
        public int Value
        {
            get { return this.value; }
            set
            {
                // "Value" is raised only when the integer actually changes, including changes made
                // through ValueAsString.
                if (this.value != value)
                {
                    this.value = value;
                    OnPropertyChanged("Value");
                }
            }
        }

        public NGAdvancedPropertyInt(NGAdvancedPropertyDefinitionInt definition, string category, string valueAsString)
            : base(definition, category)
        {
            // A null string takes the default; anything else is parsed by NG.StringToInt.
            if (valueAsString == null)
                this.Value = definition.DefaultValue;
            else
                this.ValueAsString = valueAsString;
        }

        public override void ResetToDefault()
        {
            this.Value = ((NGAdvancedPropertyDefinitionInt)base.Definition).DefaultValue;
        }

        public override string ValueAsString
        {
            get { return NG.IntToString(this.Value); }
            // Whatever NG.StringToInt returns is stored and announced as a "Value" change.
            set { this.Value = NG.StringToInt(value); }
        }

        public override bool HasDefaultValue
        {
            get
            {
                return ((NGAdvancedPropertyDefinitionInt)base.Definition).DefaultValue == Value;
            }
        }
    }
}
