/*
 * Keeps a background editor and a PropertyItemBackground in step in both directions. Item changes
 * are pushed into editorBackground.SelectedBackground, and editor changes to SelectedBackground
 * are written to the item's Value when they differ. The editor's Session is bound to the item's
 * Session.
 */
using System.Windows;
using System.Windows.Controls;

namespace ZalvaRo.UI
{
	public partial class PropertyItemBackgroundControl : UserControl, IPropertyItemControl
	{
		public PropertyItemBackground PropertyItem { get; set; }

		public PropertyItemBackgroundControl()
		{
			InitializeComponent();
		}

		public PropertyItemBackgroundControl(PropertyItemBackground propertyItem)
			: this()
		{
			PropertyItem = propertyItem;
			editorBackground.SetBinding(EditorBackground.SessionProperty, new System.Windows.Data.Binding("Session") { Source = propertyItem });

			textBlockCaption.Text = propertyItem.Caption;

			// Subscribing only while loaded keeps an unloaded control out of the item's event
			// list; the Update on load picks up changes made while it was unloaded.
			Loaded += delegate(object s, RoutedEventArgs e)
			{
				Update();
				PropertyItem.ValueChanged += propertyItem_ValueChanged;				
			};

			Unloaded += delegate(object s, RoutedEventArgs e)
			{
				PropertyItem.ValueChanged -= propertyItem_ValueChanged;
			};

			Update();
		}

		void Update()
		{
			editorBackground.SelectedBackground = PropertyItem.Value;
		}

		void propertyItem_ValueChanged(PropertyItem item)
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
			if (e.PropertyName == "SelectedBackground")
			{
				if (!editorBackground.SelectedBackground.Equals(PropertyItem.Value))
					PropertyItem.Value = editorBackground.SelectedBackground;
			}
		}
	}
}
