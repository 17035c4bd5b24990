/*
 * Picks a color with red, green and blue sliders from 0 to 255 that snap to whole numbers. Each
 * slider has its current number in a TextBlock in a third, 32-wide column. SelectedColor is
 * rebuilt from the three slider values on each read. When the user moves a slider, all three
 * gradients and number texts are repainted and PropertyChanged is raised. Setting SelectedColor
 * from code detaches the handlers first, so no event is raised then.
 */
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;


namespace ZalvaRo.UI
{
    /// <summary>
    /// User control with a red, a green and a blue slider (0 to 255 each) to pick a color.
    /// </summary>
    public class ColorSelectorRGB : UserControl, INotifyPropertyChanged
    {
        private readonly ColorSlider sliderR;
        private readonly ColorSlider sliderG;
        private readonly ColorSlider sliderB;
        /// <summary>
        /// The number texts are created with the fields so that AddRow can place them and
        /// UpdateBrushes can write them later.
        /// </summary>
        private readonly TextBlock textR = new TextBlock();
        private readonly TextBlock textG = new TextBlock();
        private readonly TextBlock textB = new TextBlock();

        /// <summary>
        /// Construct a new instance
        /// </summary>
        public ColorSelectorRGB()
        {
            Grid grid = new Grid();
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            // The slider column is a fixed 160 wide and the number column 32, so the control keeps
            // one width whatever the values.
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(160) });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(32) });
            sliderR = AddRow(grid, 0, "R", textR);
            sliderG = AddRow(grid, 1, "G", textG);
            sliderB = AddRow(grid, 2, "B", textB);
            Content = grid;
            UpdateBrushes();
            AttachEvents();
        }

        /// <summary>
        /// Fires when the user has changed the color
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Gets or sets the selected color.
        /// </summary>
        [Category("Common Properties")]
        public Color SelectedColor
        {
            // The cast to byte drops any fraction, but snapping to ticks keeps the values whole,
            // so 127.0 becomes 127.
            get { return Color.FromRgb((byte)sliderR.Value, (byte)sliderG.Value, (byte)sliderB.Value); }
            set
            {
                // Setting the color from code raises no PropertyChanged, like ColorSelectorHSV.
                DetachEvents();
                // Each byte channel fits exactly into the slider's double value.
                sliderR.Value = value.R;
                sliderG.Value = value.G;
                sliderB.Value = value.B;
                UpdateBrushes();
                AttachEvents();
            }
        }

        private ColorSlider AddRow(Grid grid, int row, string label, TextBlock valueText)
        {
            grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            TextBlock labelText = new TextBlock { Text = label, VerticalAlignment = VerticalAlignment.Center, Margin = new Thickness(0, 0, 6, 0) };
            // IsSnapToTickEnabled with TickFrequency 1 makes a drag stop only on whole numbers.
            // The CustomBrush fade mode shows the gradients that UpdateBrushes builds.
            ColorSlider slider = new ColorSlider { Minimum = 0, Maximum = 255, SmallChange = 1, LargeChange = 16, IsSnapToTickEnabled = true, TickFrequency = 1, FadeMode = ColorSlider.FadeModes.CustomBrush, Margin = new Thickness(0, 2, 0, 2) };
            valueText.VerticalAlignment = VerticalAlignment.Center;
            valueText.TextAlignment = TextAlignment.Right;
            // The "0" is only an initial text; the constructor's UpdateBrushes writes the real
            // channel values.
            valueText.Text = "0";
            Grid.SetRow(labelText, row);
            Grid.SetRow(slider, row);
            Grid.SetColumn(slider, 1);
            Grid.SetRow(valueText, row);
            Grid.SetColumn(valueText, 2);
            grid.Children.Add(labelText);
            grid.Children.Add(slider);
            grid.Children.Add(valueText);
            return slider;
        }

        private void AttachEvents()
        {
            sliderR.ValueChanged += slider_ValueChanged;
            sliderG.ValueChanged += slider_ValueChanged;
            sliderB.ValueChanged += slider_ValueChanged;
        }

        private void DetachEvents()
        {
            sliderR.ValueChanged -= slider_ValueChanged;
            sliderG.ValueChanged -= slider_ValueChanged;
            sliderB.ValueChanged -= slider_ValueChanged;
        }

        /// <summary>
        /// Each slider shows the range of its channel with the other two channels kept as they are.
        /// </summary>
        private void UpdateBrushes()
        {
            Color c = SelectedColor;
            // An angle of 0 runs the gradient from left to right. For the color (200, 50, 10), the
            // red slider fades from (0, 50, 10) to (255, 50, 10), so each position shows the color
            // that value would give.
            sliderR.CustomBrush = new LinearGradientBrush(Color.FromRgb(0, c.G, c.B), Color.FromRgb(255, c.G, c.B), 0);
            sliderG.CustomBrush = new LinearGradientBrush(Color.FromRgb(c.R, 0, c.B), Color.FromRgb(c.R, 255, c.B), 0);
            sliderB.CustomBrush = new LinearGradientBrush(Color.FromRgb(c.R, c.G, 0), Color.FromRgb(c.R, c.G, 255), 0);
            // The texts come from the byte channels, so they never show decimals.
            textR.Text = c.R.ToString();
            textG.Text = c.G.ToString();
            textB.Text = c.B.ToString();
        }

        /// <summary>
        /// The handler is shared by all three sliders, because any change alters the other two
        /// gradients.
        /// </summary>
        private void slider_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            UpdateBrushes();
            OnPropertyChanged("SelectedColor");
        }

        /// <summary>
        /// Fire event notification
        /// </summary>
        public void OnPropertyChanged(string propertyName)
        {
            // With no subscribers, nothing is raised.
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
