/*
 * A property item whose string value is used as a style UID and whose Url is given to its editor.
 * It follows the same default, Reset and change-only notification pattern as the other items. As
 * the last step of construction it calls BindSession with the given session object.
 */
using System.Linq.Expressions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;

namespace ZalvaRo.UI
{
    public class PropertyItemStyle : PropertyItem
    {
        private string value;
        private string defaultValue;

        public string Value
        {
            get { return value; }
            set
            {
                // Compares strings by value; an unchanged value raises no event.
                if (value != this.value)
                {
                    this.value = value;
                    OnValueChanged();
                }
            }
        }

        /// <summary>
        /// Set once in the constructor; PropertyItemStyleControl passes it to its combo box as
        /// URLStyles.
        /// </summary>
        public string Url
        {
            get;
            private set;
        }

        public PropertyItemStyle(string id, string caption, string category, string defaultValue, ValueChangedDelegate valueChanged, DependencyObject sessionObject, string url)
        {
            this.id = id;
            this.caption = caption;
            this.category = category;
            this.defaultValue = defaultValue;
            // Assigned before the handler is attached, so valueChanged is not called for the
            // default.
            this.Value = defaultValue;
            this.Url = url;

            if (valueChanged != null)
            {
                this.ValueChanged += valueChanged;
            }
            // Runs after the value and handler are in place.
            BindSession(sessionObject);
        }


        public override Control EditControl
        {
            get
            {
                if (editControl == null)
                {
                    editControl = new PropertyItemStyleControl(this);
                }

                return editControl;
            }
        }


        public override void Reset()
        {
            Value = defaultValue;
        }


        public override void CloneFrom(PropertyItem propertyItem)
        {
            Value = ((PropertyItemStyle)propertyItem).Value;
        }
    }
}
