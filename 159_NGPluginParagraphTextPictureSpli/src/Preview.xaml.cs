/*
 * Shows a small layout preview whose PreviewData string, bound from the paragraph, decides whether
 * the picture sits in the left or the right grid column.
 */
using System.Windows;
using System.Windows.Controls;

namespace NGPluginParagraphTextPictureSplitNS
{
	/// <summary>
	/// Interaction logic for Preview.xaml
	/// </summary>
	public partial class Preview : UserControl
	{
		/// <summary>
		/// The change callback rearranges the columns; the default "" never fires it, so the XAML
		/// layout stays until another value arrives.
		/// </summary>
		public static readonly DependencyProperty PreviewDataProperty = DependencyProperty.Register("PreviewData", typeof(string), typeof(Preview), new UIPropertyMetadata("", delegate (DependencyObject s, DependencyPropertyChangedEventArgs e) { (s as Preview).UpdatePreview((string)(e.NewValue)); }));

		public string PreviewData
		{
			get
			{
				return (string)GetValue(PreviewDataProperty);
			}
			set
			{
				SetValue(PreviewDataProperty, value);
			}
		}

		void UpdatePreview(string data)
		{
			// Only "l" means left; any other value, including "r", puts the picture on the right.
			if (data == "l")
			{
				Grid.SetColumn(this.borderPicture, 0);
				Grid.SetColumn(this.stackPanelText, 1);
			}
			else
			{
				Grid.SetColumn(this.borderPicture, 1);
				Grid.SetColumn(this.stackPanelText, 0);
			}
		}

		public Preview() : base()
		{
			InitializeComponent();
		}
	}
}
