/*
 * Edits a PropertyItemBackgroundNoFixed through a background editor and keeps the two in step both
 * ways. Item changes are copied into the editor, and editor changes to SelectedBackground are
 * written back to the item. The control listens to the item only while it is loaded.
 */
using System.Windows.Controls;
using System.Windows;
using ZalvaRo.UI;
using ZalvaRo;

namespace NGPluginLayoutFlexRNS
{
	public partial class PropertyItemBackgroundNoFixedControl : UserControl, IPropertyItemControl
	{
		public PropertyItemBackgroundNoFixed PropertyItem { get; set; }

		public PropertyItemBackgroundNoFixedControl()
		{
			InitializeComponent();
		}

		public PropertyItemBackgroundNoFixedControl(PropertyItemBackgroundNoFixed propertyItem)
			: this()
		{
			PropertyItem = propertyItem;
			textBlockCaption.Text = propertyItem.Caption;
			// The editor hands the item's session on to its colour and picture selectors.
			editorBackground.SetBinding(EditorBackgroundNoFixed.SessionProperty, new System.Windows.Data.Binding("Session") { Source = propertyItem });

			// The refresh on load covers changes made while unloaded, and the subscription is
			// dropped again on unload.
			Loaded += (s, e) =>
			{
				Update();
				PropertyItem.ValueChanged += new PropertyItem.ValueChangedDelegate(propertyItem_ValueChanged);
			};

			Unloaded += (s, e) =>
			{
				// Removal with a new delegate works because delegates compare equal when they
				// share target and method.
				PropertyItem.ValueChanged -= new PropertyItem.ValueChangedDelegate(propertyItem_ValueChanged);
			};

			Update();
		}

		private void Update()
		{
			editorBackground.SelectedBackground = PropertyItem.Value;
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

		private void editorBackground_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
		{
			if(e.PropertyName == "SelectedBackground")
			{
				// When Update pushes the item's value into the editor and it is echoed back here,
				// the values are equal and nothing is written, which ends the loop.
				if(!editorBackground.SelectedBackground.Equals(PropertyItem.Value))
				{
					PropertyItem.Value = editorBackground.SelectedBackground;
				}
			}
		}
	}
}
