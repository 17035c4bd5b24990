/*
 * A property item whose value is one key chosen from a dictionary of possible values. It keeps a
 * default for Reset and raises ValueChanged only when the string really changes. It creates a
 * PropertyItemSelectionControl as its editor on first request.
 */
using System.Collections.Generic;
using System.Linq.Expressions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;

namespace ZalvaRo.UI
{
    public class PropertyItemSelection : PropertyItem
    {
        private string value;
        private string defaultValue;

        private Dictionary<string, string> possibleValues;

        /// <summary>
        /// The setter compares strings by value, so assigning the current value raises no event.
        /// </summary>
        public string Value
        {
            get { return value; }
            set
            {
                if (value != this.value)
                {
                    this.value = value;
                    OnValueChanged();
                }
            }
        }

        /// <summary>
        /// Returns the dictionary passed to the constructor itself, not a copy.
        /// </summary>
        public Dictionary<string, string> PossibleValues
        {
            get { return possibleValues; }
        }



        public PropertyItemSelection(string id,
                                     string caption,
                                     string category,
                                     string defaultValue,
                                     Dictionary<string, string> possibleValues,
                                     ValueChangedDelegate valueChanged)
        {
            this.id = id;
            this.caption = caption;
            this.category = category;
            this.defaultValue = defaultValue;
            this.possibleValues = possibleValues;
            // The default is assigned before the caller's handler is attached, so that handler is
            // not called for the initial value.
            this.Value = defaultValue;
            if (valueChanged != null)
            {
                this.ValueChanged += valueChanged;
            }
        }


        /// <summary>
        /// Built on first access and cached in editControl, so every caller shares one editor.
        /// </summary>
        public override Control EditControl
        {
            get
            {
                if (editControl == null)
                {
                    editControl = new PropertyItemSelectionControl(this);
                }

                return editControl;
            }
        }


        public override void Reset()
        {
            Value = defaultValue;
        }


        /// <summary>
        /// Casts the source to PropertyItemSelection and copies only Value, raising ValueChanged if
        /// it differs.
        /// </summary>
        public override void CloneFrom(PropertyItem propertyItem)
        {
            Value = ((PropertyItemSelection)propertyItem).Value;
        }
    }
}
