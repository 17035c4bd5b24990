/*
 * Holds a navigation setting as a string, together with a fixed plugin orientation and a bound
 * session. Its editor uses these to list the plugins from that session whose orientation matches.
 * A change fires only when the string differs. The orientation is set once in the constructor and
 * is read-only after that.
 */
using System.Windows;
using System.Windows.Controls;

namespace ZalvaRo.UI
{
	public class PropertyItemNavigation : PropertyItem
	{
		private string value;

		public string DefaultValue;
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

		private NGPluginNavigation.Orientations orientation;
		public NGPluginNavigation.Orientations Orientation
		{
			get
			{
				return orientation;
			}
		}

		public PropertyItemNavigation(string id, string caption, string category, string defaultValue, ValueChangedDelegate valueChanged, DependencyObject sessionObject, NGPluginNavigation.Orientations orientation)
		{
			this.id = id;
			this.caption = caption;
			this.category = category;
			DefaultValue = defaultValue;
			Value = defaultValue;
			this.orientation = orientation;
			if (valueChanged != null)
				ValueChanged += valueChanged;
			// The bound session is what the editor control later reads to reach the navigation
			// controller and its plugins.
			BindSession(sessionObject);
		}

		public override Control EditControl
		{
			get
			{
				if (editControl == null) editControl = new PropertyItemNavigationControl(this);
				return editControl;
			}
		}

		public override void Reset()
		{
			Value = DefaultValue;
		}

		public override void CloneFrom(PropertyItem propertyItem)
		{
			Value = ((PropertyItemNavigation)propertyItem).Value;
		}
	}
}
