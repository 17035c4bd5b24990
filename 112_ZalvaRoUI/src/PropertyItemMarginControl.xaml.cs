/*
 * Shows a margin item in a margin editor and keeps the two in step. Edits reported through the
 * editor's PropertyChanged are written into the item, and item changes are pushed back into the
 * editor. The control listens to the item only between Loaded and Unloaded. The constructor calls
 * Update once so the editor is filled before loading.
 */
using System.Windows;
using System.Windows.Controls;

namespace ZalvaRo.UI
{
	/// <summary>
	/// Logica di interazione per PropertyItemMarginControl.xaml
	/// </summary>
	public partial class PropertyItemMarginControl : UserControl, IPropertyItemControl
	{
		PropertyItemMargin propertyItem;

		public PropertyItemMarginControl()
		{
			InitializeComponent();
		}

		public PropertyItemMarginControl(PropertyItemMargin propertyItem)
			: this()
		{
			this.propertyItem = propertyItem;
			this.textBlockCaption.Text = propertyItem.Caption;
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

		private void propertyItem_ValueChanged(PropertyItem changedItem)
		{
			Update();
		}

		private void Update()
		{
			this.editMargin.SelectedMargin = propertyItem.Value;
		}

		private void buttonReset_Click(object sender, RoutedEventArgs e)
		{
			Reset();
		}

		public void Reset()
		{
			propertyItem.Reset();
		}

		private void editMargin_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
		{
			if (e.PropertyName == "SelectedMargin")
			{
				// This equality check stops the value that Update pushes into the editor from
				// being written back as another item change.
				if (!editMargin.SelectedMargin.Equals(propertyItem.Value))
				{
					propertyItem.Value = editMargin.SelectedMargin;
				}
			}
		}
	}
}
