/*
 * Hosts an EditorFontNoWebfonts for a PropertyItemFontNoWebfonts: it binds the editor's Session to
 * the item's Session, copies the item's Value into the editor's SelectedFont, and copies edits
 * back when the editor reports a new SelectedFont.
 */
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;

namespace ZalvaRo.UI;

/// <summary>
/// Interaction logic for PropertyItemFontNoWebfontsControl.xaml
/// </summary>
public partial class PropertyItemFontNoWebfontsControl : UserControl, IPropertyItemControl
{
	public PropertyItemFontNoWebfonts PropertyItem { get; set; }

	public PropertyItemFontNoWebfontsControl()
	{
		InitializeComponent();
	}

	public PropertyItemFontNoWebfontsControl(PropertyItemFontNoWebfonts propertyItem)
		: this()
	{
		PropertyItem = propertyItem;
		editorFont.SetBinding(EditorFontNoWebfonts.SessionProperty, new System.Windows.Data.Binding("Session") { Source = propertyItem });
		textBlockCaption.Text = propertyItem.Caption;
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
		editorFont.SelectedFont = PropertyItem.Value;
	}

	public void Reset()
	{
		PropertyItem.Reset();
	}

	private void editorFont_PropertyChanged(object sender, PropertyChangedEventArgs e)
	{
		// Only a SelectedFont change is copied back, and the Equals check skips the case where
		// Update has just pushed the item's own value into the editor.
		if (e.PropertyName == "SelectedFont" && !editorFont.SelectedFont.Equals(PropertyItem.Value))
		{
			PropertyItem.Value = editorFont.SelectedFont;
		}
	}
}
