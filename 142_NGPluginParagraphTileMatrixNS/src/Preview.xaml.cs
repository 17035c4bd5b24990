/*
 * Shows a small tile grid whose number of visible tiles follows the PreviewData text; each change
 * of that property runs Update.
 */
using System.Windows;
using System.Windows.Controls;

namespace NGPluginParagraphTileMatrixNS
{
    public partial class Preview : UserControl
    {
        public Preview()
        {
            InitializeComponent();
        }

        public string PreviewData
        {
            get { return (string)GetValue(PreviewDataProperty); }
            set { SetValue(PreviewDataProperty, value); }
        }

        /// <summary>
        /// The default "3" matches the paragraph's default column count.
        /// </summary>
        public static readonly DependencyProperty PreviewDataProperty =
          DependencyProperty.Register("PreviewData",
                  typeof(string),
                  typeof(Preview),
                  new PropertyMetadata("3", (s,e) => { (s as Preview).Update(); }));

        public void Update()
        {
            string v = PreviewData;
            int count = 3;
            // Non-numeric text falls back to three tiles.
            if (!int.TryParse(v, out count)) count = 3;

            int i = 0;
            foreach(Border item in grid.Children)
            {
                // The first count Border children stay visible and the rest collapse, e.g. "2"
                // shows two tiles.
                if (i >= count) item.Visibility = Visibility.Collapsed;
                else item.Visibility = Visibility.Visible;
                i++;
            }
        }
    }
}
