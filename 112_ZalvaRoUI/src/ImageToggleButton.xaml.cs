using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Controls.Primitives;

namespace ZalvaRo.UI
{
    /// <summary>
    /// Standard toggle button that contains an image.
    /// </summary>
    public class ImageToggleButton : ToggleButton
    {
        /// <summary>
        /// Register default style (see control style)
        /// </summary>
        static ImageToggleButton()
        {
            // Override has been added to the default styling
            FrameworkElement.DefaultStyleKeyProperty.OverrideMetadata(
                typeof(ImageToggleButton),
                new FrameworkPropertyMetadata(typeof(ImageToggleButton))
            );
        }

        /// <summary>
        /// Dependency property for button image
        /// </summary>
        public static readonly DependencyProperty ButtonImageProperty =
            DependencyProperty.Register(
            "ButtonImage",
            typeof(ImageSource),
            typeof(ImageToggleButton),
            new UIPropertyMetadata(null)
        );

        /// <summary>
        /// Button image property
        /// </summary>
        [System.ComponentModel.Category("Common Properties")]
        public ImageSource ButtonImage
        {
            // The image is only stored here; drawing it, and any checked state, is left to the
            // control's style.
            get { return (ImageSource)GetValue(ButtonImageProperty); }
            set { SetValue(ButtonImageProperty, value); }
        }
    }
}
