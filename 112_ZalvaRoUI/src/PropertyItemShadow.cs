/*
 * A property item holding an NGShadow, with a settable DefaultValue that Reset uses. It raises
 * ValueChanged only when the new shadow is not Equal to the current one. It creates a
 * PropertyItemShadowControl as its editor on first request.
 */
using System;
using System.Linq.Expressions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;

namespace ZalvaRo.UI
{
    public class PropertyItemShadow : PropertyItem
    {
        private NGShadow value;

        /// <summary>
        /// Reset reads this at call time, so a later assignment changes what Reset restores.
        /// </summary>
        public NGShadow DefaultValue
        {
            get;
            set;
        }

        public NGShadow Value
        {
            get
            {
                return value;
            }
            set
            {
                // Equals is called on the incoming value, so a distinct but equal shadow raises no
                // event.
                if (!value.Equals(this.value))
                {
                    this.value = value;
                    OnValueChanged();
                }
            }
        }


        public PropertyItemShadow(string id,
                                   string caption,
                                   string category,
                                   NGShadow defaultValue,
                                   ValueChangedDelegate valueChanged)
        {
            this.id = id;
            this.caption = caption;
            this.category = category;
            this.DefaultValue = defaultValue;
            // Assigned before the caller's handler is attached, so that handler does not see the
            // initial value.
            this.Value = defaultValue;
            if (valueChanged != null)
            {
                this.ValueChanged += valueChanged;
            }
        }


        /// <summary>
        /// Created once and cached in editControl.
        /// </summary>
        public override Control EditControl
        {
            get
            {
                if (editControl == null)
                {
                    editControl = new PropertyItemShadowControl(this);
                }

                return editControl;
            }
        }


        public override void Reset()
        {
            Value = DefaultValue;
        }


        /// <summary>
        /// Requires a PropertyItemShadow source; only Value is copied, not DefaultValue.
        /// </summary>
        public override void CloneFrom(PropertyItem propertyItem)
        {
            Value = ((PropertyItemShadow)propertyItem).Value;
        }
    }
}
