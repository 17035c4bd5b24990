/*
 * Defines the common base for a typed advanced-property value. Each instance pairs a definition
 * object with a category string and exposes its value as text through ValueAsString. The static
 * Create factory picks the concrete value class by testing the definition's runtime type. Concrete
 * classes take the raw string in their constructors and fall back to the definition's default when
 * it is null. They report changes through the INotifyPropertyChanged event raised by
 * OnPropertyChanged.
 */
using System.ComponentModel;

namespace ZalvaRo
{
    public abstract class NGAdvancedProperty : INotifyPropertyChanged
    {
        /// <summary>
        /// Set once by the constructor. Subclasses cast it back to their own definition type in
        /// ResetToDefault and HasDefaultValue, so its type must match the subclass.
        /// </summary>
        public NGAdvancedPropertyDefinition Definition { get; private set; }
        public string Category { get; private set; }

        public NGAdvancedProperty(NGAdvancedPropertyDefinition definition, string category)
        {
            this.Definition = definition;
            this.Category = category;
        }

        /// <summary>
        /// Tests the definition against each listed definition type from top to bottom, and the
        /// first match wins. The category and valueAsString are passed through unchanged, and a
        /// null valueAsString makes the new property take the definition's default. Any other
        /// definition type, NGAdvancedPropertyDefinitionNone included, ends in
        /// NotImplementedException.
        /// </summary>
        public static NGAdvancedProperty Create(NGAdvancedPropertyDefinition definition, string category, string valueAsString)
        {
            if (definition is NGAdvancedPropertyDefinitionString)
                return new NGAdvancedPropertyString((NGAdvancedPropertyDefinitionString)definition, category, valueAsString);
            if (definition is NGAdvancedPropertyDefinitionInt)
                return new NGAdvancedPropertyInt((NGAdvancedPropertyDefinitionInt)definition, category, valueAsString);
            if (definition is NGAdvancedPropertyDefinitionFloat)
                return new NGAdvancedPropertyFloat((NGAdvancedPropertyDefinitionFloat)definition, category, valueAsString);
            if (definition is NGAdvancedPropertyDefinitionBool)
                return new NGAdvancedPropertyBool((NGAdvancedPropertyDefinitionBool)definition, category, valueAsString);
            if (definition is NGAdvancedPropertyDefinitionSelect)
                return new NGAdvancedPropertySelect((NGAdvancedPropertyDefinitionSelect)definition, category, valueAsString);
            if (definition is NGAdvancedPropertyDefinitionColor)
                return new NGAdvancedPropertyColor((NGAdvancedPropertyDefinitionColor)definition, category, valueAsString);
            if (definition is NGAdvancedPropertyDefinitionPicture)
                return new NGAdvancedPropertyPicture((NGAdvancedPropertyDefinitionPicture)definition, category, valueAsString);
            if (definition is NGAdvancedPropertyDefinitionDownload)
                return new NGAdvancedPropertyDownload((NGAdvancedPropertyDefinitionDownload)definition, category, valueAsString);
            if (definition is NGAdvancedPropertyDefinitionPage)
                return new NGAdvancedPropertyPage((NGAdvancedPropertyDefinitionPage)definition, category, valueAsString);
            if (definition is NGAdvancedPropertyDefinitionTopic)
                return new NGAdvancedPropertyTopic((NGAdvancedPropertyDefinitionTopic)definition, category, valueAsString);
            throw new System.NotImplementedException();
        }

        public abstract void ResetToDefault();
        public abstract bool HasDefaultValue { get; }
        public abstract string ValueAsString { get; set; }

        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Raises PropertyChanged only when a handler is attached. The subclasses shown call it
        /// from their Value setters with the name "Value".
        /// </summary>
        protected void OnPropertyChanged(string propertyName)
        {
            if (this.PropertyChanged != null)
                this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
