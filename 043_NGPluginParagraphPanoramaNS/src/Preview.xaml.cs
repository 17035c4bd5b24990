/*
 * Preview control with one string dependency property, PreviewData, defaulting to "BottomLeft" and
 * bound by the paragraph to its own PreviewData; setting itself as DataContext lets its XAML bind
 * to that value directly.
 */
using System.Windows;
using System.Windows.Controls;

namespace NGPluginParagraphPanoramaNS
{
    /// <summary>
    /// Interaktionslogik für Preview.xaml
    /// </summary>
    public partial class Preview : UserControl
    {
        public Preview()
        {
            InitializeComponent();

            DataContext = this;
        }
        
        // Bind property
        public static readonly DependencyProperty PreviewDataProperty = DependencyProperty.Register("PreviewData", typeof(string), typeof(Preview), new UIPropertyMetadata("BottomLeft"));

        public string PreviewData
        {
            get { return (string)GetValue(PreviewDataProperty); }
            set { SetValue(PreviewDataProperty, value); }
        }
    }
}
