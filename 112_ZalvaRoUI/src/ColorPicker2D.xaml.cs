/*
 * Shows a saturation/value square for a given hue and lets the user drag a two-ellipse marker
 * across it. Changes to H, S or V pass through the coercion callbacks and then call Update, which
 * repaints the background from H and places the marker at (S × width, (1 − V) × height). Mouse
 * down sets the dragging flag and captures the mouse; moves while dragging map the pointer back to
 * S and V and raise ValueChanged; mouse up clears the flag and releases capture. Because marker
 * placement depends on the canvas's ActualWidth and ActualHeight, a size change also calls Update.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;


namespace ZalvaRo.UI
{
    /// <summary>
    /// UserControl for 2D color pickers
    /// </summary>
    public partial class ColorPicker2D : UserControl
    {
        /// <summary>
        /// Construct a new instance
        /// </summary>
        public ColorPicker2D()
        {
            this.InitializeComponent();
            // Before layout the canvas has zero size, so this paints the default hue but leaves
            // the marker at 0,0 until SizeChanged calls Update again.
            this.Update();
        }

        /// <summary>
        /// Fires when values have changed
        /// </summary>
        public event Action ValueChanged;

        /// <summary>
        /// Indicates if the picker is being dragged
        /// </summary>
        private Boolean dragging;

        /// <summary>
        /// Update cursor position
        /// </summary>
        /// <param name="position">new position</param>
        /// <param name="updateProperties">true if properties should be updated</param>
        private void SetPosition(Point position, Boolean updateProperties)
        {
            // The pointer is clamped to the canvas so S and V stay within 0..1. For a 200×100
            // canvas, a pointer at (250, −10) becomes (200, 0), giving S = 1 and V = 1.
            position.X = Math.Max(position.X, 0);
            position.Y = Math.Max(position.Y, 0);

            position.X = Math.Min(position.X, this.canvasPicker.ActualWidth);
            position.Y = Math.Min(position.Y, this.canvasPicker.ActualHeight);

            // Rounding keeps the marker on whole pixels, so S and V move in steps of 1/width and
            // 1/height.
            position.X = Math.Round(position.X);
            position.Y = Math.Round(position.Y);

            // The outer and inner ellipses are offset by 5 and 4 pixels from the clamped point.
            Canvas.SetLeft(this.outerEllipse, position.X - 5);
            Canvas.SetTop(this.outerEllipse, position.Y - 5);

            Canvas.SetLeft(this.innerEllipse, position.X - 4);
            Canvas.SetTop(this.innerEllipse, position.Y - 4);

            // Update passes false so that placing the marker does not write S and V back. Writing
            // them back would re-enter Update through the property-changed callbacks.
            if (updateProperties)
            {
                // Setting S fires its changed callback, which calls Update before V is assigned.
                // The marker then settles on the next line, once V is set.
                this.S = position.X / this.canvasPicker.ActualWidth;
                // Canvas Y grows downward, so V is inverted: the top edge gives V = 1 and the
                // bottom edge gives V = 0.
                this.V = 1.0 - (position.Y / this.canvasPicker.ActualHeight);
                // ValueChanged is raised only for pointer-driven changes, not when H, S or V are
                // set in code.
                this.OnValueChanged();
            }
        }

        /// <summary>
        /// Update control
        /// </summary>
        private void Update()
        {
            // Saturation and value are fixed at 1, so the background depends on hue alone. The S/V
            // gradient is drawn over it in markup.
            Color color = NGColor.ConvertHsvToRgb(this.H, 1.0, 1.0);

            this.gridMain.Background = new SolidColorBrush(color);

            // This is the inverse of the mapping in SetPosition. With S = 0.5, V = 0.25 on a
            // 200×100 canvas, the marker goes to (100, 75).
            double x = this.canvasPicker.ActualWidth * this.S;
            double y = this.canvasPicker.ActualHeight * (1.0 - this.V);

            Point position = new Point(x, y);

            this.SetPosition(position, false);
        }

        /// <summary>
        /// Run event
        /// </summary>
        private void OnValueChanged()
        {
            // The event is null when nothing has subscribed.
            if (this.ValueChanged != null)
            {
                this.ValueChanged();
            }
        }

        #region "Designer Properties"


        /// <summary>
        /// Hue Dependency property
        /// </summary>
        public static readonly DependencyProperty HProperty =
            DependencyProperty.Register(
            "H",
            typeof(double),
            typeof(ColorPicker2D),
            new UIPropertyMetadata(
                (double)0,
                new PropertyChangedCallback(
                    (DependencyObject s, DependencyPropertyChangedEventArgs e) =>
                    {
                        ((ColorPicker2D)s).Update();
                    }
                ),
                new CoerceValueCallback(
                    (DependencyObject s, object e) =>
                    {
                        Double value = (Double)e;

                        // Out-of-range hues are reset rather than wrapped, so 360 and 370 both
                        // become 0, and −5 also becomes 0.
                        if (value >= 360.0)
                        {
                            value = 0;
                        }

                        if (value < 0.0)
                        {
                            value = 0;
                        }
                        return value;
                    }
                )
            )
        );

        /// <summary>
        /// Saturation Dependency property
        /// </summary>
        public static readonly DependencyProperty SProperty =
            DependencyProperty.Register(
            "S",
            typeof(double),
            typeof(ColorPicker2D),
            new UIPropertyMetadata(
                0.5,
                new PropertyChangedCallback(
                    (DependencyObject s, DependencyPropertyChangedEventArgs e) =>
                    {
                        ((ColorPicker2D)s).Update();
                    }
                ),
                new CoerceValueCallback(
                    (DependencyObject s, object e) =>
                    {
                        Double value = (Double)e;

                        // Saturation is clamped to 0..1, so 1.2 becomes 1.0 and −0.1 becomes 0.0.
                        if (value > 1.0)
                        {
                            value = 1.0;
                        }

                        if (value < 0.0)
                        {
                            value = 0.0;
                        }

                        return value;
                    }
                )
            )
        );

        /// <summary>
        /// Value (brightness) Dependency Property
        /// </summary>
        public static readonly DependencyProperty VProperty =
         DependencyProperty.Register(
         "V",
         typeof(double),
         typeof(ColorPicker2D),
         new UIPropertyMetadata(
             0.5,
             new PropertyChangedCallback(
                 (DependencyObject s, DependencyPropertyChangedEventArgs e) =>
                 {
                     ((ColorPicker2D)s).Update();
                 }
             ),
            new CoerceValueCallback(
                 (DependencyObject s, object e) =>
                 {
                     Double value = (Double)e;

                     // Value uses the same 0..1 clamp as saturation.
                     if (value > 1.0)
                     {
                         value = 1.0;
                     }

                     if (value < 0.0)
                     {
                         value = 0.0;
                     }
                     return value;
                 }
             )
         ));

        /// <summary>
        /// Hue property
        /// </summary>
        [System.ComponentModel.Category("Common Properties")]
        public double H
        {
            get { return (Double)GetValue(HProperty); }
            set { SetValue(HProperty, value); }
        }


        /// <summary>
        /// Saturation
        /// </summary>
        [System.ComponentModel.Category("Common Properties")]
        public double S
        {
            get { return (Double)this.GetValue(SProperty); }
            set { this.SetValue(SProperty, value); }
        }

        /// <summary>
        /// Value (brightness) property
        /// </summary>
        [System.ComponentModel.Category("Common Properties")]
        public double V
        {
            get { return (Double)this.GetValue(VProperty); }
            set { this.SetValue(VProperty, value); }
        }

        #endregion

        #region "Private event handlers"

        /// <summary>
        /// React to size changed event
        /// </summary>
        /// <param name="sender">event sender</param>
        /// <param name="e">event parameters</param>
        private void canvasPicker_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            // The marker's pixel position scales with the canvas size, so it is recomputed from
            // the unchanged S and V.
            this.Update();
        }

        /// <summary>
        /// Tracks the mouse when dragging
        /// </summary>
        /// <param name="sender">sender of event</param>
        /// <param name="e">parameters of event</param>
        private void canvasPicker_MouseMove(object sender, MouseEventArgs e)
        {
            // MouseMove fires even with no button held, so the flag limits tracking to the span
            // between mouse down and mouse up.
            if (dragging)
            {
                this.SetPosition(Mouse.GetPosition(this.canvasPicker), true);
            }
        }

        /// <summary>
        /// Capture mouse and start dragging
        /// </summary>
        /// <param name="sender">sender of event</param>
        /// <param name="e">parameters of event</param>
        private void canvasPicker_MouseDown(object sender, MouseButtonEventArgs e)
        {
            dragging = true;
            // Capture keeps move events arriving after the pointer leaves the canvas. Those
            // positions are then clamped to the nearest edge.
            this.canvasPicker.CaptureMouse();
            // A single click with no movement still sets S and V.
            this.SetPosition(Mouse.GetPosition(this.canvasPicker), true);
        }

        /// <summary>
        /// Release mouse and stop dragging
        /// </summary>
        /// <param name="sender">sender of event</param>
        /// <param name="e">parameters of event</param>
        private void canvasPicker_MouseUp(object sender, MouseButtonEventArgs e)
        {
            dragging = false;
            // Without releasing capture, the canvas would keep receiving all mouse input.
            this.canvasPicker.ReleaseMouseCapture();
        }

        #endregion
    }
}
