/*
 * Shows a PropertyItemHtml as a hyperlink that carries the item's caption. Clicking it opens
 * WindowEditHtml for the item and this control, and the reset button returns the item to its
 * default.
 */
using System.Windows.Controls;
using System.Windows;
using ZalvaRo.UI;
using ZalvaRo;

namespace NGPluginLayoutFlexRNS
{
	public partial class PropertyItemHtmlControl : UserControl, IPropertyItemControl
	{
		public PropertyItemHtml PropertyItem { get; set; }

		public PropertyItemHtmlControl()
		{
			InitializeComponent();
		}

		public PropertyItemHtmlControl(PropertyItemHtml propertyItem)
			: this()
		{
			PropertyItem = propertyItem;
			runHyperlink.Text = propertyItem.Caption;

			Update();
		}

		private void Update()
		{
		}

		private void propertyItem_ValueChanged(PropertyItem item)
		{
			Update();
		}

		private void buttonReset_Click(object sender, RoutedEventArgs e)
		{
			Reset();
		}

		public void Reset()
		{
			PropertyItem.Reset();
		}

		private void hyperlinkCaption_Click(object sender, RoutedEventArgs e)
		{
			WindowEditHtml.Show(PropertyItem, this);
		}
	}
}
