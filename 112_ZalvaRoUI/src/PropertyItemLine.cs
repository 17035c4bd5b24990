/*
 * Holds an NGLine setting with a default and raises change notification only when NGLine.Equals
 * reports a difference. Unlike the other property items, this constructor binds the session before
 * it adds the optional callback. The default is still assigned first, so the callback never sees
 * it. The editor control is created on first request and cached.
 */
namespace ZalvaRo.UI {
    using System;
    using System.Windows;
    using System.ComponentModel;
    using System.Windows.Markup;
    using System.Windows.Controls;
    using System.Windows.Media.Animation;
    using System.Windows.Controls.Primitives;


    public class PropertyItemLine : PropertyItem {        

        public NGLine DefaultValue { get; set; }
        NGLine value;

        public NGLine Value {
            get {
                return value;
            }
            set {
                // The change test uses NGLine.Equals rather than identity, so an equal line
                // assigned again raises nothing.
                if (!value.Equals(this.value)) {
                    this.value = value;
                    OnValueChanged();
                }
            }
        }

        public PropertyItemLine(
                string id,
                string caption,
                string category,
                NGLine defaultValue,
                ValueChangedDelegate valueChanged,
                DependencyObject sessionObject
            ) {

            this.id = id;
            this.caption = caption;
            this.category = category;
            this.DefaultValue = defaultValue;
            this.Value = defaultValue;

            this.BindSession(sessionObject);

            // Added last, after BindSession, so the callback does not fire for anything done
            // earlier in the constructor.
            if (valueChanged != null) this.ValueChanged += valueChanged;
        }

        public override Control EditControl {
            get {
                if (editControl == null) {
                    // Built once and kept in editControl, so each later call returns the same
                    // editor.
                    editControl = new PropertyItemLineControl(this);
                }
                return editControl;
            }
        }
        public override void Reset() {
            this.Value = this.DefaultValue;
        }

        public override void CloneFrom(PropertyItem propertyItem) {
            // The cast throws InvalidCastException if the source is a different PropertyItem
            // subtype.
            this.Value = ((PropertyItemLine)propertyItem).Value;
        }
    }
}
