/*
 * Defines a WPF user control that previews a single column and exposes its styling as dependency
 * properties: one color for the top border and one for the other borders, four separate border
 * widths, background and foreground colors, text, a shadow flag, a corner radius and a position
 * string. Each CLR property only forwards to GetValue and SetValue. Values set from XAML,
 * bindings, styles or code therefore all go through the WPF property system, and an unset property
 * returns the default given in its registration.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace NGPluginParagraphOneOfThreeNS
{
    /// <summary>
    /// Interaction logic for ColumnPreview.xaml
    /// </summary>
    public partial class ColumnPreview : UserControl
    {
        /// <summary>
        /// The registered name must match the wrapper property name, because XAML and bindings
        /// address a dependency property by that name and call SetValue directly without passing
        /// through the wrapper.
        /// </summary>
        public static readonly DependencyProperty BorderColorTopProperty =
           DependencyProperty.Register("BorderColorTop", typeof(Color), typeof(ColumnPreview), new UIPropertyMetadata(Colors.Black));

        public static readonly DependencyProperty BorderColorProperty =
           DependencyProperty.Register("BorderColor", typeof(Color), typeof(ColumnPreview), new UIPropertyMetadata(Colors.Black));

        /// <summary>
        /// Widths are plain ints with no validation or coerce callback, so negative or very large
        /// values are stored as given, and the default of 0 on all four sides means no border until
        /// one is set.
        /// </summary>
        public static readonly DependencyProperty BorderWidthTopProperty =
           DependencyProperty.Register("BorderWidthTop", typeof(int), typeof(ColumnPreview), new UIPropertyMetadata(0));

        public static readonly DependencyProperty BorderWidthLeftProperty =
           DependencyProperty.Register("BorderWidthLeft", typeof(int), typeof(ColumnPreview), new UIPropertyMetadata(0));

        public static readonly DependencyProperty BorderWidthRightProperty =
           DependencyProperty.Register("BorderWidthRight", typeof(int), typeof(ColumnPreview), new UIPropertyMetadata(0));

        public static readonly DependencyProperty BorderWidthBottomProperty =
           DependencyProperty.Register("BorderWidthBottom", typeof(int), typeof(ColumnPreview), new UIPropertyMetadata(0));

        /// <summary>
        /// Background defaults to White while foreground and both border colors default to Black,
        /// so an unconfigured preview shows dark text and borders on a light fill.
        /// </summary>
        public static readonly DependencyProperty BackgroundColorProperty =
           DependencyProperty.Register("BackgroundColor", typeof(Color), typeof(ColumnPreview), new UIPropertyMetadata(Colors.White));

        public static readonly DependencyProperty ForegroundColorProperty =
           DependencyProperty.Register("ForegroundColor", typeof(Color), typeof(ColumnPreview), new UIPropertyMetadata(Colors.Black));

        /// <summary>
        /// Defaults to an empty string rather than null, so reading an unset Text returns ""; an
        /// explicit null can still be assigned.
        /// </summary>
        public static readonly DependencyProperty TextProperty =
           DependencyProperty.Register("Text", typeof(String), typeof(ColumnPreview), new UIPropertyMetadata(""));

        public static readonly DependencyProperty ShadowProperty =
           DependencyProperty.Register("Shadow", typeof(bool), typeof(ColumnPreview), new UIPropertyMetadata(false));

        public static readonly DependencyProperty BorderRadiusProperty =
           DependencyProperty.Register("BorderRadius", typeof(int), typeof(ColumnPreview), new UIPropertyMetadata(0));

        /// <summary>
        /// Position is free text that defaults to "topbottom"; nothing here checks it against a
        /// fixed set of values, so any string is stored.
        /// </summary>
        public static readonly DependencyProperty PositionProperty =
           DependencyProperty.Register("Position", typeof(String), typeof(ColumnPreview), new UIPropertyMetadata("topbottom"));

        public Color BorderColorTop
        {
            // The cast holds for an unset value because GetValue then returns the Colors.Black
            // default from the registration; every getter below relies on its own registered type
            // and default in the same way.
            get { return (Color)GetValue(BorderColorTopProperty); }
            set { SetValue(BorderColorTopProperty, value); }
        }

        public Color BorderColor
        {
            get { return (Color)GetValue(BorderColorProperty); }
            set { SetValue(BorderColorProperty, value); }
        }

        public int BorderWidthTop
        {
            get { return (int)GetValue(BorderWidthTopProperty); }
            set { SetValue(BorderWidthTopProperty, value); }
        }

        public int BorderWidthLeft
        {
            get { return (int)GetValue(BorderWidthLeftProperty); }
            set { SetValue(BorderWidthLeftProperty, value); }
        }

        public int BorderWidthRight
        {
            get { return (int)GetValue(BorderWidthRightProperty); }
            set { SetValue(BorderWidthRightProperty, value); }
        }

        public int BorderWidthBottom
        {
            get { return (int)GetValue(BorderWidthBottomProperty); }
            set { SetValue(BorderWidthBottomProperty, value); }
        }

        public Color BackgroundColor
        {
            get { return (Color)GetValue(BackgroundColorProperty); }
            set { SetValue(BackgroundColorProperty, value); }
        }

        public Color ForegroundColor
        {
            get { return (Color)GetValue(ForegroundColorProperty); }
            set { SetValue(ForegroundColorProperty, value); }
        }

        public String Text
        {
            get { return (String)GetValue(TextProperty); }
            set { SetValue(TextProperty, value); }
        }

        public bool Shadow
        {
            get { return (bool)GetValue(ShadowProperty); }
            set { SetValue(ShadowProperty, value); }
        }

        public int BorderRadius
        {
            get { return (int)GetValue(BorderRadiusProperty); }
            set { SetValue(BorderRadiusProperty, value); }
        }

        public String Position
        {
            get { return (String)GetValue(PositionProperty); }
            set { SetValue(PositionProperty, value); }
        }

        public ColumnPreview()
        {
            // InitializeComponent loads the companion XAML and must run before any element named
            // in that markup is used.
            InitializeComponent();
        }
    }
}
