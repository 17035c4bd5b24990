/*
 * Lets the user pick a navigation plugin for an item and hosts that plugin's own editor below the
 * choice. The combo box is filled once with the session's loaded plugins whose orientation matches
 * the item's. Selecting a plugin writes its name into the item and swaps the hosted editor. Item
 * changes reselect the matching entry.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;

namespace ZalvaRo.UI
{
	/// <summary>
	/// Logica di interazione per PropertyItemNavigationControl.xaml
	/// </summary>
	public partial class PropertyItemNavigationControl : UserControl, IPropertyItemControl
	{
		PropertyItemNavigation propertyItem;
		/// <summary>
		/// Plugin editors are cached by plugin name, so switching back to a plugin reuses its
		/// element. Entries are never removed.
		/// </summary>
		Dictionary<string, FrameworkElement> editControls = new Dictionary<string, FrameworkElement>();

		public PropertyItemNavigationControl()
		{
			InitializeComponent();
		}

		public PropertyItemNavigationControl(PropertyItemNavigation propertyItem)
			: this()
		{
			this.propertyItem = propertyItem;
			this.textBlockCaption.Text = propertyItem.Caption;

			foreach (IPluginNavigation plugin in propertyItem.Session.NavigationController.LoadedPlugins.Values)
			{
				if (plugin.Orientation == propertyItem.Orientation)
				{
					comboBoxValue.Items.Add(plugin);
				}
			}

			Loaded += (s, e) =>
			{
				Update();
				this.propertyItem.ValueChanged += propertyItem_ValueChanged;
			};

			Unloaded += (s, e) =>
			{
				this.propertyItem.ValueChanged -= propertyItem_ValueChanged;
			};

			Update();
		}

		private void propertyItem_ValueChanged(PropertyItem i)
		{
			Update();
		}

		private void Update()
		{
			// Only the text left of the ',' separator is compared with plugin names.
			string value = NG.LeftOfSeparator(propertyItem.Value, ',');
			foreach (IPluginNavigation item in comboBoxValue.Items)
			{
				if (item.Name == value)
				{
					comboBoxValue.SelectedItem = item;
				}
			}
			// If no name matches, the first entry is selected. That selection raises
			// SelectionChanged, which writes that plugin's name into the item.
			if (comboBoxValue.Items.Count > 0 && comboBoxValue.SelectedIndex == -1)
			{
				comboBoxValue.SelectedIndex = 0;
			}
		}

		private FrameworkElement GetEditControl(string key)
		{
			if (editControls.ContainsKey(key))
				return editControls[key];
			else
			{
				FrameworkElement element = ((IPluginNavigationUI)propertyItem.Session.NavigationController[key]).CreateEditControl(propertyItem);
				editControls[key] = element;
				return element;
			}
		}

		private void buttonReset_Click(object sender, RoutedEventArgs e)
		{
			Reset();
		}

		private void comboBoxValue_SelectionChanged(object sender, SelectionChangedEventArgs e)
		{
			string oldKey = NG.LeftOfSeparator(propertyItem.Value, ',');
			IPluginNavigation pluginNavigation = comboBoxValue.SelectedItem as IPluginNavigation;
			if (pluginNavigation != null)
			{
				if (oldKey != pluginNavigation.Name)
				{
					propertyItem.Value = pluginNavigation.Name;
				}
				// If nothing is selected, oldKey keeps the item's stored plugin name, so that
				// plugin's editor is still the one shown.
				oldKey = pluginNavigation.Name;
			}
			gridEditControl.Children.Clear();
			gridEditControl.Children.Add(GetEditControl(oldKey));
		}

		public void Reset()
		{
			propertyItem.Reset();
		}
	}
}
