/*
 * Holds a paragraph margin setting made of a top and a bottom value, with a default. It raises
 * change notifications only when the new value is not Equal to the stored one. Its edit control is
 * built once, on first request.
 */
using System;
using System.Windows.Controls;

namespace ZalvaRo.UI
{
	public class PropertyItemParagraphMargin : PropertyItem
	{
		private NGParagraphMargin value;

		public NGParagraphMargin DefaultValue { get; set; }
		public NGParagraphMargin Value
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

		public PropertyItemParagraphMargin(string id, string caption, string category, NGParagraphMargin defaultValue, ValueChangedDelegate valueChanged)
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
				if (editControl == null) editControl = new PropertyItemParagraphMarginControl(this);
				return editControl;
			}
		}

		public override void Reset()
		{
			Value = DefaultValue;
		}

		public override void CloneFrom(PropertyItem propertyItem)
		{
			Value = ((PropertyItemParagraphMargin)propertyItem).Value;
		}
	}
}
