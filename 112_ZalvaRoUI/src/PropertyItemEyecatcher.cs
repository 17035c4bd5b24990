/*
 * Holds a string setting with a default and raises change notification only when the text differs.
 * The matching editor control reads the part left of a comma as a plugin name. As in the other
 * property items, the constructor assigns the default before adding the optional callback and then
 * binds the session. The editor control is created lazily and cached.
 */
namespace ZalvaRo.UI {
    using System.Windows;
    using System.ComponentModel;
    using System.Windows.Markup;
    using System.Windows.Controls;
    using System.Windows.Media.Animation;
    using System.Windows.Controls.Primitives;


    public class PropertyItemEyecatcher : PropertyItem {

        public string DefaultValue;
        public int CurrentWidth;

        string value;
        public string Value {
            get {
                return value;
            }
            set {
                // String comparison is by content, and a null compared with null counts as no
                // change.
                if (value != this.value) {
                    this.value = value;
                    OnValueChanged();
                }
            }
        }

        public PropertyItemEyecatcher(
                string id,
                string caption,
                string category,
                string defaultValue,
                ValueChangedDelegate valueChanged,
                DependencyObject sessionObject
            ) {

            this.id = id;
            this.caption = caption;
            this.category = category;
            this.DefaultValue = defaultValue;
            this.Value = defaultValue;
            // Subscribed after the initial assignment, so the callback does not fire for the
            // default value.
            if (valueChanged != null) this.ValueChanged += valueChanged;

            this.BindSession(sessionObject);
        }

        public override Control EditControl {
            get {
                if (editControl == null) {
                    editControl = new PropertyItemEyecatcherControl(this);
                }
                return editControl;
            }
        }
        public override void Reset() {
            this.Value = this.DefaultValue;
        }

        public override void CloneFrom(PropertyItem propertyItem) {
            // Throws InvalidCastException when given a different PropertyItem subtype.
            this.Value = ((PropertyItemEyecatcher)propertyItem).Value;
        }
    }
}
