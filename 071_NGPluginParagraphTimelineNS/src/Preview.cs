using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Shapes;

namespace NGPluginParagraphTimelineNS
{
    /// <summary>
    /// List preview of the paragraph: a vertical line with entries alternating left and right.
    /// </summary>
    public class Preview : Grid
    {
        public Preview()
        {
            ColumnDefinitions.Add(new ColumnDefinition());
            ColumnDefinitions.Add(new ColumnDefinition() { Width = new GridLength(12) });
            ColumnDefinitions.Add(new ColumnDefinition());
            Rectangle line = new Rectangle() { Width = 2, Fill = Brushes.Gray };
            SetColumn(line, 1);
            SetRowSpan(line, 3);
            for (int row = 0; row < 3; row++)
            {
                RowDefinitions.Add(new RowDefinition());
                Ellipse marker = new Ellipse() { Width = 8, Height = 8, Stroke = Brushes.Gray, StrokeThickness = 2, Fill = Brushes.White };
                SetColumn(marker, 1);
                SetRow(marker, row);
                Rectangle entry = new Rectangle() { Height = 10, Margin = new Thickness(4), Fill = Brushes.LightGray };
                // Entries alternate between the left and the right side of the line.
                SetColumn(entry, (row % 2 == 0) ? 0 : 2);
                SetRow(entry, row);
                Children.Add(entry);
                Children.Add(marker);
            }
            Children.Insert(0, line);
        }
    }
}
