using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;


namespace ZalvaRo.UI
{
    /// <summary>
    /// Standard basic button that contains an image.
    /// </summary>
    public class ImageButton : Button
    {
        /// <summary>
        /// Register default style (see control style)
        /// </summary>
        static ImageButton()
        {
            // Override has been added to the default styling
            FrameworkElement.DefaultStyleKeyProperty.OverrideMetadata(
                typeof(ImageButton),
                new FrameworkPropertyMetadata(typeof(ImageButton))
            );
        }

        /// <summary>
        /// Dependency property for button image
        /// </summary>
        public static readonly DependencyProperty ButtonImageProperty =
            DependencyProperty.Register(
            "ButtonImage",
            typeof(ImageSource),
            typeof(ImageButton),
            new UIPropertyMetadata(null)
        );

        /// <summary>
        /// Button image property
        /// </summary>
        [System.ComponentModel.Category("Common Properties")]
        public ImageSource ButtonImage
        {
            // The image is only stored here; drawing it is left to the control's style.
            get { return (ImageSource)GetValue(ButtonImageProperty); }
            set { SetValue(ButtonImageProperty, value); }
        }
    }
}
