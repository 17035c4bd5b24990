/*
 * Edits a line property made of a width and a color, and keeps the editors and the item in step in
 * both directions. The width box and the color selector each write a new NGLine into the item. The
 * item's change event refreshes both editors. The item handler is attached on Loaded and removed
 * on Unloaded, so an unloaded control is not reachable through the item's event.
 */
using System.Media;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace ZalvaRo.UI
{
	/// <summary>
	/// Logica di interazione per PropertyItemLineControl.xaml
	/// </summary>
	public partial class PropertyItemLineControl : UserControl, IPropertyItemControl
	{
		public PropertyItemLine PropertyItem { get; set; }

		public PropertyItemLineControl()
		{
			InitializeComponent();
		}

		public PropertyItemLineControl(PropertyItemLine propertyItem)
			: this()
		{
			this.PropertyItem = propertyItem;
			// The color selector reads Session from the item through a binding, so it follows
			// later changes to the item's Session.
			this.colorSelector.SetBinding(ColorSelectorSmall.SessionProperty, new System.Windows.Data.Binding("Session") { Source = propertyItem });
			this.textBlockCaption.Text = propertyItem.Caption;

			Loaded += (s, e) =>
			{
				Update();
				PropertyItem.ValueChanged += propertyItem_ValueChanged;
			};

			Unloaded += (s, e) =>
			{
				PropertyItem.ValueChanged -= propertyItem_ValueChanged;
			};

			Update();
		}

		private void buttonReset_Click(object sender, RoutedEventArgs e)
		{
			Reset();
		}

		private void propertyItem_ValueChanged(PropertyItem item)
		{
			Update();
		}

		private void textBoxWidth_ValueChanged(object sender, RoutedEventArgs e)
		{
			// Equal values are skipped so that the refresh from Update does not write back into
			// the item. Null values are skipped so the cast to int cannot fail.
			if (textBoxWidth.Value != PropertyItem.Value.Width && textBoxWidth.Value != null)
			{
				PropertyItem.Value = new NGLine((int)textBoxWidth.Value, PropertyItem.Value.Color);
			}
		}

		private void colorSelector_ColorChanged(Color color)
		{
			if (colorSelector.SelectedColor != PropertyItem.Value.Color)
			{
				PropertyItem.Value = new NGLine(PropertyItem.Value.Width, colorSelector.SelectedColor);
			}
		}

		private void Update()
		{
			this.colorSelector.SelectedColor = PropertyItem.Value.Color;
			this.textBoxWidth.Value = PropertyItem.Value.Width;
		}

		public void Reset()
		{
			PropertyItem.Reset();
		}
	}
}
