using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Shapes;

namespace NGPluginParagraphCodeNS
{
    /// <summary>
    /// List preview of the paragraph: a dark code box with indented lines, in the default
    /// colours of a new paragraph.
    /// </summary>
    public class Preview : Border
    {
        public Preview()
        {
            Background = new SolidColorBrush(Color.FromRgb(70, 70, 70));
            Padding = new Thickness(8, 6, 8, 6);
            StackPanel lines = new StackPanel();
            Brush lineBrush = new SolidColorBrush(Color.FromRgb(235, 235, 235));
            // Indent and length of each line, as in a small block of code.
            double[,] shape = { { 0, 60 }, { 10, 90 }, { 10, 70 }, { 0, 20 } };
            for (int i = 0; i < shape.GetLength(0); i++)
            {
                Rectangle line = new Rectangle();
                line.Height = 3;
                line.Width = shape[i, 1];
                line.Margin = new Thickness(shape[i, 0], 2, 0, 2);
                line.HorizontalAlignment = HorizontalAlignment.Left;
                line.Fill = lineBrush;
                lines.Children.Add(line);
            }
            Child = lines;
        }
    }
}
