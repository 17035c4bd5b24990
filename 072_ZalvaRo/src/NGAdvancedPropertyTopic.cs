/*
 * Holds a topic advanced-property value as a string. The text form is the value itself, and the
 * default check is ordinal string equality against the definition.
 */
namespace ZalvaRo
{
    public class NGAdvancedPropertyTopic : NGAdvancedProperty
    {
        private string value;
        public string Value
        {
            get { return this.value; }
            set
            {
                // Raises "Value" only for an ordinally different string, so a change in letter
                // case counts.
                if (this.value != value)
                {
                    this.value = value;
                    OnPropertyChanged("Value");
                }
            }
        }

        public NGAdvancedPropertyTopic(NGAdvancedPropertyDefinitionTopic definition, string category, string valueAsString)
            : base(definition, category)
        {
            // Null takes the definition's default; an empty string is stored as the value.
            if (valueAsString == null)
                this.Value = definition.DefaultValue;
            else
                this.ValueAsString = valueAsString;
        }

        public override void ResetToDefault()
        {
            this.Value = ((NGAdvancedPropertyDefinitionTopic)base.Definition).DefaultValue;
        }

        public override string ValueAsString
        {
            get
            {
                return this.Value;
            }
            set
            {
                // Routes through Value, so the raised notification is "Value" rather than
                // "ValueAsString".
                this.Value = value;
            }
        }

        public override bool HasDefaultValue
        {
            get
            {
                return ((NGAdvancedPropertyDefinitionTopic)base.Definition).DefaultValue == this.Value;
            }
        }
    }
}
