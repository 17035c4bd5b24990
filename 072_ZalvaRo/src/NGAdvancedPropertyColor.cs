/*
 * Holds a WPF Color advanced-property value. Its text form is a web-colour string, and it is
 * compared with the definition's default by Color equality.
 */
#region Using directives

using System.Windows.Media;

#endregion

namespace ZalvaRo
{
    public class NGAdvancedPropertyColor : NGAdvancedProperty
    {
        private Color value;
        public Color Value
        {
            get { return value; }
            set
            {
                if (this.value != value)
                {
                    this.value = value;
                    OnPropertyChanged("Value");
                }
            }
        }

        public NGAdvancedPropertyColor(NGAdvancedPropertyDefinitionColor definition, string category, string valueAsString)
            : base(definition, category)
        {
            // A null string takes the definition's default. Otherwise the string is converted
            // through ConvertWebColorToRGB.
            if (valueAsString == null)
                this.Value = definition.DefaultValue;
            else
                this.ValueAsString = valueAsString;
        }

        public override void ResetToDefault()
        {
            this.Value = ((NGAdvancedPropertyDefinitionColor)base.Definition).DefaultValue;
        }

        public override string ValueAsString
        {
            get { return NGColor.ConvertRGBToWebColor(this.Value); }
            // Colors.White is passed as the second argument, the same colour the definition's
            // constructor uses as its default. The resulting notification is raised under "Value",
            // not "ValueAsString".
            set { this.Value = NGColor.ConvertWebColorToRGB(value, Colors.White); }
        }

        public override bool HasDefaultValue
        {
            get { return ((NGAdvancedPropertyDefinitionColor)base.Definition).DefaultValue == Value; }
        }
    }
}
