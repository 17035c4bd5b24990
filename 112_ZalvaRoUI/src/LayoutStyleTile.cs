/*
 * A tile for one layout style that shows selection by animating its template's border. Changing
 * IsSelected recolors PART_border and animates two dependency properties, BorderMargin and
 * FrameThickness. Their change callbacks copy each animated value onto the border's margin and
 * thickness on every tick. The two DoubleAnimation objects are created on first use and reused,
 * each running 250 ms with a cubic ease. OnApplyTemplate fetches the border and replays the
 * selection state, so a selection made earlier is shown once the template exists.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using System.Windows.Media;

namespace ZalvaRo.UI
{
    public class LayoutStyleTile : Control
    {
        /// <summary>
        /// Null until OnApplyTemplate runs; every visual update skips itself while it is null.
        /// </summary>
        private Border partBorder;

        private DoubleAnimation borderAnimation;
        private DoubleAnimation thicknessAnimation;
  


        /// <summary>
        /// Set only by the constructors; the parameterless one supplies a new empty NGLayoutStyle.
        /// </summary>
        public NGLayoutStyle LayoutStyle
        {
            get;
            private set;
        }

        /// <summary>
        /// Read from LayoutStyle on every access, with nothing cached.
        /// </summary>
        public string Caption
        {
            get
            {
                return LayoutStyle.Caption;
            }
        }



        public static readonly DependencyProperty SessionProperty =
            DependencyProperty.Register("Session", typeof(NGSession), typeof(LayoutStyleTile), new UIPropertyMetadata(null));

        public NGSession Session
        {
            get { return (NGSession)GetValue(SessionProperty); }
            set { SetValue(SessionProperty, value);}
        }


        public static readonly DependencyProperty IsSelectedProperty =
            DependencyProperty.Register("IsSelected", typeof(bool), typeof(LayoutStyleTile), new UIPropertyMetadata(false, (DependencyObject s, DependencyPropertyChangedEventArgs e) =>
            {
                ((LayoutStyleTile)s).IsSelectedChanged();
            }));

        public bool IsSelected
        {
            get { return (bool)GetValue(IsSelectedProperty); }
            set { SetValue(IsSelectedProperty, value); }
        }

        /// <summary>
        /// Selected tiles get a SteelBlue border whose margin animates toward 3 and thickness
        /// toward 2. Unselected tiles get LightGray, margin toward 10 and thickness toward 1. No
        /// From is set, so each animation starts from the property's current value.
        /// </summary>
        private void IsSelectedChanged()
        {
            if (partBorder != null)
            {
                if (IsSelected)
                {
                    partBorder.BorderBrush = Brushes.SteelBlue;
                    
                    // The shared animation object is retargeted before each BeginAnimation, so a
                    // new call replaces one still running.
                    BorderAnimation.To = 3;                    
                    BeginAnimation(BorderMarginProperty, BorderAnimation);

                    ThicknessAnimation.To = 2;                    
                    BeginAnimation(FrameThicknessProperty, ThicknessAnimation);
                }
                else
                {
                    partBorder.BorderBrush = Brushes.LightGray;

                    BorderAnimation.To = 10;
                    BeginAnimation(BorderMarginProperty, BorderAnimation);

                    ThicknessAnimation.To = 1;
                    BeginAnimation(FrameThicknessProperty, ThicknessAnimation);
                }
            }
        }



        /// <summary>
        /// The default of 8 is not the unselected target of 10. The first IsSelectedChanged after
        /// the template is applied therefore animates the margin from 8 to 10.
        /// </summary>
        public static readonly DependencyProperty BorderMarginProperty =
            DependencyProperty.Register("BorderMargin", typeof(double), typeof(LayoutStyleTile), new FrameworkPropertyMetadata(8.0, FrameworkPropertyMetadataOptions.AffectsArrange, (DependencyObject s, DependencyPropertyChangedEventArgs e) =>
            {
                ((LayoutStyleTile)s).BorderMarginChanged((double)e.NewValue, (double)e.OldValue);                      
            }));

        public double BorderMargin
        {
            get { return (double)GetValue(BorderMarginProperty); }
            set { SetValue(BorderMarginProperty, value); }
        }

        /// <summary>
        /// Called on every animation tick; a value of 3 becomes a uniform margin of 3 on all four
        /// sides.
        /// </summary>
        private void BorderMarginChanged(double newValue, double oldValue)
        {
            if (partBorder != null)
            {
                partBorder.Margin = new Thickness(newValue);
            }
        }


        /// <summary>
        /// The default of 1 matches the unselected target, so an unselected tile's thickness does
        /// not visibly change on first display.
        /// </summary>
        public static readonly DependencyProperty FrameThicknessProperty =
            DependencyProperty.Register("FrameThickness", typeof(double), typeof(LayoutStyleTile), new FrameworkPropertyMetadata(1.0, FrameworkPropertyMetadataOptions.AffectsArrange, (DependencyObject s, DependencyPropertyChangedEventArgs e) =>
            {
                ((LayoutStyleTile)s).FrameThicknessChanged((double)e.NewValue, (double)e.OldValue);
            }));

        public double FrameThickness
        {
            get { return (double)GetValue(FrameThicknessProperty); }
            set { SetValue(FrameThicknessProperty, value); }
        }

        private void FrameThicknessChanged(double newValue, double oldValue)
        {
            if (partBorder != null)
            {
                // Copies the animated value onto the border as a uniform thickness, mirroring
                // BorderMarginChanged.
                partBorder.BorderThickness = new Thickness(newValue);
            }
        }



        /// <summary>
        /// Created on first use with a 250 ms duration and a cubic ease; only To changes between
        /// uses.
        /// </summary>
        private DoubleAnimation BorderAnimation
        {
            get
            {
                if (borderAnimation == null)
                {
                    borderAnimation = new DoubleAnimation();
                    borderAnimation.Duration = new Duration(TimeSpan.FromMilliseconds(250));
                    borderAnimation.EasingFunction = new CubicEase();
                }

                return borderAnimation;
            }
        }


        /// <summary>
        /// Built the same way as BorderAnimation, but kept separate so both properties can animate
        /// at the same time.
        /// </summary>
        private DoubleAnimation ThicknessAnimation
        {
            get
            {
                if (thicknessAnimation == null)
                {
                    thicknessAnimation = new DoubleAnimation();
                    thicknessAnimation.Duration = new Duration(TimeSpan.FromMilliseconds(250));
                    thicknessAnimation.EasingFunction = new CubicEase();
                }

                return thicknessAnimation;
            }
        }


        static LayoutStyleTile()
        {
            FrameworkElement.DefaultStyleKeyProperty.OverrideMetadata(typeof(LayoutStyleTile), new FrameworkPropertyMetadata(typeof(LayoutStyleTile)));
        }
        

        public LayoutStyleTile()
        {
            LayoutStyle = new NGLayoutStyle();
        }


        /// <summary>
        /// Does not chain to the parameterless constructor, so no placeholder style is created and
        /// LayoutStyle is whatever was passed.
        /// </summary>
        public LayoutStyleTile(NGSession session, NGLayoutStyle layoutStyle)
        {
            Session = session;
            LayoutStyle = layoutStyle;
        }


        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();

            partBorder = (Border)GetTemplateChild("PART_border");

            // Brings the new border in line with the current IsSelected value, which may have been
            // set before the template existed.
            IsSelectedChanged();
        }
    }
}
