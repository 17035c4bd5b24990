/*
 * Edits a PropertyItemString through a text box, copying item changes into the box and each edit
 * in the box back to the item. The control listens to the item only while it is loaded.
 */
using System.Windows.Controls;
using System.Windows;
using ZalvaRo.UI;

namespace NGPluginLayoutFlexRNS
{
	public partial class PropertyItemStringControl : UserControl, IPropertyItemControl
	{
		public PropertyItemString PropertyItem { get; set; }

		public PropertyItemStringControl()
		{
			InitializeComponent();
		}

		public PropertyItemStringControl(PropertyItemString propertyItem)
			: this()
		{
			PropertyItem = propertyItem;
			textBlockCaption.Text = propertyItem.Caption;

			// The refresh on load covers changes made while unloaded, and the handler is removed
			// on unload.
			Loaded += (s, e) =>
			{
				Update();
				PropertyItem.ValueChanged += new PropertyItem.ValueChangedDelegate(propertyItem_ValueChanged);
			};

			Unloaded += (s, e) =>
			{
				PropertyItem.ValueChanged -= new PropertyItem.ValueChangedDelegate(propertyItem_ValueChanged);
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
			textBox.Text = PropertyItem.Value;
		}

		public void Reset()
		{
			PropertyItem.Reset();
		}

		private void TextBox_TextChanged(object sender, TextChangedEventArgs e)
		{
			// Every text change is written at once; when Update's assignment echoes back here, the
			// item's equality check stops the loop.
			PropertyItem.Value = textBox.Text;
		}
	}
}
