/*
 * A preview control with one string dependency property, PreviewData, which defaults to an empty
 * string. NGPluginParagraphButton.CreatePreview binds it to the paragraph's own PreviewData, so
 * the preview follows edits.
 */
using System.Windows;
using System.Windows.Controls;

namespace NGPluginParagraphButtonNS
{
    public partial class Preview : UserControl
    {
        public static readonly DependencyProperty PreviewDataProperty =
            DependencyProperty.Register("PreviewData", typeof(string), typeof(Preview), new UIPropertyMetadata(""));

        public Preview()
        {
            InitializeComponent();
        }

        public string PreviewData
        {
            get { return (string)GetValue(PreviewDataProperty); }
            set { SetValue(PreviewDataProperty, value); }
        }
    }
}
