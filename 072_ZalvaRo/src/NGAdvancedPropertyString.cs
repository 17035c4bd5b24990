/*
 * String-valued property bound to a string definition, whose default it uses for initialization,
 * reset and the default-value check; its text form is the value itself.
 */
namespace ZalvaRo
{
    public class NGAdvancedPropertyString : NGAdvancedProperty
    {
        private string value;

        public string Value
        {
            get
            {
                return value;
            }
            set
            {
                if (this.value != value)
                {
                    this.value = value;
                    OnPropertyChanged("Value");
                }
            }
        }

        /// <summary>
        /// A null valueAsString means use the definition's default, while an empty string is kept
        /// as an explicit empty value.
        /// </summary>
        public NGAdvancedPropertyString(NGAdvancedPropertyDefinitionString definition, string category, string valueAsString)
            : base(definition, category)
        {
            if (valueAsString == null)
                this.Value = definition.DefaultValue;
            else ValueAsString = valueAsString;
        }

        public override void ResetToDefault()
        {
            // The cast relies on the constructor having taken an
            // NGAdvancedPropertyDefinitionString as the definition.
            Value = ((NGAdvancedPropertyDefinitionString)base.Definition).DefaultValue;
        }

        /// <summary>
        /// No conversion takes place: reading returns Value and writing goes through the Value
        /// setter, so it raises the same notification.
        /// </summary>
        public override string ValueAsString
        {
            get
            {
                return Value;
            }
            set
            {
                Value = value;
            }
        }

        /// <summary>
        /// Uses ordinal string equality. For example, default "abc" with Value "abc" gives true,
        /// while Value "ABC" gives false.
        /// </summary>
        public override bool HasDefaultValue
        {
            get
            {
                return ((NGAdvancedPropertyDefinitionString)base.Definition).DefaultValue == Value;
            }
        }

    }
}
