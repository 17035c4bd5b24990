/*
 * Holds one editable plain string with a default for reset, and unlike the link and HTML items it
 * takes no session object. Setting Value raises the change notification only when the new string
 * differs, and the text editor is created on first request and kept.
 */
using System.Windows.Controls;
using ZalvaRo.UI;

namespace NGPluginLayoutFlexRNS
{
	public class PropertyItemString : PropertyItem
	{
		private string value;

		public string DefaultValue { get; set; }
		public string Value
		{
			get { return value; }
			set
			{
				if(!value.Equals(this.value))
				{
					this.value = value;
					OnValueChanged();
				}
			}
		}

		public PropertyItemString(string id, string caption, string category, string defaultValue, ValueChangedDelegate valueChanged)
		{
			this.id = id;
			this.caption = caption;
			this.category = category;
			DefaultValue = defaultValue;
			// The callback is attached after this assignment, so the default does not notify the
			// owner.
			Value = defaultValue;

			if(valueChanged != null)
			{
				ValueChanged += valueChanged;
			}
		}

		public override Control EditControl
		{
			get
			{
				if(editControl == null)
				{
					editControl = new PropertyItemStringControl(this);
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
			// Casts the source, so another PropertyItem type throws InvalidCastException.
			Value = ((PropertyItemString)propertyItem).Value;
		}
	}
}
