/*
 * Shows between one and five Border children of gridMain, depending on the number held in
 * PreviewData; Update runs on construction and after each change of PreviewData.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;

namespace NGPluginParagraphPicturesNS
{
    /// <summary>
    /// Interaction logic for Preview.xaml
    /// </summary>
    public partial class Preview : UserControl
    {
        public static readonly DependencyProperty PreviewDataProperty = DependencyProperty.Register("PreviewData", typeof(String), typeof(Preview), new UIPropertyMetadata("", new PropertyChangedCallback((s, e) => { ((Preview)s).Update(); })));

        public String PreviewData
        {
            get { return (String)GetValue(PreviewDataProperty); }
            set { SetValue(PreviewDataProperty, value); }
        }

        private void Update()
        {
            int count = 3;
            // TryParse sets count to 0 when it fails, so bad text ends up at 3: "abc" gives 0 and
            // then 3, "0" gives 3, and "7" is capped at 5.
            Int32.TryParse(PreviewData, out count);
            if (count < 1)
            {
                count = 3;
            }
            if (count > 5)
            {
                count = 5;
            }

            int current = 1;
            // Each child must be a Border, and the first count children in order are shown while
            // the rest are collapsed.
            foreach (Border b in gridMain.Children)
            {
                b.Visibility = ((current <= count) ? Visibility.Visible : Visibility.Collapsed);
                current++;
            }
        }

        public Preview()
        {
            InitializeComponent();

            Update();
        }
    }
}
