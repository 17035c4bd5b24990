/*
 * Draws four translucent, overlapping wave shapes and animates them. The first time
 * UserControl_Loaded runs, CreatePath builds one Path per slot, filled below a single cubic Bezier
 * curve, and stores each curve segment and path in two parallel arrays linked by index. Outside
 * design mode, each curve's two control points then drift between random positions without end,
 * while each path fades in with a staggered start and slides up into place. WaveSize sets the
 * drawing area, and Amplitude bounds how far control points stray from their base positions.
 */
namespace ZalvaRo.UI
{
    using System;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Media;
    using System.Windows.Media.Animation;
    using System.Windows.Shapes;

    /// <summary>
    /// Interaction logic for SerenityWave.xaml
    /// </summary>
    public partial class SerenityWave : UserControl
    {
        public static readonly DependencyProperty WaveSizeProperty =
            DependencyProperty.Register("WaveSize", typeof(Size), typeof(SerenityWave),
            new UIPropertyMetadata(new Size(600, 200)));

        public static readonly DependencyProperty AmplitudeProperty =
            DependencyProperty.Register("Amplitude", typeof(Size), typeof(SerenityWave),
            new UIPropertyMetadata(new Size(200, 100)));

        /// <summary>
        /// Static, so every instance draws its shapes and durations from one shared generator.
        /// </summary>
        static Random random = new Random();

        /// <summary>
        /// Index i in both arrays refers to the same wave. The segments are kept so that their
        /// control points can still be animated after creation.
        /// </summary>
        BezierSegment[] bezierSegments = new BezierSegment[4];
        Path[] paths = new Path[4];

        public SerenityWave()
        {
            InitializeComponent();
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            // Loaded can fire again when the control is re-attached to the visual tree, and this
            // check keeps the paths from being built and added a second time.
            if (paths[0] != null)
            {
                return;
            }

            CreatePath();
            if (!System.ComponentModel.DesignerProperties.GetIsInDesignMode(this))
            {
                // Each control point animates from its current value through random points and
                // back again, so Point1 stays near 20% of the width and Point2 near 80%.
                for (int i = 0; i < bezierSegments.Length; i++)
                {
                    bezierSegments[i].BeginAnimation(BezierSegment.Point1Property,
                        CreateWaveAnimation(0.2, bezierSegments[i].Point1));
                    bezierSegments[i].BeginAnimation(BezierSegment.Point2Property,
                        CreateWaveAnimation(0.8, bezierSegments[i].Point2));
                }

                for (int i = 0; i < paths.Length; i++)
                {
                    // Paths start at opacity zero and fade in over 1.5 s. BeginTime staggers them
                    // at 0, 0.5, 1.0 and 1.5 s so they appear one after another.
                    paths[i].BeginAnimation(Grid.OpacityProperty,
                        new DoubleAnimation
                        {
                            From = 0,
                            To = 1,
                            Duration = TimeSpan.FromSeconds(1.5),
                            EasingFunction = new QuadraticEase { EasingMode = EasingMode.EaseOut },
                            BeginTime = TimeSpan.FromSeconds(i * 0.5)
                        });

                    // Each path also starts 80 units below its place and rises into it over 2 s,
                    // without any stagger.
                    var translateTransform = new TranslateTransform(0, 80);
                    paths[i].RenderTransform = translateTransform;
                    translateTransform.BeginAnimation(TranslateTransform.YProperty,
                        new DoubleAnimation
                        {
                            From = 80,
                            To = 0,
                            Duration = TimeSpan.FromSeconds(2),
                            EasingFunction = new QuadraticEase { EasingMode = EasingMode.EaseOut },
                        });
                }
            }
        }

        public Size WaveSize
        {
            get { return (Size)GetValue(WaveSizeProperty); }
            set { SetValue(WaveSizeProperty, value); }
        }

        public Size Amplitude
        {
            get { return (Size)GetValue(AmplitudeProperty); }
            set { SetValue(AmplitudeProperty, value); }
        }

        double RandomPlusMinusOne()
        {
            // Maps NextDouble's [0, 1) range onto [-1, 1); for example, 0.25 becomes -0.5.
            return random.NextDouble() * 2 - 1;
        }

        private void CreatePath()
        {
            for (int i = 0; i < this.bezierSegments.Length; i++)
            {
                Path path = new Path();
                path.Width = WaveSize.Width;
                path.Height = WaveSize.Height;
                path.Opacity = 0;

                var brush = new LinearGradientBrush();

                // Only the fill differs per index. Each gradient runs from a colour at alpha 50 of
                // 255 to white at the same alpha, in a different direction.
                switch (i)
                {
                    case 0:
                        brush.GradientStops.Add(new GradientStop(Color.FromArgb(50, 255, 221, 3), 0));
                        brush.GradientStops.Add(new GradientStop(Color.FromArgb(50, 255, 255, 255), 1));
                        brush.StartPoint = new Point(0.5, 0);
                        brush.EndPoint = new Point(0.5, 1);
                        break;
                    case 1:
                        brush.GradientStops.Add(new GradientStop(Color.FromArgb(50, 0, 159, 227), 0));
                        brush.GradientStops.Add(new GradientStop(Color.FromArgb(50, 255, 255, 255), 1));
                        brush.StartPoint = new Point(0, 0.5);
                        brush.EndPoint = new Point(1, 0.5);
                        break;
                    case 2:
                        brush.GradientStops.Add(new GradientStop(Color.FromArgb(50, 150, 193, 31), 0));
                        brush.GradientStops.Add(new GradientStop(Color.FromArgb(50, 255, 255, 255), 1));
                        brush.StartPoint = new Point(1, 0.5);
                        brush.EndPoint = new Point(0, 0.5);
                        break;
                    case 3:
                        brush.GradientStops.Add(new GradientStop(Color.FromArgb(50, 48, 186, 200), 0));
                        brush.GradientStops.Add(new GradientStop(Color.FromArgb(50, 255, 255, 255), 1));
                        brush.StartPoint = new Point(0.5, 0);
                        brush.EndPoint = new Point(0.5, 1);
                        break;
                }

                path.Fill = brush;
                path.StrokeThickness = 1;
                path.Stroke = new SolidColorBrush(Color.FromArgb(230, 255, 255, 255));

                var pathGeometry = new PathGeometry();
                var pathFigure = new PathFigure();
                // The curve runs at half height from 100 units left of the area to 100 units right
                // of it, so its ends lie outside the width. With the default 600 by 200 size, it
                // spans x = -100 to 700 at y = 100.
                pathFigure.StartPoint = new Point(-100, WaveSize.Height / 2);
                bezierSegments[i] = new BezierSegment();
                bezierSegments[i].Point1 = RandomPoint(0.2);
                bezierSegments[i].Point2 = RandomPoint(0.8);
                bezierSegments[i].Point3 = new Point(WaveSize.Width + 100, WaveSize.Height / 2);
                pathFigure.Segments.Add(bezierSegments[i]);
                // These edges pass false for isStroked, so only the curve gets the outline. The
                // edges close off the region between the curve and the bottom edge for the fill.
                pathFigure.Segments.Add(new LineSegment(
                    new Point(WaveSize.Width + 100, WaveSize.Height / 2), false));
                pathFigure.Segments.Add(new LineSegment(
                    new Point(WaveSize.Width + 100, WaveSize.Height), false));
                pathFigure.Segments.Add(new LineSegment(
                    new Point(-100, WaveSize.Height), false));
                pathFigure.IsClosed = true;
                pathFigure.IsFilled = true;
                pathGeometry.Figures.Add(pathFigure);
                path.Data = pathGeometry;
                paths[i] = path;
                viewGrid.Children.Add(path);
            }
        }

        private Point RandomPoint(double offset)
        {
            // x starts at the given fraction of the width and y at half height, and each moves by
            // up to the amplitude in either direction. With the defaults and offset 0.2, x falls
            // in [-80, 320) and y in [0, 200).
            return new System.Windows.Point(WaveSize.Width * offset + RandomPlusMinusOne() * Amplitude.Width, WaveSize.Height / 2 + RandomPlusMinusOne() * Amplitude.Height);
        }

        private PointAnimationUsingKeyFrames CreateWaveAnimation(double offset, Point endPoint)
        {
            var easing = new CubicEase();
            easing.EasingMode = EasingMode.EaseInOut;

            var animation = new PointAnimationUsingKeyFrames();
            // Four random key frames sit at 20%, 40%, 60% and 80% of the cycle, then the original
            // point at 100%. Each repeat therefore ends where the curve began, and the loop has no
            // jump.
            double time = 0;

            for (int i = 0; i < 4; i++)
            {
                time += 0.2;
                animation.KeyFrames.Add(new EasingPointKeyFrame(
                    RandomPoint(offset), KeyTime.FromPercent(time), easing));
            }
            animation.KeyFrames.Add(new EasingPointKeyFrame(
                    endPoint, KeyTime.FromPercent(1), easing));
            // Each animation gets its own cycle of 20 to 30 s, so the control points drift out of
            // step with one another.
            animation.Duration = TimeSpan.FromSeconds(20 + random.NextDouble() * 10);
            animation.RepeatBehavior = RepeatBehavior.Forever;
            return animation;
        }
    }
}
