/*
 * Holds a margin setting with a default. A change is announced through the base class only when
 * the new margin is not Equal to the current one. Its edit control is created on first request and
 * cached.
 */
using System;
using System.Windows.Controls;

namespace ZalvaRo.UI
{
	public class PropertyItemMargin : PropertyItem
	{
		private NGMargin value;

		public NGMargin DefaultValue { get; set; }
		public NGMargin Value
		{
			get
			{
				return value;
			}
			set
			{
				if (!value.Equals(this.value))
				{
					this.value = value;
					OnValueChanged();
				}
			}
		}

		public PropertyItemMargin(string id, string caption, string category, NGMargin defaultValue, ValueChangedDelegate valueChanged)
		{
			this.id = id;
			this.caption = caption;
			this.category = category;
			DefaultValue = defaultValue;
			// Assigned through the property, so any change event here comes before valueChanged is
			// attached.
			Value = defaultValue;
			if (valueChanged != null)
				ValueChanged += valueChanged;
		}

		public override Control EditControl
		{
			get
			{
				if (editControl == null) editControl = new PropertyItemMarginControl(this);
				return editControl;
			}
		}

		public override void Reset()
		{
			Value = DefaultValue;
		}

		public override void CloneFrom(PropertyItem propertyItem)
		{
			Value = ((PropertyItemMargin)propertyItem).Value;
		}
	}
}
