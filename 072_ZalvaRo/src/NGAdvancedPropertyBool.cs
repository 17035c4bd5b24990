/*
 * Holds a boolean advanced-property value. It reads and writes its text form through
 * NG.BoolToString and NG.StringToBool, and compares itself with the definition's default.
 */
namespace ZalvaRo
{
    public class NGAdvancedPropertyBool : NGAdvancedProperty
    {
        private bool value;
        /// <summary>
        /// Raises PropertyChanged for "Value" only on a real change. Writes to ValueAsString also
        /// go through here, so no separate "ValueAsString" notification is raised.
        /// </summary>
        public bool Value
        {
            get { return this.value; }
            set
            {
                if (this.value != value)
                {
                    this.value = value;
                    OnPropertyChanged("Value");
                }
            }
        }

        public NGAdvancedPropertyBool(NGAdvancedPropertyDefinitionBool definition, string category, string valueAsString)
            : base(definition, category)
        {
            // Only null selects the default. Any other string, empty included, is parsed by
            // NG.StringToBool.
            if (valueAsString == null)
                this.Value = definition.DefaultValue;
            else
                this.ValueAsString = valueAsString;
        }

        public override void ResetToDefault()
        {
            this.Value = ((NGAdvancedPropertyDefinitionBool)base.Definition).DefaultValue;
        }

        public override string ValueAsString
        {
            get { return NG.BoolToString(this.Value); }
            set { this.Value = NG.StringToBool(value); }
        }

        public override bool HasDefaultValue
        {
            get
            {
                return ((NGAdvancedPropertyDefinitionBool)base.Definition).DefaultValue == Value;
            }
        }
    }
}
