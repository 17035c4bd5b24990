/*
 * Draws a row of small gray dots whose count comes from the PreviewData string. Setting
 * PreviewData runs Update through the property-changed callback. Update rebuilds the dots only
 * when the parsed and clamped counts of the old and new values differ.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Shapes;

namespace NGPluginParagraphTextSliderNS
{
    public partial class Preview : UserControl
    {
        public Preview()
        {
            this.InitializeComponent();

            // Starts with five dots: "1" gives a count of 1 and "5" gives 5, so the counts differ
            // and Update builds them.
            this.Update("1", "5");
        }

        /// <summary>
        /// The default is an empty string, which counts as one item.
        /// </summary>
        public static readonly DependencyProperty PreviewDataProperty = DependencyProperty.Register("PreviewData", typeof(string), typeof(Preview), new UIPropertyMetadata(string.Empty, (s, e) => ((Preview)s).Update((string)e.OldValue, (string)e.NewValue)));

        public string PreviewData
        {
            get { return (string)GetValue(PreviewDataProperty); }
            set { SetValue(PreviewDataProperty, value); }
        }

        private void Update(string oldValue, string newValue)
        {
            int oldItemCount = PreviewDataToItemCount(oldValue);
            int newItemCount = PreviewDataToItemCount(newValue);
            // Counts are compared after clamping, so a change from "12" to "15" leaves the ten
            // existing dots untouched.
            if (oldItemCount != newItemCount)
            {
                this.stackPanelBullets.Children.Clear();
                for (int i = 0; i < newItemCount; i++)
                {
                    Ellipse ellipse = new Ellipse
                    {
                        Width = 8,
                        Height = 8,
                        Margin = new Thickness(2),
                        Fill = (Brush)FindResource("genericGrayDark"),
                    };
                    this.stackPanelBullets.Children.Add(ellipse);
                }
            }
        }

        private int PreviewDataToItemCount(string previewData)
        {
            // Non-numeric text gives 1, and numbers are clamped to the range 1 to 10, so "0" gives
            // 1 and "25" gives 10.
            if (int.TryParse(previewData, out int count))
            {
                if (count > 10)
                {
                    count = 10;
                }

                if (count < 1)
                {
                    count = 1;
                }

                return count;
            }

            return 1;
        }
    }
}
