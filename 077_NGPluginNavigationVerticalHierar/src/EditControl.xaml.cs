/*
 * Edits one navigation property value through a set of WPF controls. The constructor fills the
 * level list, subscribes to the property's ValueChanged event and calls Update. Update parses the
 * property string into currentValue and pushes each field into its control. Each control handler
 * copies one field back into currentValue and writes the whole serialized string to
 * PropertyItem.Value. The inequality guards in the handlers stop a loop when Update sets a control
 * and that control raises its change event.
 */
using ZalvaRo.UI;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace NGPluginNavigationVerticalHierarchicalNS
{
	public partial class EditControl : UserControl
	{
		public PropertyItemNavigation PropertyItem { get; private set; }
		/// <summary>
		/// Starts from defaults: the ID alone splits into one field, not twelve, so the struct
		/// constructor falls back to its default values.
		/// </summary>
		private NGValueVerticalHierarchical currentValue = new NGValueVerticalHierarchical(NGPluginNavigationVerticalHierarchical.ID);

		public EditControl()
		{
			InitializeComponent();
			// Adds entries for levels 1 to 10, so index i holds level i + 1; Update and
			// comboBoxLevel_SelectionChanged both rely on this offset.
			for (int i = 1; i <= 10; i++)
			{
				comboBoxLevel.Items.Add(string.Format((string)FindResource("level"), i));
			}
		}

		public EditControl(PropertyItemNavigation propertyItem) : this()
		{
			PropertyItem = propertyItem;
			// Keeps the controls in step when the value is changed from outside this control.
			propertyItem.ValueChanged += new PropertyItem.ValueChangedDelegate(propertyItem_ValueChanged);
			Update();
		}

		private void Update()
		{
			// A value that does not start with the plugin ID belongs to another navigation style,
			// so it is ignored and the controls keep their current state.
			if (PropertyItem.Value.StartsWith(NGPluginNavigationVerticalHierarchical.ID))
			{
				currentValue = new NGValueVerticalHierarchical(PropertyItem.Value);
				colorSelectorText.SelectedColor = currentValue.ColorText;
				colorSelectorTextHover.SelectedColor = currentValue.ColorTextHover;
				colorSelectorTextActive.SelectedColor = currentValue.ColorTextActive;
				comboBoxFontFamily.SelectedFontFamily = currentValue.FontFamily;
				comboBoxFontSize.SelectedFontSize = currentValue.FontSize;
				checkBoxBold.IsChecked = currentValue.Bold;
				checkBoxItalic.IsChecked = currentValue.Italic;
				checkBoxUppercase.IsChecked = currentValue.Uppercase;
				comboBoxBullet.SelectedUID = currentValue.Bullet;
				// Maps Level to a list index, so Level 3 selects index 2. A level outside 1..10,
				// such as 0 or 11, shows the first entry.
				if (currentValue.Level >= 1 && currentValue.Level <= 10)
				{
					comboBoxLevel.SelectedIndex = currentValue.Level - 1;
				}
				else
				{
					comboBoxLevel.SelectedIndex = 0;
				}
				editorMargin.SelectedMargin = currentValue.Margin;
			}
		}

		private void propertyItem_ValueChanged(PropertyItem changedItem)
		{
			Update();
		}

		private void colorSelectorText_ColorChanged(Color color)
		{
			if (currentValue.ColorText != colorSelectorText.SelectedColor)
			{
				currentValue.ColorText = colorSelectorText.SelectedColor;
				// Every handler here writes the full twelve-field string, not just the changed
				// field, so PropertyItem.Value stays a complete value.
				PropertyItem.Value = currentValue.ToString();
			}
		}

		private void comboBoxFontFamily_SelectionChanged(object sender, SelectionChangedEventArgs e)
		{
			if (currentValue.FontFamily != comboBoxFontFamily.SelectedFontFamily)
			{
				currentValue.FontFamily = comboBoxFontFamily.SelectedFontFamily;
				PropertyItem.Value = currentValue.ToString();
			}
		}

		private void comboBoxFontSize_SelectionChanged(object sender, SelectionChangedEventArgs e)
		{
			if (currentValue.FontSize != comboBoxFontSize.SelectedFontSize)
			{
				currentValue.FontSize = comboBoxFontSize.SelectedFontSize;
				PropertyItem.Value = currentValue.ToString();
			}
		}

		private void checkBoxBold_Click(object sender, RoutedEventArgs e)
		{
			// IsChecked is nullable, and comparing it with true treats an indeterminate state as
			// unchecked.
			if (currentValue.Bold != (checkBoxBold.IsChecked == true))
			{
				currentValue.Bold = (checkBoxBold.IsChecked == true);
				PropertyItem.Value = currentValue.ToString();
			}
		}

		private void checkBoxItalic_Click(object sender, RoutedEventArgs e)
		{
			if (currentValue.Italic != (checkBoxItalic.IsChecked == true))
			{
				currentValue.Italic = (checkBoxItalic.IsChecked == true);
				PropertyItem.Value = currentValue.ToString();
			}
		}

		private void checkBoxUppercase_Click(object sender, RoutedEventArgs e)
		{
			if (currentValue.Uppercase != (checkBoxUppercase.IsChecked == true))
			{
				currentValue.Uppercase = (checkBoxUppercase.IsChecked == true);
				PropertyItem.Value = currentValue.ToString();
			}
		}

		private void colorSelectorTextHover_ColorChanged(Color color)
		{
			if (currentValue.ColorTextHover != colorSelectorTextHover.SelectedColor)
			{
				currentValue.ColorTextHover = colorSelectorTextHover.SelectedColor;
				PropertyItem.Value = currentValue.ToString();
			}
		}

		private void comboBoxBullet_SelectionChanged(object sender, SelectionChangedEventArgs e)
		{
			if (currentValue.Bullet != comboBoxBullet.SelectedUID)
			{
				currentValue.Bullet = comboBoxBullet.SelectedUID;
				PropertyItem.Value = currentValue.ToString();
			}
		}

		private void comboBoxLevel_SelectionChanged(object sender, SelectionChangedEventArgs e)
		{
			// Adding one to the index converts it back to the level number stored in the value, so
			// index 0 becomes level 1.
			if (currentValue.Level != comboBoxLevel.SelectedIndex + 1)
			{
				currentValue.Level = comboBoxLevel.SelectedIndex + 1;
				PropertyItem.Value = currentValue.ToString();
			}
		}

		private void editorMargin_PropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			// Only SelectedMargin changes matter here; other property names raised by the margin
			// editor are ignored.
			if (e.PropertyName == "SelectedMargin")
			{
				if (!currentValue.Margin.Equals(editorMargin.SelectedMargin))
				{
					currentValue.Margin = editorMargin.SelectedMargin;
					PropertyItem.Value = currentValue.ToString();
				}
			}
		}

		private void colorSelectorTextActive_ColorChanged(Color color)
		{
			if (currentValue.ColorTextActive != colorSelectorTextActive.SelectedColor)
			{
				currentValue.ColorTextActive = colorSelectorTextActive.SelectedColor;
				PropertyItem.Value = currentValue.ToString();
			}
		}
	}
}
