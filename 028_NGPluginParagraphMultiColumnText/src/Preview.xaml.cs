/*
 * Shows a paragraph's preview. Its PreviewData dependency property, empty by default, is bound by
 * the paragraph to its own PreviewData, so the column count text reaches the control and updates
 * it.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace NGPluginParagraphMultiColumnTextNS {
    // Class Preview
    public partial class Preview : System.Windows.Controls.UserControl {

        public Preview() {
            InitializeComponent();
        }

        public static readonly DependencyProperty PreviewDataProperty = DependencyProperty.Register("PreviewData", typeof(String), typeof(Preview), new PropertyMetadata(""));
        public String PreviewData {
            get {
                return (String)GetValue(PreviewDataProperty);
            }
            set {
                SetValue(PreviewDataProperty, value);
            }
        }

    }
}
