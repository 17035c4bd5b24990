/*
 * Draws a banner layout preview from a short code string. The code gives the orientation and how
 * many of the grid's Border children to show. Any change to PreviewData, including through the
 * binding made in CreatePreview, relays out the grid.
 */
using System.Windows;
using System.Windows.Controls;

namespace NGPluginParagraphBannerNS
{
    public partial class Preview : UserControl
    {
        /// <summary>
        /// Defaults to "". Every later change runs Update with the new string.
        /// </summary>
        public static readonly DependencyProperty PreviewDataProperty = DependencyProperty.Register(
            "PreviewData", typeof(string), typeof(Preview),
            new UIPropertyMetadata("",
                delegate(DependencyObject s, DependencyPropertyChangedEventArgs e)
                {
                    ((Preview)s).Update((string)e.NewValue);
                }));


        public Preview()
        {
            InitializeComponent();
            // The change callback does not fire for the default value, so the initial layout is
            // done here.
            Update("");
        }

        public string PreviewData
        {
            get { return (string)GetValue(PreviewDataProperty); }
            set { SetValue(PreviewDataProperty, value); }
        }

        private void Update(string data)
        {
            NGPluginParagraphBanner.Orientations orientation = NGPluginParagraphBanner.Orientations.Horizontal;
            int count = 3;
            // Only two-character codes are parsed: a first letter h or v, and a last digit from 1
            // to 4. Anything else leaves horizontal with 3. For example, "v2" gives 2 rows, 1
            // column.
            if (data.Length == 2)
            {
                if (data.StartsWith("h")) orientation = NGPluginParagraphBanner.Orientations.Horizontal;
                if (data.StartsWith("v")) orientation = NGPluginParagraphBanner.Orientations.Vertical;
                if (data.EndsWith("1")) count = 1;
                if (data.EndsWith("2")) count = 2;
                if (data.EndsWith("3")) count = 3;
                if (data.EndsWith("4")) count = 4;
            }

            switch (orientation)
            {
                case NGPluginParagraphBanner.Orientations.Horizontal:
                    mainGrid.Rows = 1;
                    mainGrid.Columns = count;
                    break;
                case NGPluginParagraphBanner.Orientations.Vertical:
                    mainGrid.Rows = count;
                    mainGrid.Columns = 1;
                    break;
            }

            // Counting from 1, the first count Borders are shown and the rest collapsed. For "h1"
            // only the first is visible. Every child must be a Border, or the loop's cast throws.
            int i = 1;
            foreach (Border elem in mainGrid.Children)
            {
                elem.Visibility = i++ <= count ? Visibility.Visible : Visibility.Collapsed;
            }
        }
    }
}
