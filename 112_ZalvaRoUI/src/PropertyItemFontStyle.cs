/*
 * Holds an NGFontStyle setting with a default and raises change notification only when
 * NGFontStyle.Equals reports a difference. The constructor assigns the default before adding the
 * optional callback, then binds the session. The editor control is built on first request and
 * reused. Reset and CloneFrom go through the same setter, so both notify only on real change.
 */
namespace ZalvaRo.UI {
    using System;
    using System.Windows;
    using System.ComponentModel;
    using System.Windows.Markup;
    using System.Windows.Controls;
    using System.Windows.Media.Animation;
    using System.Windows.Controls.Primitives;


    public class PropertyItemFontStyle : PropertyItem {

        public NGFontStyle DefaultValue { get; set; }
        NGFontStyle value;

        public NGFontStyle Value {
            get {
                return value;
            }
            set {
                // Equality comes from NGFontStyle.Equals, so an equal style assigned again raises
                // nothing.
                if (!value.Equals(this.value)) {
                    this.value = value;
                    OnValueChanged();
                }
            }
        }

        public PropertyItemFontStyle(
                string id,
                string caption,
                string category,
                NGFontStyle defaultValue,
                ValueChangedDelegate valueChanged,
                DependencyObject sessionObject
            ) {

            this.id = id;
            this.caption = caption;
            this.category = category;
            this.DefaultValue = defaultValue;
            this.Value = defaultValue;
            // The callback is added after the default is assigned, so it is not invoked for it.
            if (valueChanged != null) this.ValueChanged += valueChanged;

            this.BindSession(sessionObject);
        }

        public override Control EditControl {
            get {
                if (editControl == null) {
                    editControl = new PropertyItemFontStyleControl(this);
                }
                return editControl;
            }
        }
        public override void Reset() {
            this.Value = this.DefaultValue;
        }

        public override void CloneFrom(PropertyItem propertyItem) {
            // The cast throws InvalidCastException if the source item is not a
            // PropertyItemFontStyle.
            this.Value = ((PropertyItemFontStyle)propertyItem).Value;
        }
    }
}
