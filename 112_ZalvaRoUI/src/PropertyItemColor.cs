/*
 * Holds a color setting with a default value and raises the base change notification only when the
 * stored color actually differs. The constructor records the default, assigns it as the current
 * value, optionally subscribes a caller callback, then binds to a session object. The editor
 * control is built on first request and reused. Reset and CloneFrom both assign through the Value
 * setter, so they notify only on a real change.
 */
namespace ZalvaRo.UI {
    using System.Windows;
    using System.ComponentModel;
    using System.Windows.Media;
    using System.Windows.Markup;
    using System.Windows.Controls;
    using System.Windows.Media.Animation;
    using System.Windows.Controls.Primitives;


    public class PropertyItemColor : PropertyItem {

        public Color DefaultValue { get; set; }
        Color value;
        /// <summary>
        /// Read by the editor control when it is constructed, so later changes to these two
        /// properties do not reach an existing editor.
        /// </summary>
        public bool AllowTransparent { get; set; }
        public string CaptionTransparent { get; set; }

        public Color Value {
            get {
                return value;
            }
            set {
                // Color equality compares the channel values, so assigning an identical color does
                // nothing.
                if (value != this.value) {
                    this.value = value;
                    OnValueChanged();
                }
            }
        }

        public PropertyItemColor(
                string id,
                string caption,
                string category,
                Color defaultValue,
                ValueChangedDelegate valueChanged,
                DependencyObject sessionObject,
                bool allowTransparent = false,
                string captionTransparent = ""
            ) {

            this.id = id;
            this.caption = caption;
            this.category = category;
            this.DefaultValue = defaultValue;
            this.Value = defaultValue;
            this.AllowTransparent = allowTransparent;
            this.CaptionTransparent = captionTransparent;
            // The callback is added after the initial assignment above, so it is not called for
            // the default value.
            if (valueChanged != null) this.ValueChanged += valueChanged;

            this.BindSession(sessionObject);
        }

        public override Control EditControl {
            get {
                // Created once and cached in editControl, so each call returns the same instance.
                if (editControl == null) {
                    editControl = new PropertyItemColorControl(this);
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
            this.Value = ((PropertyItemColor)propertyItem).Value;
        }
    }
}
