/*
 * Keeps a rounded-corners editor and its item in step. Editor changes reported through
 * PropertyChanged for SelectedRoundedCorners are written into the item. While the control is
 * loaded, item changes are pushed back into the editor. The constructor fills the editor once
 * before the control is loaded.
 */
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;

namespace ZalvaRo.UI
{
	/// <summary>
	/// Logica di interazione per PropertyItemRoundedCornersControl.xaml
	/// </summary>
	public partial class PropertyItemRoundedCornersControl : UserControl, IPropertyItemControl
	{
		PropertyItemRoundedCorners propertyItem;

		public PropertyItemRoundedCornersControl()
		{
			InitializeComponent();
		}

		public PropertyItemRoundedCornersControl(PropertyItemRoundedCorners propertyItem)
			: this()
		{
			this.propertyItem = propertyItem;
			Loaded += (s, e) =>
			{
				Update();
				this.propertyItem.ValueChanged += propertyItem_ValueChanged;
			};

			Unloaded += (s, e) =>
			{
				this.propertyItem.ValueChanged -= propertyItem_ValueChanged;
			};

			this.textBlockCaption.Text = propertyItem.Caption;

			Update();
		}

		private void propertyItem_ValueChanged(PropertyItem changedItem)
		{
			Update();
		}

		private void Update()
		{
			this.editorRoundedCorners.SelectedRoundedCorners = propertyItem.Value;
		}

		private void buttonReset_Click(object sender, RoutedEventArgs e)
		{
			Reset();
		}

		public void Reset()
		{
			propertyItem.Reset();
		}

		private void EditorRoundedCorners_PropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			if (e.PropertyName == "SelectedRoundedCorners")
			{
				// Comparing first stops the value that Update pushes into the editor from raising
				// another item change. Other property names are ignored.
				if (!editorRoundedCorners.SelectedRoundedCorners.Equals(propertyItem.Value))
				{
					propertyItem.Value = editorRoundedCorners.SelectedRoundedCorners;
				}
			}
		}
	}
}
