using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;


namespace ZalvaRo.UI
{
    /// <summary>
    /// User control with color slider
    /// </summary>
    public partial class ColorSlider : Slider
    {
        /// <summary>
        /// Construct a new instance
        /// </summary>
        public ColorSlider()
        {
            // UpdateBrush runs once so GeneratedBrush holds the default Hue brush before any
            // property callback fires.
            this.InitializeComponent();
            this.UpdateBrush();
        }

        /// <summary>
        /// Different styles of slider
        /// </summary>
        public enum FadeModes
        {
            /// <summary>
            /// Spectrum (and extra reds)
            /// </summary>
            Hue,

            /// <summary>
            /// Lightness, spectrum (not including extra reds)
            /// </summary>
            Lightness,

            /// <summary>
            /// Same brightness/lightness, but desaturate faded colors
            /// </summary>
            Saturation,

            /// <summary>
            /// User specifies linear gradient brush in designer
            /// </summary>
            CustomBrush
        }


        /// <summary>
        /// FadeMode Dependency Property
        /// </summary>
        public static readonly DependencyProperty FadeModeProperty =
            DependencyProperty.Register(
            "FadeMode",
            typeof(FadeModes),
            typeof(ColorSlider),
            new UIPropertyMetadata(
                FadeModes.Hue,
                new PropertyChangedCallback(
                    (DependencyObject s, DependencyPropertyChangedEventArgs e) =>
                    {
                        ((ColorSlider)s).UpdateBrush();
                    }
                )
            )
        );

        /// <summary>
        /// Generated brush dependency property
        /// </summary>
        public static readonly DependencyProperty GeneratedBrushProperty =
            DependencyProperty.Register(
            "GeneratedBrush",
            typeof(Brush),
            typeof(ColorSlider),
            new UIPropertyMetadata(null)
        );

        /// <summary>
        /// Hold on to a copy of the base brush
        /// </summary>
        private LinearGradientBrush spectrumBrush = NGColor.GenerateSpectrumBrush();


        /// <summary>
        /// Update generated brush
        /// </summary>
        private void UpdateBrush()
        {
            // Each mode replaces GeneratedBrush; it is recomputed whenever FadeMode, CustomBrush
            // or BaseColor changes.
            switch (this.FadeMode)
            {
                case FadeModes.CustomBrush:
                    // In CustomBrush mode a null CustomBrush leaves GeneratedBrush null.
                    this.GeneratedBrush = this.CustomBrush;
                    break;

                case FadeModes.Hue:
                    // The Hue brush is created once per instance and reused, so switching back to
                    // Hue creates no new brush.
                    this.GeneratedBrush = this.spectrumBrush;
                    break;

                case FadeModes.Lightness:
                    // Lightness and Saturation brushes are built again from BaseColor on every
                    // change, so a new BaseColor takes effect at once.
                    this.GeneratedBrush = NGColor.GenerateBrightnessBrush(this.BaseColor);
                    break;

                case FadeModes.Saturation:
                    this.GeneratedBrush = NGColor.GenerateSaturationBrush(this.BaseColor);
                    break;
            }
        }

        /// <summary>
        /// Sets generated brush property
        /// </summary>
        public Brush GeneratedBrush
        {
            // Set-only: the value is read through the dependency property, for example by a
            // binding or style.
            set { this.SetValue(GeneratedBrushProperty, value); }
        }

        /// <summary>
        /// Custom brush dependency property
        /// </summary>
        public static readonly DependencyProperty CustomBrushProperty =
            DependencyProperty.Register(
            "CustomBrush",
            typeof(Brush),
            typeof(ColorSlider),
            new UIPropertyMetadata(
                null,
                new PropertyChangedCallback(
                    (DependencyObject s, DependencyPropertyChangedEventArgs e) =>
                    {
                        ((ColorSlider)s).UpdateBrush();
                    }
                )
            )
        );

        /// <summary>
        /// Base color dependency property
        /// </summary>
        public static readonly DependencyProperty BaseColorProperty =
            DependencyProperty.Register(
            "BaseColor",
            typeof(Color),
            typeof(ColorSlider),
            new UIPropertyMetadata(
                Colors.White,
                new PropertyChangedCallback(
                    (DependencyObject s, DependencyPropertyChangedEventArgs e) =>
                    {
                        ((ColorSlider)s).UpdateBrush();
                    }
                )
            )
        );

        /// <summary>
        /// User defined mode (used to generate brush)
        /// </summary>
        [System.ComponentModel.Category("Common Properties")]
        public FadeModes FadeMode
        {
            get { return (FadeModes)GetValue(FadeModeProperty); }
            set { SetValue(FadeModeProperty, value); }
        }

        /// <summary>
        /// Brush with a custom style
        /// </summary>
        [System.ComponentModel.Category("Common Properties")]
        public Brush CustomBrush
        {
            get { return (Brush)GetValue(CustomBrushProperty); }
            set { SetValue(CustomBrushProperty, value); }
        }

        /// <summary>
        /// Base color
        /// </summary>
        [System.ComponentModel.Category("Common Properties")]
        public Color BaseColor
        {
            get { return (Color)GetValue(BaseColorProperty); }
            set { SetValue(BaseColorProperty, value); }
        }

    }
}
