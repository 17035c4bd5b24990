using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Shapes;

namespace NGPluginParagraphListNS
{
    public class Preview : StackPanel
    {
        /// <summary>
        /// The value is converted to a row count on every change, so the rows follow PreviewData
        /// without any further call.
        /// </summary>
        public static readonly DependencyProperty PreviewDataProperty = DependencyProperty.Register("PreviewData", typeof(string), typeof(Preview), new UIPropertyMetadata("", (s, e) =>
        {
            ((Preview)s).Update((string)e.OldValue, (string)e.NewValue);
        }));

        /// <summary>
        /// The number of 'rows' that should be displayed written as a string e.g "2"
        /// </summary>
        public string PreviewData
        {
            get { return (string)GetValue(PreviewDataProperty); }
            set { SetValue(PreviewDataProperty, value); }
        }

        /// <summary>
        /// Compares the previous value with the new value and updates the rows accordingly if they are not the same.
        /// </summary>
        private void Update(string oldData, string newData)
        {
            int oldRows = PreviewDataToRowCount(oldData);
            int rows = PreviewDataToRowCount(newData);

            // Rows are rebuilt only when the clamped count changes; for example "12" to "10"
            // leaves the ten rows as they are.
            if (oldRows != rows)
            {
                this.Children.Clear();
                for (int i = 0; i < rows; i++)
                {
                    this.Children.Add(new PreviewRow());
                }
            }
        }

        /// <summary>
        /// Parses the string to an int and checks that the int is in range.
        /// </summary>
        private int PreviewDataToRowCount(string previewData)
        {
            // Numbers are clamped to 1 to 10; text that is not a number, null or empty gives 1.
            // For example "0" gives 1 and "25" gives 10.
            int rows;
            if (int.TryParse(previewData, out rows))
            {
                if (rows > 10)
                {
                    rows = 10;
                }
                if (rows < 1)
                {
                    rows = 1;
                }
                return rows;
            }
            return 1;
        }

        /// <summary>
        /// Default constructor.
        /// </summary>
        public Preview()
        {
            // The old value "10" differs from the new count 1, which forces the initial single
            // row, since the default "" also means one row and would not trigger Update.
            Update("10", "1");
        }

        // A 'row' is made out of two UI elements in this case an ellipse and a rectangle.
        private class PreviewRow : Grid
        {
            public PreviewRow()
            {
                ColumnDefinition first = new ColumnDefinition { Width = new GridLength(1, GridUnitType.Auto) };
                ColumnDefinition second = new ColumnDefinition();

                this.ColumnDefinitions.Add(first);
                this.ColumnDefinitions.Add(second);

                // FindResource throws if these brushes cannot be found from this element, so the
                // resources must be available at application level when a row is created.
                Ellipse bullet = new Ellipse { Width = 10, Height = 10, Fill = (Brush)FindResource("genericGrayDark"), Margin = new Thickness(2), VerticalAlignment = VerticalAlignment.Center };
                this.Children.Add(bullet);

                Rectangle line = new Rectangle { Fill = (Brush)FindResource("genericGrayLight"), Height = 12, Margin = new Thickness(2), VerticalAlignment = VerticalAlignment.Center };
                SetColumn(line, 1);
                this.Children.Add(line);
            }
        }
    }
}
