/*
 * Holds one editable link stored as a string, with a default for reset. Setting Value raises the
 * change notification only when the new string differs, and the link editor is created on first
 * request and kept.
 */
using System.Windows;
using System.Windows.Controls;
using ZalvaRo.UI;

namespace NGPluginLayoutFlexRNS
{
	public class PropertyItemLink : PropertyItem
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

		public PropertyItemLink(string id, string caption, string category, string defaultValue, ValueChangedDelegate valueChanged, DependencyObject sessionObject)
		{
			this.id = id;
			this.caption = caption;
			this.category = category;
			DefaultValue = defaultValue;
			// The callback is attached after this first assignment, so the default does not notify
			// the owner.
			Value = defaultValue;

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
				if(editControl == null)
				{
					editControl = new PropertyItemLinkControl(this);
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
			Value = ((PropertyItemLink)propertyItem).Value;
		}
	}
}
