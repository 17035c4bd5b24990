/*
 * Draws a single tab in one state: a border element with rounded top corners, a text block inside
 * it, and a rectangle filled with the border fallback color. Each public setting is a dependency
 * property whose change callback pushes the new value straight onto those named elements. Each
 * color pair shares an Update method, which uses the primary color unless it equals
 * Colors.Transparent, in which case it uses the fallback. WPF runs these callbacks only when a
 * value changes, not for the registered default, so until a property is set the elements keep
 * whatever the markup gave them.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace ZalvaRo.UI
{
	/// <summary>
	/// Interaction logic for TabPreviewOneState.xaml
	/// </summary>
	public partial class TabPreviewOneState
    {
		/// <summary>
		/// Only loads the markup. No Update method runs here, so registered defaults such as
		/// LightGray or a corner radius of 8 are not pushed to the elements by this constructor.
		/// </summary>
		public TabPreviewOneState()
		{
			this.InitializeComponent();
		}



        [System.ComponentModel.Category("Common Properties")]
        public Color ColorBackground
        {
            get { return (Color)GetValue(ColorBackgroundProperty); }
            set { SetValue(ColorBackgroundProperty, value); }
        }

        /// <summary>
        /// Changing either the background or its fallback reruns UpdateBackground, which re-reads
        /// both values, so the order in which the two are set does not matter.
        /// </summary>
        public static readonly System.Windows.DependencyProperty ColorBackgroundProperty = System.Windows.DependencyProperty.Register("ColorBackground", typeof(Color), typeof(TabPreviewOneState), new System.Windows.UIPropertyMetadata(Colors.LightGray, delegate (System.Windows.DependencyObject s, System.Windows.DependencyPropertyChangedEventArgs e)
        {
            ((TabPreviewOneState)s).UpdateBackground();
        }));


        [System.ComponentModel.Category("Common Properties")]
        public Color ColorBackgroundFallback
        {
            get { return (Color)GetValue(ColorBackgroundFallbackProperty); }
            set { SetValue(ColorBackgroundFallbackProperty, value); }
        }

        public static readonly System.Windows.DependencyProperty ColorBackgroundFallbackProperty = System.Windows.DependencyProperty.Register("ColorBackgroundFallback", typeof(Color), typeof(TabPreviewOneState), new System.Windows.UIPropertyMetadata(Colors.LightGray, delegate (System.Windows.DependencyObject s, System.Windows.DependencyPropertyChangedEventArgs e)
        {
            ((TabPreviewOneState)s).UpdateBackground();
        }));


        [System.ComponentModel.Category("Common Properties")]
        public Color ColorText
        {
            get { return (Color)GetValue(ColorTextProperty); }
            set { SetValue(ColorTextProperty, value); }
        }

        /// <summary>
        /// The text color and its fallback both route to UpdateText, which re-reads the pair.
        /// </summary>
        public static readonly System.Windows.DependencyProperty ColorTextProperty = System.Windows.DependencyProperty.Register("ColorText", typeof(Color), typeof(TabPreviewOneState), new System.Windows.UIPropertyMetadata(Colors.White, delegate (System.Windows.DependencyObject s, System.Windows.DependencyPropertyChangedEventArgs e)
        {
            ((TabPreviewOneState)s).UpdateText();
        }));


        [System.ComponentModel.Category("Common Properties")]
        public Color ColorTextFallback
        {
            get { return (Color)GetValue(ColorTextFallbackProperty); }
            set { SetValue(ColorTextFallbackProperty, value); }
        }

        public static readonly System.Windows.DependencyProperty ColorTextFallbackProperty = System.Windows.DependencyProperty.Register("ColorTextFallback", typeof(Color), typeof(TabPreviewOneState), new System.Windows.UIPropertyMetadata(Colors.White, delegate (System.Windows.DependencyObject s, System.Windows.DependencyPropertyChangedEventArgs e)
        {
            ((TabPreviewOneState)s).UpdateText();
        }));


        [System.ComponentModel.Category("Common Properties")]
        public Color ColorBorder
        {
            get { return (Color)GetValue(ColorBorderProperty); }
            set { SetValue(ColorBorderProperty, value); }
        }

        /// <summary>
        /// The border color pair routes to UpdateBorder, which also repaints rectangleTab from the
        /// fallback.
        /// </summary>
        public static readonly System.Windows.DependencyProperty ColorBorderProperty = System.Windows.DependencyProperty.Register("ColorBorder", typeof(Color), typeof(TabPreviewOneState), new System.Windows.UIPropertyMetadata(Colors.Gray, delegate (System.Windows.DependencyObject s, System.Windows.DependencyPropertyChangedEventArgs e)
        {
            ((TabPreviewOneState)s).UpdateBorder();
        }));

        /// <summary>
        /// Lacks the Category attribute, so the designer does not group it under Common Properties.
        /// </summary>
        public Color ColorBorderFallback
        {
            get { return (Color)GetValue(ColorBorderFallbackProperty); }
            set { SetValue(ColorBorderFallbackProperty, value); }
        }

        public static readonly System.Windows.DependencyProperty ColorBorderFallbackProperty = System.Windows.DependencyProperty.Register("ColorBorderFallback", typeof(Color), typeof(TabPreviewOneState), new System.Windows.UIPropertyMetadata(Colors.Gray, delegate (System.Windows.DependencyObject s, System.Windows.DependencyPropertyChangedEventArgs e)
        {
            ((TabPreviewOneState)s).UpdateBorder();
        }));


        [System.ComponentModel.Category("Common Properties")]
        public string Text
        {
            get { return (string)GetValue(TextProperty); }
            set { SetValue(TextProperty, value); }
        }

        /// <summary>
        /// The callback copies the new string to textBlockTab directly, so a null set here is
        /// passed through as null rather than as the empty default.
        /// </summary>
        public static readonly System.Windows.DependencyProperty TextProperty = System.Windows.DependencyProperty.Register("Text", typeof(string), typeof(TabPreviewOneState), new System.Windows.UIPropertyMetadata("", delegate (System.Windows.DependencyObject s, System.Windows.DependencyPropertyChangedEventArgs e)
        {
            ((TabPreviewOneState)s).textBlockTab.Text = (string)e.NewValue;
        }));


        [System.ComponentModel.Category("Common Properties")]
        public int RoundedCorners
        {
            get { return (int)GetValue(RoundedCornersProperty); }
            set { SetValue(RoundedCornersProperty, value); }
        }

        /// <summary>
        /// Negative values are clamped to 0, and only the two top corners are rounded: 8 gives (8,
        /// 8, 0, 0) and -3 gives (0, 0, 0, 0).
        /// </summary>
        public static readonly System.Windows.DependencyProperty RoundedCornersProperty = System.Windows.DependencyProperty.Register("RoundedCorners", typeof(int), typeof(TabPreviewOneState), new System.Windows.UIPropertyMetadata(8, delegate (System.Windows.DependencyObject s, System.Windows.DependencyPropertyChangedEventArgs e)
        {
            ((TabPreviewOneState)s).borderTab.CornerRadius = new System.Windows.CornerRadius(Math.Max(0, (int)e.NewValue), Math.Max(0, (int)e.NewValue), 0, 0);
        }));

        /// <summary>
        /// Both padding properties call UpdatePadding, which reads the current value of each, so
        /// changing one keeps the other.
        /// </summary>
        public static readonly System.Windows.DependencyProperty PaddingVerticalProperty = System.Windows.DependencyProperty.Register("PaddingVertical", typeof(int), typeof(TabPreviewOneState), new System.Windows.UIPropertyMetadata(4, delegate (System.Windows.DependencyObject s, System.Windows.DependencyPropertyChangedEventArgs e)
        {
            ((TabPreviewOneState)s).UpdatePadding();
        }));


        [System.ComponentModel.Category("Common Properties")]
        public int PaddingVertical
        {
            get { return (int)GetValue(PaddingVerticalProperty); }
            set { SetValue(PaddingVerticalProperty, value); }
        }


        public static readonly System.Windows.DependencyProperty PaddingHorizontalProperty = System.Windows.DependencyProperty.Register("PaddingHorizontal", typeof(int), typeof(TabPreviewOneState), new System.Windows.UIPropertyMetadata(10, delegate (System.Windows.DependencyObject s, System.Windows.DependencyPropertyChangedEventArgs e)
        {
            ((TabPreviewOneState)s).UpdatePadding();
        }));

        [System.ComponentModel.Category("Common Properties")]
        public int PaddingHorizontal
        {
            get { return (int)GetValue(PaddingHorizontalProperty); }
            set { SetValue(PaddingHorizontalProperty, value); }
        }

        /// <summary>
        /// Horizontal padding goes to left and right, vertical padding to top and bottom: with
        /// horizontal 10 and vertical 4, the margin is (10, 4, 10, 4).
        /// </summary>
        private void UpdatePadding()
        {
            this.textBlockTab.Margin = new Thickness(PaddingHorizontal, PaddingVertical, PaddingHorizontal, PaddingVertical);
        }

        /// <summary>
        /// With a border, the sides and top are 1 wide, the bottom is open and the side margins are
        /// 12. Without a border, each margin grows by that 1, to 13 on the sides and 1 on top. The
        /// inside therefore starts at the same offset either way: 12 + 1 = 13 + 0 on the sides, 0 +
        /// 1 = 1 + 0 on top.
        /// </summary>
        public static readonly System.Windows.DependencyProperty TabBorderProperty = System.Windows.DependencyProperty.Register("TabBorder", typeof(bool), typeof(TabPreviewOneState), new System.Windows.UIPropertyMetadata(true, delegate (System.Windows.DependencyObject s, System.Windows.DependencyPropertyChangedEventArgs e)
        {
            ((TabPreviewOneState)s).borderTab.BorderThickness = (bool)e.NewValue ? new System.Windows.Thickness(1, 1, 1, 0) : new System.Windows.Thickness(0);
            ((TabPreviewOneState)s).borderTab.Margin = (bool)e.NewValue ? new System.Windows.Thickness(12, 0, 12, 0) : new System.Windows.Thickness(13, 1, 13, 0);
        }));


        [System.ComponentModel.Category("Common Properties")]
        public bool TabBorder
        {
            get { return (bool)GetValue(TabBorderProperty); }
            set { SetValue(TabBorderProperty, value); }
        }

        public void UpdateBackground()
        {
            // Only an exact match with Colors.Transparent triggers the fallback. Another fully
            // transparent color, such as #00000000, differs from it and is painted as is.
            borderTab.Background = new System.Windows.Media.SolidColorBrush(this.ColorBackground == Colors.Transparent ? this.ColorBackgroundFallback : this.ColorBackground);
        }

        public void UpdateText()
        {
            // The same rule applies to the text: a ColorText of Transparent with a White fallback
            // paints white text.
            textBlockTab.Foreground = new System.Windows.Media.SolidColorBrush(this.ColorText == Colors.Transparent ? this.ColorTextFallback : this.ColorText);
        }

        public void UpdateBorder()
        {
            // The tab outline follows the same primary-or-fallback rule as the background and
            // text.
            borderTab.BorderBrush = new SolidColorBrush(this.ColorBorder == Colors.Transparent ? this.ColorBorderFallback : this.ColorBorder);
            // Unlike the outline, the rectangle is always filled with the fallback color, whatever
            // ColorBorder holds.
            this.rectangleTab.Fill = new System.Windows.Media.SolidColorBrush(this.ColorBorderFallback);
        }

    }
}
