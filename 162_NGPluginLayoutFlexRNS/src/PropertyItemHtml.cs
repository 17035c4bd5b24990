/*
 * Holds one editable string value that is edited in a separate HTML window, with a default for
 * reset. Setting Value raises the change notification only when the new string differs. The edit
 * control is created on first request and kept.
 */
using System.Windows;
using System.Windows.Controls;
using ZalvaRo.UI;

namespace NGPluginLayoutFlexRNS
{
	public class PropertyItemHtml : PropertyItem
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

		public PropertyItemHtml(string id, string caption, string category, string defaultValue, ValueChangedDelegate valueChanged, DependencyObject sessionObject)
		{
			this.id = id;
			this.caption = caption;
			this.category = category;
			DefaultValue = defaultValue;
			// The callback is attached after this assignment, so the owner is not notified of the
			// default.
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
					editControl = new PropertyItemHtmlControl(this);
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
			Value = ((PropertyItemHtml)propertyItem).Value;
		}
	}
}
