using System;
using System.Windows;
using System.Windows.Controls;

namespace ZalvaRo.UI
{
    /// <summary>
    /// Ein Eigenschaftselement zur Auswahl einer Schriftart ohne Webfonts.
    /// </summary>
    public class PropertyItemFontNoWebfonts : PropertyItem
    {
        /// <summary>
        /// Ruft die Standardeinstellung ab oder legt diese fest.
        /// </summary>
        public NGFont DefaultValue { get; set; }

        /// <summary>
        /// NGFont is compared with Equals in the setter, so this field must hold a value that
        /// Equals can be called on before the first assignment.
        /// </summary>
        private NGFont value;

        /// <summary>
        /// Ruft den Wert des Eigenschaftselements ab oder legt diesen fest.
        /// </summary>
        public NGFont Value
        {
            get { return value; }
            set
            {
                // Equals is called on the incoming value, so assigning null here throws instead of
                // raising ValueChanged.
                if (!value.Equals(this.value))
                {
                    this.value = value;
                    this.OnValueChanged();
                }
            }
        }

        /// <summary>
        /// Initialisiert eine neue Instanz der PropertyItemFontNoWebfonts-Klasse.
        /// </summary>
        /// <param name="id">Die ID für das Eigenschaftselement.</param>
        /// <param name="caption">Die Bezeichnung des Eigenschaftselements.</param>
        /// <param name="category">Die Kategorie in welche das Eigenschaftselement einsortiert werden soll.</param>
        /// <param name="defaultValue">Der Standardwert.</param>
        /// <param name="valueChanged">Eine Methode welche ausgeführt wird, wenn sich der Wert des Elements ändert.</param>
        /// <param name="sessionObject">Das Objekt, an dessen Session das Eigenschaftselement gebunden wird.</param>
        public PropertyItemFontNoWebfonts(string id, string caption, string category, NGFont defaultValue, ValueChangedDelegate valueChanged, DependencyObject sessionObject)
        {
            this.id = id;
            this.caption = caption;
            this.category = category;
            DefaultValue = defaultValue;
            // Value is set before the ValueChanged handler is attached, so the initial assignment
            // never reaches the caller's handler.
            Value = defaultValue;
            if (valueChanged != null)
                ValueChanged += valueChanged;

            // The session is bound last, after id, caption, default and value are in place.
            BindSession(sessionObject);
        }

        /// <summary>
        /// Ruft das Steuerelement ab, welches zur Bearbeitung des Eigenschaftselementes dient.
        /// </summary>
        public override Control EditControl
        {
            get
            {
                // The edit control is created lazily once and reused for every later request.
                if (editControl == null)
                    editControl = new PropertyItemFontNoWebfontsControl(this);
                return editControl;
            }
        }

        /// <summary>
        /// Stellt die ursprünglichen Einstellung wieder her.
        /// </summary>
        public override void Reset()
        {
            Value = DefaultValue;
        }

        /// <summary>
        /// Kopiert die Eigenschaften eines anderen Eigenschaftselements in diese.
        /// Das andere PropertyItem muss vom selben Typ sein.
        /// </summary>
        /// <param name="propertyItem"></param>
        public override void CloneFrom(PropertyItem propertyItem)
        {
            // The cast throws if the other item is of a different type; assigning through Value
            // raises ValueChanged only when the font differs.
            Value = ((PropertyItemFontNoWebfonts)propertyItem).Value;
        }
    }
}
