/*
 * Draws a ring of twelve clickable segments on canvasMain and uses it to pick a color. Segment i
 * gets the selected color's hue plus 30·i degrees, so segment 0, at the top, always shows the
 * current selection. ColorMode rebuilds the ring, and the mode decides which segments stick out
 * further. Changing SelectedColor only repaints the existing polygons. Clicking a segment, or
 * dragging one onto segment 0 when AllowDrag is set, writes SelectedColor and raises
 * PropertyChanged.
 */
using System.Windows; 
using System.Windows.Input; 
using System.Windows.Controls; 
using System.Windows.Media; 
using System.ComponentModel;
using System.Xml.Linq;
using System;
using System.Runtime.CompilerServices; 
using System.Windows.Shapes;

namespace ZalvaRo.UI
{
    /// <summary>
    /// A wheel allowing the user to select a color
    /// </summary>
    public partial class ColorWheel : UserControl, INotifyPropertyChanged
    {
        /// <summary>
        /// Mouse position saved on MouseDown. It is measured against the same null reference as in
        /// SegmentMouseMove, so the two can be subtracted to test the drag threshold.
        /// </summary>
        private Point dragStartPoint;

        /// <summary>
        /// Set by MouseDown and cleared by MouseUp or after a drag finishes. MouseMove only starts
        /// a drag while it is true.
        /// </summary>
        private bool dragging;

        /// <summary>
        /// The color mode
        /// </summary>
        [Category("Common Properties")]
        public ColorModes ColorMode
        {
            get { return (ColorModes)this.GetValue(ColorModeProperty); }
            set { this.SetValue(ColorModeProperty, value); }
        }

        /// <summary>
        /// The selected color
        /// </summary>
        [Category("Common Properties")]
        public Color SelectedColor
        {
            get { return (Color)this.GetValue(SelectedColorProperty); }
            set { this.SetValue(SelectedColorProperty, value); }
        }

        /// <summary>
        /// Gets or sets if the user is allowed to drag the colors
        /// </summary>
        [Category("Common Properties")]
        public bool AllowDrag
        {
            get { return (bool)this.GetValue(AllowDragProperty); }
            set { this.SetValue(AllowDragProperty, value); }
        }

        public ColorWheel()
        {
            InitializeComponent();
            // Dependency property callbacks do not run for default values, so the first wheel is
            // drawn here with the defaults (Triads, SteelBlue).
            UpdateWheel();
        }
        /// <summary>
        /// Updates the selector
        /// </summary>
        private void UpdateWheel()
        {
            // All modes use 12 segments and differ only in extraOffset, which picks the segments
            // drawn at radius 90 instead of 80. Complementary (6) picks segment 6 (180°), Triads
            // (4) picks 4 and 8 (120°, 240°), Tetrads (3) picks 3, 6 and 9, and Analogous (0)
            // picks the neighbours 1 and 11. Any other value leaves the canvas untouched.
            switch (ColorMode)
            {
                case ColorModes.Complementary:
                    CreateColourWheel(100, 100, 80, 90, 95, 50, 12, 6, 1, SelectedColor);
                    break;
                case ColorModes.Triads:
                    CreateColourWheel(100, 100, 80, 90, 95, 50, 12, 4, 1, SelectedColor);
                    break;
                case ColorModes.Tetrads:
                    CreateColourWheel(100, 100, 80, 90, 95, 50, 12, 3, 1, SelectedColor);
                    break;
                case ColorModes.Analogous:
                    CreateColourWheel(100, 100, 80, 90, 95, 50, 12, 0, 1, SelectedColor);
                    break;
            }
            
        }
        /// <summary>
        /// Generates a color wheel with the given parameters
        /// </summary>
        /// <param name="centerX"></param>
        /// <param name="centerY"></param>
        /// <param name="outerRadius"></param>
        /// <param name="innerRadius"></param>
        /// <param name="Segments"></param>
        private void CreateColourWheel(double centerX, double centerY, double outerRadius, double outerRadiusExtra, double outerRadiusPrimary, double innerRadius, int Segments, int extraOffset, double margin, Color color)
        {
            // With 12 segments the step is 30 degrees. The ring starts at -15.5° so that segment
            // 0, after the margin is trimmed, spans -15° to 14° around the top.
            double pieStep = 360 / Segments;
            var startAngle = -pieStep / 2 - margin / 2;
            var hsv = NGColor.ConvertRgbToHsv(color);

            // The ring is rebuilt from scratch. UpdateWheelColor depends on the children being
            // exactly these polygons in segment order.
            canvasMain.Children.Clear();

            for (int i = 0; i < Segments; i++)
            {
                double or;
                // Segment 0 is the selected color and always gets the largest radius.
                if (i == 0)
                {
                    or = outerRadiusPrimary;
                }
                else
                {
                    if (extraOffset == 0)
                    {
                        or = i == 1 || i == Segments - 1 ? outerRadiusExtra : outerRadius;
                    }
                    else
                    {
                        or = i % extraOffset == 0 ? outerRadiusExtra : outerRadius;
                    }
                }

                // Only segment 0 accepts drops. Each segment is inset by margin/2 on both sides,
                // which leaves a 1° gap between neighbours.
                canvasMain.Children.Add(CreateBlockPolyline(centerX, centerY, or, innerRadius, startAngle + margin / 2, startAngle + pieStep - margin / 2, NGColor.ConvertHsvToRgb(hsv), i == 0));
                startAngle += pieStep;
                // Hue wraps back into range, for example 350 + 30 = 380 becomes 20.
                hsv.H = hsv.H + pieStep;
                if (hsv.H > 360)
                {
                    hsv.H = hsv.H - 360;
                }
            }
        }
        /// <summary>
        /// Updates the colors of the wheel
        /// </summary>
        /// <param name="Segments"></param>
        private void UpdateWheelColor(int Segments)
        {
            // Repaints in place with the same hue stepping as CreateColourWheel. It does nothing
            // if the canvas does not hold exactly Segments children.
            if (canvasMain.Children.Count == Segments)
            {
                var pieStep = 360 / Segments;
                var hsv = NGColor.ConvertRgbToHsv(SelectedColor);
                for (int i = 0; i < Segments; i++)
                {
                    ((Polygon)canvasMain.Children[i]).Fill = new SolidColorBrush(NGColor.ConvertHsvToRgb(hsv));
                    hsv.H = hsv.H + pieStep;
                    if (hsv.H > 360)
                    {
                        hsv.H = hsv.H - 360;
                    }
                }
            }
        }
        /// <summary>
        /// Creates a Polyline at the specified angle and location for the segment of the color wheel.
        /// </summary>
        /// <param name="centerX"></param>
        /// <param name="centerY"></param>
        /// <param name="outerRadius"></param>
        /// <param name="innerRadius"></param>
        /// <param name="startAngle"></param>
        /// <param name="endAngle"></param>
        /// <param name="color"></param>
        /// <returns></returns>
        private Polygon CreateBlockPolyline(double centerX, double centerY, double outerRadius, double innerRadius, double startAngle, double endAngle, Color color, bool allowDrop)
        {
            var polygon = new Polygon();
            // A hover outline appears only while the pointer is over the segment. The stroke is
            // null otherwise.
            polygon.MouseEnter += (s, e) => { ((Polygon)s).Stroke = Brushes.Orange; };
            polygon.MouseLeave += (s, e) => { ((Polygon)s).Stroke = null; };
            polygon.MouseDown += SegmentMouseDown;
            polygon.MouseMove += SegmentMouseMove;
            polygon.MouseUp += SegmentMouseUp;
            if (allowDrop)
            {
                polygon.AllowDrop = true;
                polygon.DragEnter += SegmentDragOver;
                polygon.DragOver += SegmentDragOver;
                polygon.Drop += SegmentDrop;
            }


            polygon.Cursor = Cursors.Hand;
            polygon.Fill = new SolidColorBrush(color);
            polygon.StrokeThickness = 1;
            polygon.StrokeDashCap = PenLineCap.Flat;
            var points = CreateBlockPoints(centerX, centerY, outerRadius, innerRadius, startAngle, endAngle);
            polygon.Points = points;
            return polygon;
        }
        /// <summary>
        /// Creates the points required for a single color on the wheel. 
        /// Each segment is based on one Polyline.
        /// </summary>
        /// <param name="centerX"></param>
        /// <param name="centerY"></param>
        /// <param name="outerRadius"></param>
        /// <param name="innerRadius"></param>
        /// <param name="startAngle"></param>
        /// <param name="endAngle"></param>
        /// <returns></returns>
        private static PointCollection CreateBlockPoints(double centerX, double centerY, double outerRadius, double innerRadius, double startAngle, double endAngle)
        {
            double x;
            double y;

            PointCollection points = new PointCollection();
            // Angles are in degrees clockwise from the top, since x uses sin and y subtracts cos.
            // The outer arc is sampled every 4°. For -15 to 14 that gives -15, -11, …, 13, and
            // then the exact end point 14 is added.
            for (double i = startAngle; i <= endAngle; i += 4)
            {
                x = centerX + outerRadius * Math.Sin((i / 360) * Math.PI * 2);
                y = centerY - outerRadius * Math.Cos((i / 360) * Math.PI * 2);
                points.Add(new Point(x, y));
            }
            x = centerX + outerRadius * Math.Sin((endAngle / 360) * Math.PI * 2);
            y = centerY - outerRadius * Math.Cos((endAngle / 360) * Math.PI * 2);
            points.Add(new Point(x, y));
            // The inner arc runs backwards from the end angle (14, 10, …, -14, then -15), so the
            // points go round the ring segment in order and the polygon closes itself.
            for (double i = endAngle; i >= startAngle; i -= 4)
            {
                x = centerX + innerRadius * Math.Sin((i / 360) * Math.PI * 2);
                y = centerY - innerRadius * Math.Cos((i / 360) * Math.PI * 2);
                points.Add(new Point(x, y));
            }
            x = centerX + innerRadius * Math.Sin((startAngle / 360) * Math.PI * 2);
            y = centerY - innerRadius * Math.Cos((startAngle / 360) * Math.PI * 2);
            points.Add(new Point(x, y));
            return points;
        }


        private void SegmentMouseDown(object sender, MouseButtonEventArgs e)
        {
            // Records the drag start point only. Selection waits for MouseUp.
            dragStartPoint = e.GetPosition(null);
            dragging = true;
        }
        private void SegmentMouseUp(object sender, MouseButtonEventArgs e)
        {
            dragging = false;
            var poly = sender as Polygon;
            var poly2 = poly.Fill as SolidColorBrush;
            // Setting SelectedColor fires its callback, which repaints the ring so the clicked
            // color moves to segment 0. The callback runs only if the color actually changed, but
            // PropertyChanged is raised either way.
            this.SelectedColor = poly2.Color;
            OnPropertyChanged("SelectedColor");
            dragging = false;
        }
        private void SegmentMouseMove(object sender, MouseEventArgs e)
        {
            if (dragging)
            {
                // A drag begins only when AllowDrag is set, the left button is held and the
                // pointer has moved past the system drag distance on either axis.
                if (AllowDrag && e.LeftButton == MouseButtonState.Pressed)
                {
                    Point mousePos = e.GetPosition(null);
                    Vector diff = this.dragStartPoint - mousePos;

                    if (Math.Abs(diff.X) > SystemParameters.MinimumHorizontalDragDistance ||
                        Math.Abs(diff.Y) > SystemParameters.MinimumVerticalDragDistance)
                    {
                        // The payload holds the source polygon and its fill color, stored under
                        // its own type key. The drop handlers read it back by that key and use the
                        // polygon to reject a drop on itself.
                        var myData = new DragDataColor((UIElement)sender, ((SolidColorBrush)((Polygon)sender).Fill).Color);
                        var dobj = new DataObject();
                        dobj.SetData(typeof(DragDataColor), myData);

                        // DoDragDrop does not return until the drag ends, so dragging is cleared
                        // only after the drop has been handled.
                        DragDrop.DoDragDrop(this, dobj, DragDropEffects.Move);
                        dragging = false;
                    }
                }
            }
        }
        public event PropertyChangedEventHandler PropertyChanged;
        public void OnPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        private void SegmentDragOver(object sender, DragEventArgs e)
        {
            // The default is to refuse. Move is allowed only for a color payload coming from a
            // different segment, which also rules out dropping segment 0 onto itself.
            e.Handled = true;
            e.Effects = DragDropEffects.None;
            var dataToCheck = e.Data.GetData(typeof(DragDataColor)) as DragDataColor;
            if (dataToCheck != null)
            {
                if (dataToCheck.InvokingControl != sender)
                {
                    e.Effects = DragDropEffects.Move;
                }
            }
        }

        private void SegmentDrop(object sender, DragEventArgs e)
        {
            var go = e.Data.GetData(typeof(DragDataColor)) as DragDataColor;
            if (go != null && go.InvokingControl != sender)
            {
                    // A drop makes the dragged color the selection, and the same repaint as a
                    // click follows.
                    SelectedColor = go.Color;
                    OnPropertyChanged("SelectedColor");
            }
        }

        /// <summary>
        /// The color mode
        /// </summary>
        public static readonly DependencyProperty ColorModeProperty =
                DependencyProperty.Register("ColorMode", typeof(ColorModes), typeof(ColorWheel), new UIPropertyMetadata(ColorModes.Triads, (s, e) => { ((ColorWheel)s).UpdateWheel(); }));

        /// <summary>
        /// The selected color
        /// </summary>
        public static readonly DependencyProperty SelectedColorProperty =
                DependencyProperty.Register("SelectedColor", typeof(Color), typeof(ColorWheel), new UIPropertyMetadata(Colors.SteelBlue, (s, e) => { ((ColorWheel)s).UpdateWheelColor(12); }));

        /// <summary>
        /// Whether the user is allowed to drag the colors
        /// </summary>
        public static readonly DependencyProperty AllowDragProperty =
                DependencyProperty.Register("AllowDrag", typeof(bool), typeof(ColorWheel), new UIPropertyMetadata(false));

        public enum ColorModes
        {
            Complementary = 0,
            Triads = 1,
            Tetrads = 2,
            Analogous = 3,
        }
    }
}
