/*
 * Draws the same text in three text blocks and three borders, one each for the normal, hover and
 * active states, and colors and pads them from dependency properties. Each color property's change
 * callback reruns UpdateColorText or UpdateColorBorder, which rebuild all three brushes at once,
 * so a change to one state's color refreshes every state. The two padding properties rerun
 * UpdatePadding, which gives all three text blocks one shared margin. WPF does not call change
 * callbacks for registered defaults, so until a property is set the elements keep whatever the
 * XAML gave them.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace ZalvaRo.UI
{
    /// <summary>
    /// Interaction logic for FAQPreview.xaml
    /// </summary>
    public partial class FAQPreview : UserControl
    {
        public FAQPreview()
        {
            // The update methods below work on the named elements that this call creates.
            InitializeComponent();
        }

        #region ColorText

        // COLOR TEXT 
        public static readonly DependencyProperty ColorTextProperty = DependencyProperty.Register
               (nameof(ColorText), typeof(System.Windows.Media.Color), typeof(FAQPreview), new UIPropertyMetadata(Colors.Black, (DependencyObject s, DependencyPropertyChangedEventArgs e) =>
               {
                   (s as FAQPreview).UpdateColorText();
               }));

        /// <summary>
        /// Text color
        /// </summary>
        public System.Windows.Media.Color ColorText
        {
            get { return (System.Windows.Media.Color)GetValue(ColorTextProperty); }
            set { SetValue(ColorTextProperty, value); }
        }


        // COLOR TEXTHOVER
        public static readonly DependencyProperty ColorTextHoverProperty = DependencyProperty.Register
                (nameof(ColorTextHover), typeof(System.Windows.Media.Color), typeof(FAQPreview), new UIPropertyMetadata(Colors.Black, (DependencyObject s, DependencyPropertyChangedEventArgs e) =>
                {
                    (s as FAQPreview).UpdateColorText();
                }));

        /// <summary>
        /// Color for text while hovering
        /// </summary>
        public System.Windows.Media.Color ColorTextHover
        {
            get { return (System.Windows.Media.Color)GetValue(ColorTextHoverProperty); }
            set { SetValue(ColorTextHoverProperty, value); }
        }


        // COLOR TEXTACTIVE
        public static readonly DependencyProperty ColorTextActiveProperty = DependencyProperty.Register
               (nameof(ColorTextActive), typeof(System.Windows.Media.Color), typeof(FAQPreview), new UIPropertyMetadata(Colors.Black, (DependencyObject s, DependencyPropertyChangedEventArgs e) =>
               {
                   (s as FAQPreview).UpdateColorText();
               }));

        /// <summary>
        /// Color for text while active
        /// </summary>
        public System.Windows.Media.Color ColorTextActive
        {
            get { return (System.Windows.Media.Color)GetValue(ColorTextActiveProperty); }
            set { SetValue(ColorTextActiveProperty, value); }
        }

        /// <summary>
        /// Rebuilds all three text brushes from the current values. Hover and active fall back to
        /// ColorText only when they are set to exactly Colors.Transparent. Their registered default
        /// is Black, not Transparent, so unless Transparent is set explicitly they stay Black even
        /// after ColorText changes.
        /// </summary>
        private void UpdateColorText()
        {
            textBlock.Foreground = new SolidColorBrush(ColorText);
            // Example: ColorText = Red and ColorTextActive = Transparent gives the active block a
            // red brush, while ColorTextActive = Blue gives it a blue brush.
            textBlockActive.Foreground = new SolidColorBrush((ColorTextActive == Colors.Transparent) ? ColorText : ColorTextActive);
            // The test is exact Color equality with Colors.Transparent (alpha 0, white). Another
            // zero-alpha color such as #00000000 does not match, so it is used as is and the hover
            // text is invisible.
            textBlockHover.Foreground = new SolidColorBrush((ColorTextHover == Colors.Transparent) ? ColorText : ColorTextHover);
        }

        #endregion ColorText

        #region ColorBorder

        // COLOR BORDER 
        public static readonly DependencyProperty ColorBorderProperty = DependencyProperty.Register
               (nameof(ColorBorder), typeof(System.Windows.Media.Color), typeof(FAQPreview), new UIPropertyMetadata(Colors.Black, (DependencyObject s, DependencyPropertyChangedEventArgs e) =>
               {
                   (s as FAQPreview).UpdateColorBorder();
               }));

        /// <summary>
        /// Border color
        /// </summary>
        public System.Windows.Media.Color ColorBorder
        {
            get { return (System.Windows.Media.Color)GetValue(ColorBorderProperty); }
            set { SetValue(ColorBorderProperty, value); }
        }


        // COLOR BORDERHOVER
        public static readonly DependencyProperty ColorBorderHoverProperty = DependencyProperty.Register
                (nameof(ColorBorderHover), typeof(System.Windows.Media.Color), typeof(FAQPreview), new UIPropertyMetadata(Colors.Black, (DependencyObject s, DependencyPropertyChangedEventArgs e) =>
                {
                    (s as FAQPreview).UpdateColorBorder();
                }));

        /// <summary>
        /// Color for borders while hovering
        /// </summary>
        public System.Windows.Media.Color ColorBorderHover
        {
            get { return (System.Windows.Media.Color)GetValue(ColorBorderHoverProperty); }
            set { SetValue(ColorBorderHoverProperty, value); }
        }


        // COLOR BORDERACTIVE
        public static readonly DependencyProperty ColorBorderActiveProperty = DependencyProperty.Register
               (nameof(ColorBorderActive), typeof(System.Windows.Media.Color), typeof(FAQPreview), new UIPropertyMetadata(Colors.Black, (DependencyObject s, DependencyPropertyChangedEventArgs e) =>
               {
                   (s as FAQPreview).UpdateColorBorder();
               }));

        /// <summary>
        /// Color for borders while active
        /// </summary>
        public System.Windows.Media.Color ColorBorderActive
        {
            get { return (System.Windows.Media.Color)GetValue(ColorBorderActiveProperty); }
            set { SetValue(ColorBorderActiveProperty, value); }
        }

        /// <summary>
        /// Same scheme as UpdateColorText, applied to the three borders. The normal border uses
        /// ColorBorder directly, and hover and active use their own color unless it equals
        /// Colors.Transparent, in which case they reuse ColorBorder.
        /// </summary>
        private void UpdateColorBorder()
        {
            // Each call creates new brushes, so any BorderBrush set on these borders elsewhere is
            // replaced whenever any of the three border colors changes.
            border.BorderBrush = new SolidColorBrush(ColorBorder);
            borderActive.BorderBrush = new SolidColorBrush((ColorBorderActive == Colors.Transparent) ? ColorBorder : ColorBorderActive );
            borderHover.BorderBrush = new SolidColorBrush((ColorBorderHover == Colors.Transparent) ? ColorBorder : ColorBorderHover );
        }

        #endregion ColorBorder

        #region Padding

        // PADDINGVERTICAL
        public static readonly DependencyProperty PaddingVerticalProperty = DependencyProperty.Register
                (nameof(PaddingVertical), typeof(int), typeof(FAQPreview), new UIPropertyMetadata(10, (DependencyObject s, DependencyPropertyChangedEventArgs e) =>
                {
                    (s as FAQPreview).UpdatePadding();
                }));
        /// <summary>
        /// Vertical padding for header (in device independent pixels)
        /// </summary>
        public int PaddingVertical
        {
            get { return (int)GetValue(PaddingVerticalProperty); }
            set { SetValue(PaddingVerticalProperty, value); }
        }


        // PADDINGHORIZONTAL
        public static readonly DependencyProperty PaddingHorizontalProperty = DependencyProperty.Register
                (nameof(PaddingHorizontal), typeof(int), typeof(FAQPreview), new UIPropertyMetadata(20, (DependencyObject s, DependencyPropertyChangedEventArgs e) =>
                {
                    (s as FAQPreview).UpdatePadding();
                }));
        /// <summary>
        /// Horizontal padding for header (in device independent pixels)
        /// </summary>
        public int PaddingHorizontal
        {
            get { return (int)GetValue(PaddingHorizontalProperty); }
            set { SetValue(PaddingHorizontalProperty, value); }
        }

        /// <summary>
        /// Builds one Thickness and assigns it as the margin of all three text blocks, so the text
        /// sits at the same offset in every state.
        /// </summary>
        private void UpdatePadding()
        {
            // Thickness takes left, top, right, bottom. Left is always 0, so PaddingHorizontal
            // pads only the right side. With the defaults 10 and 20 this gives (0, 10, 20, 10).
            // Negative values are passed through and give a negative margin.
            var padding = new Thickness(0, PaddingVertical, PaddingHorizontal, PaddingVertical);
            textBlock.Margin = padding;
            textBlockActive.Margin = padding;
            textBlockHover.Margin = padding;
        }

        #endregion Padding
    }
}
