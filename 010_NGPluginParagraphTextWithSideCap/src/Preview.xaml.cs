/*
 * Draws a schematic thumbnail from a "position,lines" string. It shows a caption block in one grid
 * column and 2 to 10 grey bars in the other, with a 1:3 column split that flips when the position
 * is "Right".
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Shapes;

namespace NGPluginParagraphTextWithSideCaptionNS
{
	public partial class Preview : UserControl
	{
		//PreviewData dependency property
		public static readonly DependencyProperty PreviewDataProperty = DependencyProperty.Register("PreviewData", typeof(string), typeof(Preview), new PropertyMetadata("", delegate(DependencyObject s, DependencyPropertyChangedEventArgs e) { ((Preview)s).Update((string)e.NewValue, (string)e.OldValue); }));

		public string PreviewData
		{
			get { return (string)GetValue(PreviewDataProperty); }
			set { SetValue(PreviewDataProperty, value); }
		}
		
		/// <summary>
		/// Rebuilds the bars and the columns only when the value changed. Malformed input keeps the
		/// defaults: without exactly two comma parts it draws 2 lines on the left, and a failed
		/// TryParse leaves 0, which is clamped to 2. For example, "Right,25" gives 10 bars, the
		/// caption in column 1 and widths 3:1.
		/// </summary>
		public void Update(string newValue, string oldValue)
		{
			if (newValue != oldValue)
			{
				int numberOfLines = 2;
				string captionPosition = "Left";

				string[] parts = newValue.Split(',');
				if (parts.Length == 2)
				{
					int.TryParse(parts[1], out numberOfLines);
					captionPosition = parts[0];
				}
				
				if (numberOfLines < 2) numberOfLines = 2;
				if (numberOfLines > 10) numberOfLines = 10;
				
				stackPanelContent.Children.Clear();
				for (int m = 0; m < numberOfLines; m++)
				{
					stackPanelContent.Children.Add(new Rectangle
					{
						Fill = (Brush)FindResource("genericGrayLight"),
						Margin = new Thickness(2),
						Height = 12
					});
				}
				
				// Any position other than exactly "Right", including "Left" and the defaults, uses
				// the left layout.
				if (captionPosition == "Right")
				{
					Grid.SetColumn(rectangleCaption, 1);
					Grid.SetColumn(stackPanelContent, 0);
					
					leftColumnDefinition.Width = new GridLength(3, GridUnitType.Star);
					rightColumnDefinition.Width = new GridLength(1, GridUnitType.Star);
				}
                else
				{
					Grid.SetColumn(rectangleCaption, 0);
					Grid.SetColumn(stackPanelContent, 1);
					
					leftColumnDefinition.Width = new GridLength(1, GridUnitType.Star);
					rightColumnDefinition.Width = new GridLength(3, GridUnitType.Star);
				}
			}
		}
		
		public Preview()
		{
			InitializeComponent();
			// The two arguments differ, so the first draw always happens; the empty string yields
			// the default 2-line left layout.
			Update("", "*");
		}
	}
}
