using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;


namespace ZalvaRo.UI
{
    /// <summary>
    /// User control for user messages
    /// </summary>
    public partial class InfoLabel : UserControl
    {
        /// <summary>
        /// Construct new control
        /// </summary>
        public InfoLabel()
        {
            // The shown markup holds an empty Grid, so LabelType and CustomImage change nothing
            // visible here.
            this.InitializeComponent();
        }

        /// <summary>
        /// Standard styles
        /// </summary>
        public enum LabelTypes
        {
            /// <summary>
            /// "i" Information icon (in a blue circle)
            /// </summary>
            Information = 1,

            /// <summary>
            /// "!" Warning icon (in a yellow triangle)
            /// </summary>
            Warning,

            /// <summary>
            /// "X" Error icon (in a red octagon)
            /// </summary>
            Error,

            /// <summary>
            /// Circle with diagonal line through it.
            /// </summary>
            AccessDenied,

            /// <summary>
            /// Custom image (developer sets <see cref="CustomImage"/>)
            /// </summary>
            Custom = 999
        }

        /// <summary>
        /// Dependency property for label type
        /// </summary>
        public static readonly DependencyProperty LabelTypeProperty =
            DependencyProperty.Register(
            "LabelType",
            typeof(LabelTypes),
            typeof(InfoLabel),
            new UIPropertyMetadata(LabelTypes.Information)
        );
        
        /// <summary>
        /// Dependency property for custom image
        /// </summary>
        public static readonly DependencyProperty CustomImageProperty =
            DependencyProperty.Register(
            "CustomImage",
            typeof(ImageSource),
            typeof(InfoLabel),
            new UIPropertyMetadata(null)
        );

        /// <summary>
        /// User control type
        /// </summary>
        [System.ComponentModel.Category("Common Properties")]
        public LabelTypes LabelType
        {
            // The property has no change callback; anything that reacts to the label type must
            // bind to it.
            get { return (LabelTypes)GetValue(LabelTypeProperty); }
            set { SetValue(LabelTypeProperty, value); }
        }
        
        /// <summary>
        /// Custom image
        /// </summary>
        [System.ComponentModel.Category("Common Properties")]
        public ImageSource CustomImage
        {
            get { return (ImageSource)GetValue(CustomImageProperty); }
            set { SetValue(CustomImageProperty, value); }
        }
    }
}
