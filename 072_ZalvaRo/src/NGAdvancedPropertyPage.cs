/*
 * Holds a page advanced-property value as a string. The text form is the value itself, and the
 * default check uses ordinal string equality against the definition.
 */
#region Using directives


#endregion

namespace ZalvaRo
{
    public class NGAdvancedPropertyPage : NGAdvancedProperty
    {
        private string value;
        public string Value
        {
            get { return value; }
            set
            {
                // Ordinal, case-sensitive comparison decides whether "Value" is raised.
                if (this.value != value)
                {
                    this.value = value;
                    OnPropertyChanged("Value");
                }
            }
        }

        public NGAdvancedPropertyPage(NGAdvancedPropertyDefinitionPage definition, string category, string valueAsString)
            : base(definition, category)
        {
            // Only null falls back to the definition's default; an empty string is kept as the
            // value.
            if (valueAsString == null)
                this.Value = definition.DefaultValue;
            else
                this.ValueAsString = valueAsString;
        }

        public override void ResetToDefault()
        {
            this.Value = ((NGAdvancedPropertyDefinitionPage)base.Definition).DefaultValue;
        }

        public override string ValueAsString
        {
            get { return this.Value; }
            // Passes the text through untouched, so the notification raised is for "Value".
            set { this.Value = value; }
        }

        public override bool HasDefaultValue
        {
            get
            {
                return ((NGAdvancedPropertyDefinitionPage)base.Definition).DefaultValue == Value;
            }
        }
    }
}
