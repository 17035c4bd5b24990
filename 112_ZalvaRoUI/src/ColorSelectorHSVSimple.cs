/*
 * Picks a color with three ColorSliders laid out in a two-column grid: hue from 0 to 360, and
 * saturation and value from 0 to 1 each. SelectedColor is not stored; each read converts the three
 * slider values through NGColor.ConvertHsvToRgb. When the user moves any slider, the fades of the
 * S and V sliders are refreshed and PropertyChanged is raised for SelectedColor. Setting
 * SelectedColor from code detaches the slider handlers while it writes the three values, so
 * slider_ValueChanged does not run.
 */
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;


namespace ZalvaRo.UI
{
    /// <summary>
    /// User control with a hue, a saturation and a brightness slider to pick a color.
    /// </summary>
    public class ColorSelectorHSVSimple : UserControl, INotifyPropertyChanged
    {
        private readonly ColorSlider sliderH;
        private readonly ColorSlider sliderS;
        private readonly ColorSlider sliderV;

        /// <summary>
        /// Construct a new instance
        /// </summary>
        public ColorSelectorHSVSimple()
        {
            Grid grid = new Grid();
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
            // Through AddRow, H gets SmallChange 3.6 and LargeChange 36, while S and V get 0.01
            // and 0.1.
            sliderH = AddRow(grid, 0, "H", 360, ColorSlider.FadeModes.Hue);
            sliderS = AddRow(grid, 1, "S", 1, ColorSlider.FadeModes.Saturation);
            sliderV = AddRow(grid, 2, "V", 1, ColorSlider.FadeModes.Lightness);
            // S and V start at their maximum, not at zero like H, so the first color is fully
            // saturated and bright.
            sliderS.Value = 1;
            sliderV.Value = 1;
            Content = grid;
            // The values above were set before any handler was attached, so the S and V fades must
            // be painted here once.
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
            get { return NGColor.ConvertHsvToRgb(sliderH.Value, sliderS.Value, sliderV.Value); }
            set
            {
                // Setting the color from code raises no PropertyChanged, like ColorSelectorHSV.
                DetachEvents();
                // The color is split into hue, saturation and value, which go straight into the
                // three sliders.
                HsvColor hsv = NGColor.ConvertRgbToHsv(value);
                sliderH.Value = hsv.H;
                sliderS.Value = hsv.S;
                sliderV.Value = hsv.V;
                // The handlers are detached at this point, so the fades are refreshed here instead
                // of in slider_ValueChanged.
                UpdateBrushes();
                AttachEvents();
            }
        }

        /// <summary>
        /// Adds an Auto-height row with the label in column 0 and the slider in the star column 1.
        /// The step sizes scale with the maximum: SmallChange is a hundredth and LargeChange a
        /// tenth of it.
        /// </summary>
        private ColorSlider AddRow(Grid grid, int row, string label, double maximum, ColorSlider.FadeModes fadeMode)
        {
            grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            TextBlock labelText = new TextBlock { Text = label, VerticalAlignment = VerticalAlignment.Center, Margin = new Thickness(0, 0, 6, 0) };
            ColorSlider slider = new ColorSlider { Minimum = 0, Maximum = maximum, SmallChange = maximum / 100, LargeChange = maximum / 10, FadeMode = fadeMode, Margin = new Thickness(0, 2, 0, 2) };
            Grid.SetRow(labelText, row);
            Grid.SetRow(slider, row);
            Grid.SetColumn(slider, 1);
            grid.Children.Add(labelText);
            grid.Children.Add(slider);
            return slider;
        }

        /// <summary>
        /// AttachEvents and DetachEvents must stay paired. A second AttachEvents without a
        /// DetachEvents in between would subscribe the handler twice and raise PropertyChanged
        /// twice for each move.
        /// </summary>
        private void AttachEvents()
        {
            sliderH.ValueChanged += slider_ValueChanged;
            sliderS.ValueChanged += slider_ValueChanged;
            sliderV.ValueChanged += slider_ValueChanged;
        }

        private void DetachEvents()
        {
            sliderH.ValueChanged -= slider_ValueChanged;
            sliderS.ValueChanged -= slider_ValueChanged;
            sliderV.ValueChanged -= slider_ValueChanged;
        }

        /// <summary>
        /// The saturation and brightness sliders fade the current color.
        /// </summary>
        private void UpdateBrushes()
        {
            // Only S and V get the current color as their base; the H slider's hue fade does not
            // depend on it.
            Color c = SelectedColor;
            sliderS.BaseColor = c;
            sliderV.BaseColor = c;
        }

        /// <summary>
        /// The three sliders share this handler; the sender is not used, because the whole color is
        /// read again.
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
