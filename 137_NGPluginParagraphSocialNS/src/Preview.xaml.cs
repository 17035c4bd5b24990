/*
 * Shows or hides one image per network, depending on which letters (f, t, g) appear in the
 * PreviewData string.
 */
using System;
using System.Windows;
using System.Windows.Controls;


using ZalvaRo.UI;

namespace NGPluginParagraphSocialNS
{
    public partial class Preview : UserControl
    {


        /// <summary>
        /// The callback does not run for the default empty string, so the images keep their XAML
        /// visibility until a value is first set.
        /// </summary>
        public static readonly DependencyProperty PreviewDataProperty = DependencyProperty.Register("PreviewData", typeof(string), typeof(Preview), new System.Windows.UIPropertyMetadata("", new PropertyChangedCallback((s, e) => { ((Preview)s).UpdatePreview((string)e.NewValue); })));

        public string PreviewData
        {
            get { return (string)GetValue(PreviewDataProperty); }
            set { SetValue(PreviewDataProperty, value); }
        }

        /// <summary>
        /// Tests each letter independently. For example, "ft" shows Facebook and Twitter and hides
        /// Google.
        /// </summary>
        private void UpdatePreview(string previewData)
        {
            imageFacebook.Visibility = NGUI.BoolToVisibilty(previewData.Contains("f"));
            imageTwitter.Visibility = NGUI.BoolToVisibilty(previewData.Contains("t"));
            imageGoogle.Visibility = NGUI.BoolToVisibilty(previewData.Contains("g"));
            
        }

        public Preview()
        {
            InitializeComponent();
            
        }
    }
}
