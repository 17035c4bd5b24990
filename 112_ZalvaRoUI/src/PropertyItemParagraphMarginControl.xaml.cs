/*
 * Edits an item's top and bottom paragraph margins with two numeric boxes. Each box writes a new
 * NGParagraphMargin that keeps the other side's current value. While the control is loaded, the
 * item's change event refreshes both boxes, and the constructor fills them once beforehand.
 */
using System.Windows;
using System.Windows.Controls;

namespace ZalvaRo.UI
{
	/// <summary>
	/// Logica di interazione per PropertyItemParagraphMarginControl.xaml
	/// </summary>
	public partial class PropertyItemParagraphMarginControl : UserControl, IPropertyItemControl
	{
		public PropertyItemParagraphMargin PropertyItem { get; set; }

		public PropertyItemParagraphMarginControl()
		{
			InitializeComponent();
		}

		public PropertyItemParagraphMarginControl(PropertyItemParagraphMargin propertyItem)
			: this()
		{
			this.PropertyItem = propertyItem;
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

		private void Update()
		{
			// Setting a box raises its ValueChanged handler, but the equality check there stops it
			// from writing back a value the item already holds.
			this.textBoxTop.Value = PropertyItem.Value.MarginTop;
			this.textBoxBottom.Value = PropertyItem.Value.MarginBottom;
		}

		public void Reset()
		{
			PropertyItem.Reset();
		}

		private void textBoxTop_ValueChanged(object sender, RoutedEventArgs e)
		{
			// A null box value is ignored, so clearing the box leaves the item unchanged. For
			// example, with top 5 and the box set to 8, the item becomes (8, current bottom).
			if (textBoxTop.Value != PropertyItem.Value.MarginTop && textBoxTop.Value != null)
			{
				PropertyItem.Value = new NGParagraphMargin((int)textBoxTop.Value, PropertyItem.Value.MarginBottom);
			}
		}

		private void textBoxBottom_ValueChanged(object sender, RoutedEventArgs e)
		{
			if (textBoxBottom.Value != PropertyItem.Value.MarginBottom && textBoxBottom.Value != null)
			{
				PropertyItem.Value = new NGParagraphMargin(PropertyItem.Value.MarginTop, (int)textBoxBottom.Value);
			}
		}
	}
}
