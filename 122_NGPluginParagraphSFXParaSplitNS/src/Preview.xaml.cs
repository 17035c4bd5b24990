using System.Windows;
using System.Windows.Controls;

namespace NGPluginParagraphSFXParaSplitNS
{
	/// <summary>
	/// Interaktionslogik für Preview.xaml
	/// </summary>
	public partial class Preview : UserControl
	{
		/// <summary>
		/// Selects which side the picture is drawn on: "l" for left, anything else for right.
		/// </summary>
		public string PreviewData
		{
			get { return (string)GetValue(PreviewDataProperty);  }
			set { SetValue(PreviewDataProperty, value); }
		}

		// Using a DependencyProperty as the backing store for PreviewData.  This enables animation, styling, binding, etc...
		public static readonly DependencyProperty PreviewDataProperty =
		DependencyProperty.Register(
			"PreviewData", typeof(string), typeof(Preview),
			new UIPropertyMetadata("", (s, e) =>
			{
				((Preview)s).UpdatePreview((string)e.NewValue);
			})
		);

		private void UpdatePreview(string data)
		{
			switch (data)
			{
				// Any value other than "l", including empty or null, falls through to the
				// right-hand layout.
				case "l":
					Grid.SetColumn(borderPicture, 0);
					Grid.SetColumn(gridText, 1);
					break;
				default:
				case "r":
					Grid.SetColumn(borderPicture, 1);
					Grid.SetColumn(gridText, 0);
					break;

			}
		}

		public Preview()
		{
			InitializeComponent();
		}
	}
}
