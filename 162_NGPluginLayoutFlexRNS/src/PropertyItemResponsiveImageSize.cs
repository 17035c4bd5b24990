/*
 * Holds an NGResponsiveImageSize value with its default, and raises the change notice only when a
 * differing value is assigned. It creates its editor control lazily. Unlike the other items here,
 * its constructor takes no session object and calls no BindSession.
 */
using ZalvaRo.UI;
using System.Windows;

namespace NGPluginLayoutFlexRNS
{
	public class PropertyItemResponsiveImageSize : PropertyItem
	{
		public NGResponsiveImageSize DefaultValue { get; set; }

		NGResponsiveImageSize value;
		public NGResponsiveImageSize Value
		{
			get => value;
			set
			{
				if (!value.Equals(this.value))
				{
					this.value = value;
					OnValueChanged();
				}
			}
		}

		public PropertyItemResponsiveImageSize(string id, string caption, string category, NGResponsiveImageSize defaultValue, ValueChangedDelegate valueChanged)
		{
			this.id = id;
			this.caption = caption;
			this.category = category;
			this.DefaultValue = defaultValue;
			// The default is stored before the callback is attached, so the delegate is not
			// subscribed during this first assignment.
			Value = defaultValue;
			if (valueChanged is not null)
				ValueChanged += valueChanged;
		}
		#region Visual Builder

		public override System.Windows.Controls.Control EditControl
		{
			get
			{
				// The control is created once and then reused on every read.
				if (editControl is null)
					editControl = new PropertyItemResponsiveImageSizeControl(this);

				return editControl;
			}
		}

		#endregion

		public override void Reset()
		{
			Value = DefaultValue;
		}

		public override void CloneFrom(PropertyItem propertyItem)
		{
			// The cast throws InvalidCastException for another item type.
			Value = ((PropertyItemResponsiveImageSize)propertyItem).Value;
		}
	}
}
