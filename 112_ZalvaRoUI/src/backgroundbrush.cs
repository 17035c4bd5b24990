/*
 * Turns an NGBackground description into a WPF Brush, published through the Brush dependency
 * property. Setting Session or Background runs Update, which reads Background.Style and picks one
 * of four brush objects made once in the constructor. The chosen brush is changed in place and
 * then assigned to Brush. The picture style needs a Session: it queues two asynchronous requests,
 * one for the picture item and then one for its image, and sets Brush only when the image arrives.
 */
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace ZalvaRo.UI
{
    public class BackgroundBrush : DependencyObject
    {
        /// <summary>
        /// Uses absolute mapping, so the fade spans a fixed distance from the top rather than a
        /// fraction of the painted area. The default end at y=16 holds until Update sets
        /// FadeHeight, and below the end point the bottom colour carries on.
        /// </summary>
        private LinearGradientBrush gradientBrush;
        private SolidColorBrush solidBrush;
        private GradientStop gradientStopTop;
        private GradientStop gradientStopBottom;

        /// <summary>
        /// Absolute viewport units let Update size each tile to the loaded image's pixel
        /// dimensions.
        /// </summary>
        private ImageBrush imageBrushTile;
        /// <summary>
        /// UniformToFill covers the whole area and keeps the aspect ratio, so the overflowing part
        /// of the picture is cut off.
        /// </summary>
        private ImageBrush imageBrushFill;

        public BackgroundBrush() : base()
        {
            gradientBrush = new LinearGradientBrush();
            gradientBrush.StartPoint = new Point(0, 0);
            gradientBrush.EndPoint = new Point(0, 16);
            gradientBrush.MappingMode = BrushMappingMode.Absolute;
            gradientStopTop = new GradientStop();
            gradientStopTop.Offset = 0.0;
            gradientStopBottom = new GradientStop();
            gradientStopBottom.Offset = 1.0;
            gradientBrush.GradientStops.Add(gradientStopTop);
            gradientBrush.GradientStops.Add(gradientStopBottom);

            solidBrush = new SolidColorBrush();

            imageBrushTile = new ImageBrush();
            imageBrushTile.TileMode = TileMode.Tile;
            imageBrushTile.ViewportUnits = BrushMappingMode.Absolute;

            imageBrushFill = new ImageBrush();
            imageBrushFill.Stretch = Stretch.UniformToFill;
        }

        #region Dependency Properties

        public NGSession Session
        {
            get { return (NGSession)GetValue(SessionProperty); }
            set { SetValue(SessionProperty, value); }
        }

        /// <summary>
        /// Update also runs on Session changes, so a picture background set before any Session
        /// exists is loaded once the Session arrives.
        /// </summary>
        public static readonly DependencyProperty SessionProperty =
            DependencyProperty.Register("Session", typeof(NGSession), typeof(BackgroundBrush),
            new UIPropertyMetadata((NGSession)null, (DependencyObject s, DependencyPropertyChangedEventArgs e) =>
            {
                BackgroundBrush v = (BackgroundBrush)s;
                v.Update();
            }));

        public Brush Brush
        {
            get { return (Brush)GetValue(BrushProperty); }
            set { SetValue(BrushProperty, value); }
        }

        /// <summary>
        /// Brush has no change callback. It is the output that Update writes.
        /// </summary>
        public static readonly DependencyProperty BrushProperty =
            DependencyProperty.Register("Brush", typeof(Brush), typeof(BackgroundBrush),
            new UIPropertyMetadata((PropertyChangedCallback)null));

        public NGBackground Background
        {
            get { return (NGBackground)GetValue(BackgroundProperty); }
            set { SetValue(BackgroundProperty, value); }
        }

        public static readonly DependencyProperty BackgroundProperty =
            DependencyProperty.Register("Background", typeof(NGBackground), typeof(BackgroundBrush),
            new UIPropertyMetadata(default(NGBackground), (DependencyObject s, DependencyPropertyChangedEventArgs e) =>
            {
                BackgroundBrush v = (BackgroundBrush)s;
                v.Update();
            }));

        #endregion

        private void Update()
        {
            // There is no default case. A style not listed here leaves Brush as it was, and so
            // does Picture while Session is null.
            switch (Background.Style)
            {
                case NGBackground.BackgroundStyles.SolidColor:
                    solidBrush.Color = Background.Color;
                    Brush = solidBrush;
                    break;

                case NGBackground.BackgroundStyles.GradientColor:
                    gradientStopTop.Color = Background.Color;
                    gradientStopBottom.Color = Background.SecondColor;
                    // Example: a FadeHeight of 100 fades from Color at y=0 to SecondColor at
                    // y=100, and the area below that is solid SecondColor.
                    gradientBrush.EndPoint = new Point(0, Background.FadeHeight);
                    Brush = gradientBrush;
                    break;

                case NGBackground.BackgroundStyles.Picture:
                    if (Session != null)
                    {
                        // The first request resolves PictureUID to its picture item. The nested
                        // second request fetches the bitmap from that item's FileWeb. Both pass
                        // null as the error callback.
                        Session.PictureController.QueueLoadAncestorsAndItem(Background.PictureUID, (NGItemListController<NGPicture>.LoadAncestorsAndItemResult rp) =>
                        {
                            Session.PictureController.QueueGetImage(rp.Item.FileWeb, (BitmapImage ri) =>
                            {
                                // Background.Stretch is read when the image arrives, not when the
                                // request was queued.
                                if (Background.Stretch)
                                {
                                    imageBrushFill.ImageSource = ri;
                                    Brush = imageBrushFill;
                                }
                                else
                                {
                                    imageBrushTile.ImageSource = ri;

                                    // Example: a 64×48 pixel image repeats every 64 units across
                                    // and every 48 units down.
                                    imageBrushTile.Viewport = new Rect(0, 0, ri.PixelWidth, ri.PixelHeight);
                                    Brush = imageBrushTile;
                                }
                            }, null);
                        }, null);
                    }
                    break;
            }
        }
    }
}
