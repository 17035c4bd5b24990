/*
 * Shows a teaser preview whose second stack panel is visible only when PreviewData is "2". The
 * property-changed callback re-runs Update on each change, but WPF does not invoke it for the ""
 * default, so the panel keeps its XAML state until PreviewData is set.
 */
using System.Windows.Controls;
using System.Windows;

namespace NGPluginParagraphBlogTeaserNS
{
    public partial class Preview : UserControl
    {
        public static readonly DependencyProperty PreviewDataProperty = DependencyProperty.Register("PreviewData", typeof(string), typeof(Preview), new UIPropertyMetadata("", (s, e) => ((Preview)s).Update()));

        public string PreviewData
        {
            get { return (string)GetValue(PreviewDataProperty); }
            set { SetValue(PreviewDataProperty, value); }
        }

        /// <summary>
        /// Any value other than "2", including "1" and the empty default, collapses the second
        /// panel.
        /// </summary>
        private void Update()
        {
            stackPanelSecond.Visibility = PreviewData == "2" ? Visibility.Visible : Visibility.Collapsed;
        }

        public Preview()
        {
            InitializeComponent();
        }
    }
}
