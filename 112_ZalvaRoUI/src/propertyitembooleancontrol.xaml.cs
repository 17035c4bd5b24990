/*
 * Shows a PropertyItemBoolean as a captioned check box. Clicks write the item's Value, and the
 * item's ValueChanged, listened to only while the control is loaded, moves the check box back to
 * the stored value.
 */
using System.Windows;
using System.Windows.Controls;

namespace ZalvaRo.UI
{
	public partial class PropertyItemBooleanControl : UserControl, IPropertyItemControl
	{
		PropertyItemBoolean PropertyItem;

		public PropertyItemBooleanControl()
		{
			InitializeComponent();
		}

		public PropertyItemBooleanControl(PropertyItemBoolean propertyItem) : this()
		{
			PropertyItem = propertyItem;

			Loaded += delegate (object s, RoutedEventArgs e)
			{
				Update();
				PropertyItem.ValueChanged += propertyItem_ValueChanged;
			};

			Unloaded += delegate (object s, RoutedEventArgs e)
			{
				PropertyItem.ValueChanged -= propertyItem_ValueChanged;
			};

			checkBoxValue.Content = propertyItem.Caption;
			checkBoxValue.IsChecked = propertyItem.Value;
		}

		void propertyItem_ValueChanged(PropertyItem item)
		{
			Update();
		}

		void Update()
		{
			checkBoxValue.IsChecked = PropertyItem.Value;
		}

		private void buttonReset_Click(object sender, RoutedEventArgs e)
		{
			Reset();
		}

		public void Reset()
		{
			PropertyItem.Reset();
		}

		private void checkBoxValue_Click(object sender, RoutedEventArgs e)
		{
			// An indeterminate check box (null) is stored as false.
			PropertyItem.Value = (checkBoxValue.IsChecked == true);
		}
	}
}
