/*
 * Holds an integer setting with a default, an allowed range and a unit label, and raises the base
 * class's change notification only when a new value differs from the stored one. Its edit control
 * is built on first request and then reused.
 */
using System.Windows.Controls;

namespace ZalvaRo.UI
{
	public class PropertyItemInt : PropertyItem
	{
		private int value;
		public int DefaultValue;
		public int Value
		{
			get
			{
				return value;
			}
			set
			{
				if (value != this.value)
				{
					this.value = value;
					OnValueChanged();
				}
			}
		}

		public int MinValue { get; set; }
		public int MaxValue { get; set; }
		public string Unit { get; set; }

		public PropertyItemInt(string id, string caption, string category, int defaultValue, ValueChangedDelegate valueChanged)
		{
			this.id = id;
			this.caption = caption;
			this.category = category;
			DefaultValue = defaultValue;
			// Value is set through the property before valueChanged is attached, so the handler
			// passed in does not see the initial assignment.
			Value = defaultValue;
			if (valueChanged != null)
				ValueChanged += valueChanged;
			MinValue = int.MinValue;
			MaxValue = int.MaxValue;
			Unit = "";
		}

		public override Control EditControl
		{
			get
			{
				if (editControl == null) editControl = new PropertyItemIntControl(this);
				return editControl;
			}
		}

		public override void Reset()
		{
			Value = DefaultValue;
		}

		public override void CloneFrom(PropertyItem propertyItem)
		{
			Value = ((PropertyItemInt)propertyItem).Value;
		}
	}
}
