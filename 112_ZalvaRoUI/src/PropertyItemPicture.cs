/*
 * Holds a picture setting as a string identifier, with a private default and a bound session. It
 * fires change notifications only when the string differs. Its editor is created on first request
 * and cached.
 */
using System.Windows;
using System.Windows.Controls;

namespace ZalvaRo.UI
{
	public class PropertyItemPicture : PropertyItem
	{
		private string value;
		private string defaultValue;
		public string Value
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

		public PropertyItemPicture(string id, string caption, string category, string defaultValue, ValueChangedDelegate valueChanged, DependencyObject sessionObject)
		{
			this.id = id;
			this.caption = caption;
			this.category = category;
			this.defaultValue = defaultValue;
			Value = defaultValue;
			if (valueChanged != null)
				ValueChanged += valueChanged;
			// The picture editor's selector reaches this session through its binding to the item's
			// Session.
			BindSession(sessionObject);
		}

		public override Control EditControl
		{
			get
			{
				if (editControl == null) editControl = new PropertyItemPictureControl(this);
				return editControl;
			}
		}

		public override void Reset()
		{
			Value = defaultValue;
		}

		public override void CloneFrom(PropertyItem propertyItem)
		{
			Value = ((PropertyItemPicture)propertyItem).Value;
		}
	}
}
