/*
 * Holds a true/false setting with its default and creates one PropertyItemBooleanControl, reused
 * on later calls, to edit it. Reset and CloneFrom go through Value, so they raise ValueChanged
 * only when the value actually changes.
 */
using System.Windows.Controls;

namespace ZalvaRo.UI
{
	public class PropertyItemBoolean : PropertyItem
	{
		bool value, defaultValue;

		public bool Value
		{
			get { return (value); }
			set
			{
				if (value != this.value)
				{
					this.value = value;
					OnValueChanged();
				}
			}
		}

		public PropertyItemBoolean(string id, string caption, string category, bool defaultValue, PropertyItem.ValueChangedDelegate valueChanged)
		{
			this.id = id;
			this.caption = caption;
			this.category = category;
			this.defaultValue = defaultValue;
			// Runs before the callback is added, so the caller is not notified of the initial
			// value.
			this.Value = defaultValue;
			
			if (valueChanged != null)
				this.ValueChanged += valueChanged;
		}

		public override Control EditControl
		{
			get
			{
				if (editControl == null)
					editControl = new PropertyItemBooleanControl(this);

				return (editControl);
			}
		}

		public override void Reset()
		{
			Value = defaultValue;
		}

		public override void CloneFrom(PropertyItem propertyItem)
		{
			Value =  ((PropertyItemBoolean)propertyItem).Value;
		}
	}
}
