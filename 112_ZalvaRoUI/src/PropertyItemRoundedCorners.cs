/*
 * Holds a rounded-corners setting with a private default. It raises change notifications only when
 * the new value is not Equal to the current one, and it creates its edit control once, on first
 * request.
 */
using System;
using System.Windows.Controls;

namespace ZalvaRo.UI
{
	public class PropertyItemRoundedCorners : PropertyItem
	{
		private NGRoundedCorners value, defaultValue;
		public NGRoundedCorners Value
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

		public PropertyItemRoundedCorners(string id, string caption, string category, NGRoundedCorners defaultValue, ValueChangedDelegate valueChanged)
		{
			this.id = id;
			this.caption = caption;
			this.category = category;
			this.defaultValue = defaultValue;
			// Assigned through the property, so any change event may fire before valueChanged is
			// attached below.
			Value = defaultValue;
			if (valueChanged != null)
				ValueChanged += valueChanged;
		}

		public override Control EditControl
		{
			get
			{
				if (editControl == null) editControl = new PropertyItemRoundedCornersControl(this);
				return editControl;
			}
		}

		public override void Reset()
		{
			Value = defaultValue;
		}

		public override void CloneFrom(PropertyItem propertyItem)
		{
			Value = ((PropertyItemRoundedCorners)propertyItem).Value;
		}
	}
}
