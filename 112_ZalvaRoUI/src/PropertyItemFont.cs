/*
 * Holds an NGFont setting with a default and decides whether it changed through NGFont.Equals, so
 * equal fonts raise no notification. The constructor assigns the default before adding the
 * optional callback, then binds the session. The editor control is created lazily and cached.
 * Through IApplyFontFamily, callers can swap just the font family: a new NGFont is derived from
 * the current one and passed through the same setter.
 */
namespace ZalvaRo.UI {
    using System;
    using System.Windows;
    using System.ComponentModel;
    using System.Windows.Markup;
    using System.Windows.Controls;
    using System.Windows.Media.Animation;
    using System.Windows.Controls.Primitives;


    public class PropertyItemFont : PropertyItem, IApplyFontFamily {

        public NGFont DefaultValue { get; set; }
        NGFont value;

        public NGFont Value {
            get {
                return value;
            }
            set {
                // The change test uses NGFont.Equals rather than reference identity.
                if (!value.Equals(this.value)) {
                    this.value = value;
                    OnValueChanged();
                }
            }
        }

        public PropertyItemFont(
                string id,
                string caption,
                string category,
                NGFont defaultValue,
                ValueChangedDelegate valueChanged,
                DependencyObject sessionObject
            ) {

            this.id = id;
            this.caption = caption;
            this.category = category;
            this.DefaultValue = defaultValue;
            this.Value = defaultValue;
            // The callback is added after the default is assigned, so it does not see that first
            // assignment.
            if (valueChanged != null) this.ValueChanged += valueChanged;

            this.BindSession(sessionObject);
        }

        public override Control EditControl {
            get {
                if (editControl == null) {
                    editControl = new PropertyItemFontControl(this);
                }
                return editControl;
            }
        }
        public override void Reset() {
            this.Value = this.DefaultValue;
        }

        public override void CloneFrom(PropertyItem propertyItem) {
            // Throws InvalidCastException for any other PropertyItem subtype.
            this.Value = ((PropertyItemFont)propertyItem).Value;
        }

        public void ApplyFontFamily(string fontFamily) {
            // Notifies only if the derived font differs from the current one.
            this.Value = Value.ApplyFontFamily(fontFamily);
        }

    }
}
