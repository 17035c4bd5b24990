/*
 * Holds the chosen entry of a select advanced property as a string. ValueAsString reads and writes
 * it unchanged, and HasDefaultValue compares it with the definition's default.
 */
#region Using directives


#endregion

namespace ZalvaRo
{
    public class NGAdvancedPropertySelect : NGAdvancedProperty
    {
        private string value;
        public string Value
        {
            get { return this.value; }
            set
            {
                // Accepts any string; nothing here checks it against the definition's Values list.
                // The change is raised as "Value" only when the string differs ordinally.
                if (this.value != value)
                {
                    this.value = value;
                    OnPropertyChanged("Value");
                }
            }
        }

        public NGAdvancedPropertySelect(NGAdvancedPropertyDefinitionSelect definition, string category, string valueAsString)
            : base(definition, category)
        {
            // Only null selects the definition's default; any other string is stored as given.
            if (valueAsString == null)
                this.Value = definition.DefaultValue;
            else
                this.ValueAsString = valueAsString;
        }

        public override void ResetToDefault()
        {
            this.Value = ((NGAdvancedPropertyDefinitionSelect)base.Definition).DefaultValue;
        }

        public override string ValueAsString
        {
            get { return this.Value; }
            set { this.Value = value; }
        }

        public override bool HasDefaultValue
        {
            get
            {
                // Ordinal, case-sensitive comparison with the definition's DefaultValue.
                return ((NGAdvancedPropertyDefinitionSelect)base.Definition).DefaultValue == Value;
            }
        }
    }
}
