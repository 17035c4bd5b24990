/*
 * Draws a static preview in code: a dark grey padded band holding three stacked white bars, each
 * stretched to full width and then shrunk to 90, 100 or 60 percent.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Shapes;

namespace NGPluginParagraphPanoramaTextNS
{
	/// <summary>
	/// List preview of the paragraph: a full-width band with a few centred text lines.
	/// </summary>
	public class Preview : Border
	{
		public Preview()
		{
			Background = new SolidColorBrush(Color.FromRgb(85, 85, 85));
			Padding = new Thickness(20, 8, 20, 8);
			StackPanel lines = new StackPanel();
			foreach (double width in new double[] { 0.9, 1.0, 0.6 })
			{
				Rectangle line = new Rectangle();
				line.Height = 4;
				line.Margin = new Thickness(0, 2, 0, 2);
				line.Fill = Brushes.White;
				line.HorizontalAlignment = HorizontalAlignment.Stretch;
				line.RenderTransformOrigin = new Point(0.5, 0.5);
				// A render transform about the centre shrinks the bar without changing layout, so
				// it stays centred.
				line.RenderTransform = new ScaleTransform(width, 1);
				lines.Children.Add(line);
			}
			Child = lines;
		}
	}
}
