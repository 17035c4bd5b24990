using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;

namespace ZalvaRo.UI
{
    /// <summary>
    /// Ein Eigenschaftselement zur Auswahl einer Schriftart.
    /// </summary>
    public class PropertyItemFontSelection : PropertyItem
    {
        /// <summary>
        /// Ruft den Wert des Eigenschaftselements ab oder legt diesen fest.
        /// </summary>
        public string Value
        {
            get { return value; }
            set
            {
                // String comparison by value, so setting the same text again raises no
                // ValueChanged.
                if (value != this.value)
                {
                    this.value = value;
                    this.OnValueChanged();
                }
            }
        }

        /// <summary>
        /// Ruft die Liste der möglichen Werte mit ihren Anzeigenamen ab.
        /// </summary>
        public Dictionary<string, string> PossibleValues
        {
            get { return this.possibleValues; }
        }

        private string value;
        private string defaultValue;
        private Dictionary<string, string> possibleValues;

        /// <summary>
        /// Initialisiert eine neue Instanz der PropertyItemFontSelection-Klasse.
        /// </summary>
        /// <param name="id">Die ID für das Eigenschaftselement.</param>
        /// <param name="caption">Die Bezeichnung des Eigenschaftselements.</param>
        /// <param name="category">Die Kategorie in welche das Eigenschaftselement einsortiert werden soll.</param>
        /// <param name="defaultValue">Der Standardwert.</param>
        /// <param name="possibleValues">Die möglichen Werte mit Anzeigenamen</param>
        /// <param name="valueChanged">Eine Methode welche ausgeführt wird, wenn sich der Wert des Elements ändert.</param>
        public PropertyItemFontSelection(string id, string caption, string category, string defaultValue, Dictionary<string, string> possibleValues, ValueChangedDelegate valueChanged)
        {
            this.id = id;
            this.caption = caption;
            this.category = category;
            this.defaultValue = defaultValue;
            // The dictionary is kept by reference; the edit control reads it once when it is
            // built, so later changes to it do not show in an existing control.
            this.possibleValues = possibleValues;
            // Assigned before the handler is attached, so construction does not notify the caller;
            // a default equal to null leaves the value unchanged and raises nothing.
            this.Value = defaultValue;
            if (valueChanged != null)
                this.ValueChanged += valueChanged;
        }

        /// <summary>
        /// Ruft das Steuerelement ab, welches zur Bearbeitung des Eigenschaftselementes dient.
        /// </summary>
        public override Control EditControl
        {
            get
            {
                // Created once on first access and reused afterwards.
                if (editControl == null)
                    editControl = new PropertyItemFontSelectionControl(this);
                return editControl;
            }
        }

        /// <summary>
        /// Stellt die ursprünglichen Einstellung wieder her.
        /// </summary>
        public override void Reset()
        {
            Value = defaultValue;
        }

        /// <summary>
        /// Kopiert die Eigenschaften eines anderen Eigenschaftselements in diese.
        /// Das andere PropertyItem muss vom selben Typ sein.
        /// </summary>
        /// <param name="propertyItem"></param>
        public override void CloneFrom(PropertyItem propertyItem)
        {
            // Throws on a different item type; only raises ValueChanged when the value actually
            // changes.
            Value = ((PropertyItemFontSelection)propertyItem).Value;
        }
    }
}
