/*
 * Declares the settings for a tab preview that covers the normal, hover and active states:
 * background, border and text colors for each state, corner rounding, a border switch and text
 * padding. Each setting is a dependency property with a default and no change callback. The
 * code-behind therefore only stores the values, and whatever renders them must read them through
 * the WPF property system.
 */
using System.Windows.Media;

namespace ZalvaRo.UI
{
    /// <summary>
    /// Logique d'interaction pour TabPreviewAllStates.xaml
    /// </summary>
    public partial class TabPreviewAllStates
    {
        public TabPreviewAllStates()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The Category attribute groups this property under "Common Properties" in the designer's
        /// property grid, as it does for the other settings that carry it.
        /// </summary>
        [System.ComponentModel.Category("Common Properties")]
        public Color ColorBackground
        {
            get { return (Color)GetValue(ColorBackgroundProperty); }
            set { SetValue(ColorBackgroundProperty, value); }
        }

        /// <summary>
        /// Registered against TabPreviewAllStates with a LightGray default. The default lives in
        /// the metadata, so every instance reports it until a value is set on that instance.
        /// </summary>
        public static readonly System.Windows.DependencyProperty ColorBackgroundProperty = System.Windows.DependencyProperty.Register("ColorBackground", typeof(Color), typeof(TabPreviewAllStates), new System.Windows.UIPropertyMetadata(Colors.LightGray));
       
        [System.ComponentModel.Category("Common Properties")]
        public Color ColorBackgroundActive
        {
            get { return (Color)GetValue(ColorBackgroundActiveProperty); }
            set { SetValue(ColorBackgroundActiveProperty, value); }
        }

        /// <summary>
        /// The active-state background defaults to Gray, darker than the normal LightGray.
        /// </summary>
        public static readonly System.Windows.DependencyProperty ColorBackgroundActiveProperty = System.Windows.DependencyProperty.Register("ColorBackgroundActive", typeof(Color), typeof(TabPreviewAllStates), new System.Windows.UIPropertyMetadata(Colors.Gray));
       
        [System.ComponentModel.Category("Common Properties")]
        public Color ColorBackgroundHover
        {
            get { return (Color)GetValue(ColorBackgroundHoverProperty); }
            set { SetValue(ColorBackgroundHoverProperty, value); }
        }

        /// <summary>
        /// The hover default is DimGray, darker than both the normal and the active defaults.
        /// </summary>
        public static readonly System.Windows.DependencyProperty ColorBackgroundHoverProperty = System.Windows.DependencyProperty.Register("ColorBackgroundHover", typeof(Color), typeof(TabPreviewAllStates), new System.Windows.UIPropertyMetadata(Colors.DimGray));
        
        [System.ComponentModel.Category("Common Properties")]
        public Color ColorBorder
        {
            get { return (Color)GetValue(ColorBorderProperty); }
            set { SetValue(ColorBorderProperty, value); }
        }

        /// <summary>
        /// The normal-state border defaults to Gray.
        /// </summary>
        public static readonly System.Windows.DependencyProperty ColorBorderProperty = System.Windows.DependencyProperty.Register("ColorBorder", typeof(Color), typeof(TabPreviewAllStates), new System.Windows.UIPropertyMetadata(Colors.Gray));
        
        [System.ComponentModel.Category("Common Properties")]
        public Color ColorBorderActive
        {
            get { return (Color)GetValue(ColorBorderActiveProperty); }
            set { SetValue(ColorBorderActiveProperty, value); }
        }

        /// <summary>
        /// The active border defaults to Transparent. In TabPreviewOneState, a color equal to
        /// Colors.Transparent is the value that gets swapped for the matching fallback color.
        /// </summary>
        public static readonly System.Windows.DependencyProperty ColorBorderActiveProperty = System.Windows.DependencyProperty.Register("ColorBorderActive", typeof(Color), typeof(TabPreviewAllStates), new System.Windows.UIPropertyMetadata(Colors.Transparent));
        
        [System.ComponentModel.Category("Common Properties")]
        public Color ColorBorderHover
        {
            get { return (Color)GetValue(ColorBorderHoverProperty); }
            set { SetValue(ColorBorderHoverProperty, value); }
        }

        /// <summary>
        /// The hover border likewise defaults to Transparent.
        /// </summary>
        public static readonly System.Windows.DependencyProperty ColorBorderHoverProperty = System.Windows.DependencyProperty.Register("ColorBorderHover", typeof(Color), typeof(TabPreviewAllStates), new System.Windows.UIPropertyMetadata(Colors.Transparent));
        
        [System.ComponentModel.Category("Common Properties")]
        public Color ColorText
        {
            get { return (Color)GetValue(ColorTextProperty); }
            set { SetValue(ColorTextProperty, value); }
        }

        /// <summary>
        /// Normal-state text defaults to White.
        /// </summary>
        public static readonly System.Windows.DependencyProperty ColorTextProperty = System.Windows.DependencyProperty.Register("ColorText", typeof(Color), typeof(TabPreviewAllStates), new System.Windows.UIPropertyMetadata(Colors.White));

       
        [System.ComponentModel.Category("Common Properties")]
        public Color ColorTextActive
        {
            get { return (Color)GetValue(ColorTextActiveProperty); }
            set { SetValue(ColorTextActiveProperty, value); }
        }

        /// <summary>
        /// The active-state text color defaults to Transparent, like the active border.
        /// </summary>
        public static readonly System.Windows.DependencyProperty ColorTextActiveProperty = System.Windows.DependencyProperty.Register("ColorTextActive", typeof(Color), typeof(TabPreviewAllStates), new System.Windows.UIPropertyMetadata(Colors.Transparent));

        
        [System.ComponentModel.Category("Common Properties")]
        public Color ColorTextHover
        {
            get { return (Color)GetValue(ColorTextHoverProperty); }
            set { SetValue(ColorTextHoverProperty, value); }
        }

        /// <summary>
        /// The hover text color also defaults to Transparent.
        /// </summary>
        public static readonly System.Windows.DependencyProperty ColorTextHoverProperty = System.Windows.DependencyProperty.Register("ColorTextHover", typeof(Color), typeof(TabPreviewAllStates), new System.Windows.UIPropertyMetadata(Colors.Transparent));

        [System.ComponentModel.Category("Common Properties")]
        public int RoundedCorners
        {
            get { return (int)GetValue(RoundedCornersProperty); }
            set { SetValue(RoundedCornersProperty, value); }
        }

        /// <summary>
        /// Held as a plain int with a default of 8. Nothing in this class clamps negative values,
        /// while TabPreviewOneState clamps its own copy to 0.
        /// </summary>
        public static readonly System.Windows.DependencyProperty RoundedCornersProperty = System.Windows.DependencyProperty.Register("RoundedCorners", typeof(int), typeof(TabPreviewAllStates), new System.Windows.UIPropertyMetadata(8));


        [System.ComponentModel.Category("Common Properties")]
        public bool TabBorder
        {
            get { return (bool)GetValue(TabBorderProperty); }
            set { SetValue(TabBorderProperty, value); }
        }

        /// <summary>
        /// The border switch defaults to false in this class.
        /// </summary>
        public static readonly System.Windows.DependencyProperty TabBorderProperty = System.Windows.DependencyProperty.Register("TabBorder", typeof(bool), typeof(TabPreviewAllStates), new System.Windows.UIPropertyMetadata(false));


        /// <summary>
        /// Without the Category attribute, this property is not grouped under Common Properties in
        /// the designer.
        /// </summary>
        public int PaddingVertical
        {
            get { return (int)GetValue(PaddingVerticalProperty); }
            set { SetValue(PaddingVerticalProperty, value); }
        }

        /// <summary>
        /// Vertical padding defaults to 10.
        /// </summary>
        public static readonly System.Windows.DependencyProperty PaddingVerticalProperty = System.Windows.DependencyProperty.Register("PaddingVertical", typeof(int), typeof(TabPreviewAllStates), new System.Windows.UIPropertyMetadata(10));

        public int PaddingHorizontal
        {
            get { return (int)GetValue(PaddingHorizontalProperty); }
            set { SetValue(PaddingHorizontalProperty, value); }
        }

        /// <summary>
        /// Horizontal padding defaults to 4 and, like PaddingVertical, carries no Category
        /// attribute.
        /// </summary>
        public static readonly System.Windows.DependencyProperty PaddingHorizontalProperty = System.Windows.DependencyProperty.Register("PaddingHorizontal", typeof(int), typeof(TabPreviewAllStates), new System.Windows.UIPropertyMetadata(4));
    }
}
