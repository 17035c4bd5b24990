/*
 * Binds one PropertyItemAlignment to four radio buttons. Update checks the button matching the
 * item's Value, each button's click writes its alignment back to Value, and Reset hands over to
 * the item's own Reset. Because the item raises ValueChanged on a real change, any new value,
 * including one from a reset, flows back into the buttons through Update.
 */
using System.Windows;
using System.Windows.Controls;

namespace ZalvaRo.UI;

/// <summary>
/// Interaction logic for PropertyItemAlignmentControl.xaml
/// </summary>
public partial class PropertyItemAlignmentControl : UserControl, IPropertyItemControl
{
	public PropertyItemAlignment PropertyItem
	{
		get;
		set;
	}

	public PropertyItemAlignmentControl()
	{
		InitializeComponent();
	}

	public PropertyItemAlignmentControl(PropertyItemAlignment propertyItem)
		: this()
	{
		PropertyItem = propertyItem;
		textBlockCaption.Text = propertyItem.Caption;
		// Subscribing on Loaded and unsubscribing on Unloaded keeps an unloaded control from
		// holding a handler on the item; the Update here picks up values changed while it was
		// unloaded.
		base.Loaded += delegate
		{
			Update();
			PropertyItem.ValueChanged += propertyItem_ValueChanged;
		};
		base.Unloaded += delegate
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
		// A value other than the four listed leaves all the radio buttons as they were.
		switch (PropertyItem.Value)
		{
			case NGPluginTypographySettings.Alignments.Left:
				radioButtonAlignLeft.IsChecked = true;
				break;
			case NGPluginTypographySettings.Alignments.Center:
				radioButtonAlignCenter.IsChecked = true;
				break;
			case NGPluginTypographySettings.Alignments.Right:
				radioButtonAlignRight.IsChecked = true;
				break;
			case NGPluginTypographySettings.Alignments.Justify:
				radioButtonAlignJustify.IsChecked = true;
				break;
		}
	}

	public void Reset()
	{
		PropertyItem.Reset();
	}

	private void RadioButtonAlignLeft_Click(object sender, RoutedEventArgs e)
	{
		PropertyItem.Value = NGPluginTypographySettings.Alignments.Left;
	}

	private void RadioButtonAlignCenter_Click(object sender, RoutedEventArgs e)
	{
		PropertyItem.Value = NGPluginTypographySettings.Alignments.Center;
	}

	private void RadioButtonAlignRight_Click(object sender, RoutedEventArgs e)
	{
		PropertyItem.Value = NGPluginTypographySettings.Alignments.Right;
	}

	private void RadioButtonAlignJustify_Click(object sender, RoutedEventArgs e)
	{
		PropertyItem.Value = NGPluginTypographySettings.Alignments.Justify;
	}
}
