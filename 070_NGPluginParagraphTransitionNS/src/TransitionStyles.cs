/*
 * Builds a resource dictionary of frozen drawing brushes, one per transition id, each filling one
 * or two gray shapes parsed from path markup in a 100 by 20 space. Most outlines are written out
 * in full, while repeated edges come from static helpers that return path segments to append.
 * Those helpers walk right to left, continuing an outline that has just reached the right side,
 * and the trailing Z closes it.
 */
using System;
using System.Globalization;
using System.Text;
using System.Windows;
using System.Windows.Media;

namespace NGPluginParagraphTransitionNS {
    /// <summary>
    /// Preview brushes for the transition styles, keyed by the ids stored under transitionstyle
    /// (the list in EditorControlDefault). Each brush draws the shape of the transition in a
    /// 100 x 20 strip; an unknown id gives null.
    /// </summary>
    public class TransitionStyles : ResourceDictionary {

        /// <summary>
        /// The shared coordinate space: every path string and helper assumes x from 0 to 100 and y
        /// from 0 to 20, and the transparent frame spans exactly this box.
        /// </summary>
        const double Width = 100;
        const double Height = 20;

        public TransitionStyles() : base() {
            // Each shape is a closed, filled path; this one is the triangle with corners (0,0),
            // (100,0) and (0,20).
            Add("topleft", "M0,0 H100 L0,20 Z");
            Add("bottomright", "M100,0 V20 H0 Z");
            Add("topright", "M0,0 H100 V20 Z");
            Add("bottomleft", "M0,0 L100,20 H0 Z");
            Add("slanttopleft", "M0,0 H100 V6 L0,20 Z");
            Add("slantbottomright", "M100,0 V20 H0 V14 Z");
            Add("slanttopright", "M0,0 H100 V20 L0,6 Z");
            Add("slantbottomleft", "M0,0 L100,14 V20 H0 Z");
            Add("topround", "M0,0 H100 V6 Q50,34 0,6 Z");
            Add("bottomround", "M0,14 Q50,-14 100,14 V20 H0 Z");
            Add("tophollow", "M0,0 H100 V20 Q50,-6 0,20 Z");
            Add("bottomhollow", "M0,0 Q50,26 100,0 V20 H0 Z");
            Add("bowtopleft", "M0,0 H100 Q20,2 0,20 Z");
            Add("bowbottomright", "M100,0 V20 H0 Q80,18 100,0 Z");
            Add("bowtopright", "M0,0 H100 V20 Q80,2 0,0 Z");
            Add("bowbottomleft", "M0,0 Q20,18 100,20 H0 Z");
            AddDouble("doubletopleft", "M0,0 H100 L0,20 Z", "M0,0 H100 V6 L0,20 Z");
            AddDouble("doublebottomright", "M100,0 V20 H0 Z", "M100,0 V20 H0 V14 Z");
            AddDouble("doubletopright", "M0,0 H100 V20 Z", "M0,0 H100 V20 L0,6 Z");
            AddDouble("doublebottomleft", "M0,0 L100,20 H0 Z", "M0,0 L100,14 V20 H0 Z");
            Add("arrowtop", "M0,0 H100 V4 L50,20 L0,4 Z");
            Add("arrowbottom", "M0,16 L50,0 L100,16 V20 H0 Z");
            Add("wavetopleft", "M0,0 H100 V4 C80,12 70,0 50,8 C30,16 20,8 0,20 Z");
            Add("wavebottomright", "M0,20 H100 V0 C80,12 70,4 50,12 C30,20 20,12 0,16 Z");
            Add("wavetopright", "M0,0 H100 V20 C80,8 70,16 50,8 C30,0 20,12 0,4 Z");
            Add("wavebottomleft", "M0,0 C20,12 30,4 50,12 C70,20 80,12 100,16 V20 H0 Z");
            Add("cresttopleft", "M0,0 H100 V4 Q75,2 70,10 Q60,4 40,14 Q25,8 0,20 Z");
            Add("crestbottomright", "M100,0 V20 H0 V16 Q25,18 30,10 Q40,16 60,6 Q75,12 100,0 Z");
            Add("cresttopright", "M0,0 H100 V20 Q75,8 60,14 Q40,4 30,10 Q25,2 0,4 Z");
            Add("crestbottomleft", "M0,0 Q25,12 40,6 Q60,16 70,10 Q75,18 100,16 V20 H0 Z");
            // The outline runs along the top, down the right edge to y 6, then through the teeth
            // back to x 0; Z returns to the origin.
            Add("zigzagtop", "M0,0 H100 V6" + Pattern(10, 6, 14, false) + " Z");
            Add("zigzagbottom", "M0,20 H100 V14" + Pattern(10, 14, 6, false) + " Z");
            Add("carpettop", "M0,0 H100 V6" + Fringe(5, 6, 14) + " Z");
            Add("carpetbottom", "M0,20 H100 V14" + Fringe(5, 14, 6) + " Z");
            Add("bubblestop", "M0,0 H100 V8 H0 Z" + Circles(8, 3.5));
            Add("bubblesbottom", "M0,12 H100 V20 H0 Z" + Circles(12, 3.5));
            Add("curtaintop", "M0,0 H100 V6" + Scallops(8, 6, 16) + " Z");
            Add("curtainbottom", "M0,20 H100 V14" + Scallops(8, 14, 4) + " Z");
            Add("sawtop", "M0,0 H100 V6" + Pattern(10, 6, 16, true) + " Z");
            Add("sawbottom", "M0,20 H100 V14" + Pattern(10, 14, 4, true) + " Z");
            Add("tickettop", "M0,0 H100 V10" + Scallops(10, 10, 4) + " Z");
            Add("ticketbottom", "M0,20 H100 V10" + Scallops(10, 10, 16) + " Z");
            Add("trianglestop", "M0,0 H100 V2" + Pattern(4, 2, 20, false) + " Z");
            Add("trianglesbottom", "M0,20 H100 V18" + Pattern(4, 18, 0, false) + " Z");
            Add("starstop", "M0,0 H100 V6 H0 Z" + Stars(12, 3.5));
            Add("starsbottom", "M0,14 H100 V20 H0 Z" + Stars(8, 3.5));
            Add("bulgetop", "M0,0 H100 V4 H70 C60,4 60,18 50,18 C40,18 40,4 30,4 H0 Z");
            Add("bulgebottom", "M0,16 H30 C40,16 40,2 50,2 C60,2 60,16 70,16 H100 V20 H0 Z");
            Add("organictop", "M0,0 H100 V8 C90,14 80,4 65,10 C50,18 40,6 25,12 C15,16 8,8 0,12 Z");
            Add("organicbottom", "M0,12 C10,6 20,14 35,8 C50,2 60,14 75,10 C88,6 94,12 100,8 V20 H0 Z");
        }

        // Zigzag from right to left: count teeth between baseline and tip; saw teeth have a
        // vertical edge on one side.
        static string Pattern(int count, double baseline, double tip, bool saw) {
            StringBuilder path = new StringBuilder();
            // Example Pattern(10, 6, 14, false): step is 10, the first tooth gives " L95,14 L90,6"
            // and the last " L5,14 L0,6".
            double step = Width / count;
            for (int i = count; i > 0; i--) {
                double x = i * step;
                if (saw) {
                    // Saw teeth rise straight from the baseline point the path already stands on,
                    // then slant back; invariant culture keeps a decimal point such as 12.5 that
                    // the path parser can read.
                    path.AppendFormat(CultureInfo.InvariantCulture, " L{0},{1} L{2},{3}", x, tip, x - step, baseline);
                } else {
                    path.AppendFormat(CultureInfo.InvariantCulture, " L{0},{1} L{2},{3}", x - step / 2, tip, x - step, baseline);
                }
            }
            return path.ToString();
        }

        // Fringe of thin rectangles from right to left.
        static string Fringe(double step, double baseline, double tip) {
            StringBuilder path = new StringBuilder();
            // Each pass draws a tab half a step wide from baseline to tip; Fringe(5, 6, 14) begins
            // " L100,14 L97.5,14 L97.5,6 L95,6" and runs 20 times down to x 0.
            for (double x = Width; x > 0; x -= step) {
                path.AppendFormat(CultureInfo.InvariantCulture, " L{0},{1} L{2},{1} L{2},{3} L{4},{3}", x, tip, x - step / 2, baseline, x - step);
            }
            return path.ToString();
        }

        // Half-round arcs from right to left, bulging towards tip.
        static string Scallops(int count, double baseline, double tip) {
            StringBuilder path = new StringBuilder();
            double step = Width / count;
            for (int i = count; i > 0; i--) {
                double x = i * step;
                // The control point sits as far past tip as baseline lies before it, because a
                // quadratic curve's midpoint lies halfway to its control point; Scallops(8, 6, 16)
                // uses control y 26 and peaks at exactly 16.
                path.AppendFormat(CultureInfo.InvariantCulture, " Q{0},{1} {2},{3}", x - step / 2, 2 * tip - baseline, x - step, baseline);
            }
            return path.ToString();
        }

        // A row of circles along y.
        static string Circles(double y, double radius) {
            StringBuilder path = new StringBuilder();
            // Ten circles centred at x 5, 15, up to 95; each is two half arcs there and back,
            // since one arc cannot start and end at the same point.
            for (double x = 5; x < Width; x += 10) {
                path.AppendFormat(CultureInfo.InvariantCulture, " M{0},{1} A{2},{2} 0 1 1 {3},{1} A{2},{2} 0 1 1 {0},{1} Z", x - radius, y, radius, x + radius);
            }
            return path.ToString();
        }

        // A row of five-pointed stars centred on y.
        static string Stars(double y, double radius) {
            StringBuilder path = new StringBuilder();
            for (double x = 5; x < Width; x += 10) {
                for (int i = 0; i < 10; i++) {
                    // Ten points 36 degrees apart, starting straight up because y grows downwards,
                    // alternate between the full radius and 45 percent of it to form five tips.
                    double angle = Math.PI * i / 5 - Math.PI / 2;
                    double r = (i % 2 == 0) ? radius : radius * 0.45;
                    // An M on the first point opens a new subpath per star, which the Z below
                    // closes.
                    path.AppendFormat(CultureInfo.InvariantCulture, "{0}{1},{2}", (i == 0) ? " M" : " L", x + r * Math.Cos(angle), y + r * Math.Sin(angle));
                }
                path.Append(" Z");
            }
            return path.ToString();
        }

        void Add(string id, string shape) {
            AddDouble(id, shape, null);
        }

        // The second shape is drawn over the first in a lighter tone (the "double" styles).
        void AddDouble(string id, string shape, string secondShape) {
            DrawingGroup drawing = new DrawingGroup();
            // Transparent frame, so every brush keeps the full strip and the shape stays in place.
            drawing.Children.Add(new GeometryDrawing(Brushes.Transparent, null, new RectangleGeometry(new Rect(0, 0, Width, Height))));
            // F1 selects the nonzero fill rule for the parsed shape, which is filled in gray
            // without an outline.
            drawing.Children.Add(new GeometryDrawing(Brushes.Gray, null, Geometry.Parse("F1 " + shape)));
            if (secondShape != null) {
                drawing.Children.Add(new GeometryDrawing(Brushes.DarkGray, null, Geometry.Parse("F1 " + secondShape)));
            }
            // Fill stretches the 100 by 20 drawing to whatever area the brush paints, without
            // keeping its proportions.
            DrawingBrush brush = new DrawingBrush(drawing) { Stretch = Stretch.Fill };
            // Freezing makes the shared brush read-only; the indexer then stores it, replacing any
            // earlier brush under the same id.
            brush.Freeze();
            this[id] = brush;
        }
    }
}
