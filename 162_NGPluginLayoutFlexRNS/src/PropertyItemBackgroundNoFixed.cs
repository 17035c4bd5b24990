/*
 * Holds one editable background value for a property list, together with a default for reset and
 * flags that tell the editor whether transparent and stretched backgrounds may be chosen. Setting
 * Value raises the change notification only when the new value differs from the stored one. The
 * edit control is created on first request and reused after that.
 */
using System.Windows;
using System.Windows.Controls;
using ZalvaRo;
using ZalvaRo.UI;

namespace NGPluginLayoutFlexRNS
{
	public class PropertyItemBackgroundNoFixed : PropertyItem
	{
		private NGBackground value;

		public static readonly DependencyProperty AllowTransparentProperty = DependencyProperty.Register("AllowTransparent", typeof(bool), typeof(PropertyItemBackgroundNoFixed), new UIPropertyMetadata(false));
		public static readonly DependencyProperty AllowStretchProperty = DependencyProperty.Register("AllowStretch", typeof(bool), typeof(PropertyItemBackgroundNoFixed), new UIPropertyMetadata(false));

		public NGBackground DefaultValue { get; set; }
		public NGBackground Value
		{
			get { return value; }
			set
			{
				// An equal value is ignored, so assigning the same background again raises no
				// change event.
				if(!value.Equals(this.value))
				{
					this.value = value;
					OnValueChanged();
				}
			}
		}

		public bool AllowTransparent
		{
			get { return (bool)GetValue(AllowTransparentProperty); }
			set { SetValue(AllowTransparentProperty, value); }
		}

		public bool AllowStretch
		{
			get { return (bool)GetValue(AllowStretchProperty); }
			set { SetValue(AllowStretchProperty, value); }
		}

		public PropertyItemBackgroundNoFixed(string id, string caption, string category, NGBackground defaultValue, ValueChangedDelegate valueChanged, DependencyObject sessionObject, bool allowTransparent, bool allowStretch)
		{
			this.id = id;
			this.caption = caption;
			this.category = category;
			DefaultValue = defaultValue;
			// The valueChanged callback is attached only after this first assignment, so the owner
			// is not called for the default.
			Value = defaultValue;
			AllowTransparent = allowTransparent;
			AllowStretch = allowStretch;

			BindSession(sessionObject);

			if(valueChanged != null)
			{
				ValueChanged += valueChanged;
			}
		}

		public override Control EditControl
		{
			get
			{
				// Created once and cached, so every request returns the same editor instance.
				if(editControl == null)
				{
					editControl = new PropertyItemBackgroundNoFixedControl(this);
				}

				return editControl;
			}
		}

		public override void Reset()
		{
			Value = DefaultValue;
		}

		public override void CloneFrom(PropertyItem propertyItem)
		{
			// Casts the source, so a different PropertyItem type throws InvalidCastException;
			// going through Value raises a change only if the value differs.
			Value = ((PropertyItemBackgroundNoFixed)propertyItem).Value;
		}
	}
}
