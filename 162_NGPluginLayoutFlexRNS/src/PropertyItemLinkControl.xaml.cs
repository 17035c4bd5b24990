/*
 * Edits a PropertyItemLink with a link selector. The item's string is turned into an NGLink for
 * display, and a selection is written back in the link's string form. The control follows item
 * changes only while it is loaded.
 */
using System.Windows.Controls;
using System.Windows;
using ZalvaRo.UI;
using ZalvaRo;

namespace NGPluginLayoutFlexRNS
{
	public partial class PropertyItemLinkControl : UserControl, IPropertyItemControl
	{
		public PropertyItemLink PropertyItem { get; set; }

		public PropertyItemLinkControl()
		{
			InitializeComponent();
		}

		public PropertyItemLinkControl(PropertyItemLink propertyItem)
			: this()
		{
			PropertyItem = propertyItem;
			textBlockCaption.Text = propertyItem.Caption;
			// The link selector needs the session of the item to list pages and files.
			linkSelector.SetBinding(LinkSelectorSmall.SessionProperty, new System.Windows.Data.Binding("Session") { Source = propertyItem });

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
			// A new NGLink is built from the stored string on every refresh, so the selector
			// always reflects the item's current value.
			linkSelector.SelectedLink = new NGLink(PropertyItem.Value);
		}

		public void Reset()
		{
			PropertyItem.Reset();
		}

		private void LinkSelector_SelectedLinkChanged(object sender, RoutedEventArgs e)
		{
			// The write goes through the item's Value setter, so an unchanged string raises no
			// change event.
			PropertyItem.Value = linkSelector.SelectedLink.ToString();
		}
	}
}
