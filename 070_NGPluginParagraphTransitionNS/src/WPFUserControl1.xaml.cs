/*
 * A user control that draws one transition style. A change to PreviewData calls Update, which
 * fills rectangleStyle with the brush stored for that identifier.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace NGPluginParagraphTransitionNS {
    public partial class Preview : UserControl {

        /// <summary>
        /// This is its own lazily created lookup, separate from the converter's.
        /// </summary>
        static TransitionStyles transitionStyles;

        public Preview() {
            InitializeComponent();
        }

        public string PreviewData {
            get { return (string)this.GetValue(PreviewDataProperty); }
            set { this.SetValue(PreviewDataProperty, value); }
        }

        public static readonly DependencyProperty PreviewDataProperty =
                DependencyProperty.Register(name: "PreviewData", propertyType: typeof(string), ownerType: typeof(Preview), typeMetadata: new PropertyMetadata(defaultValue: "", propertyChangedCallback: (s, e) => {
                    ((Preview)s).Update((string)e.NewValue);
                })
            );

        public void Update(string id) {
            if (transitionStyles == null) {
                transitionStyles = new TransitionStyles();
            }

            // An identifier with no entry leaves the previous fill unchanged.
            if (transitionStyles[id] != null) {
                rectangleStyle.Fill = (Brush)transitionStyles[id];
            }
        }
    }

}
