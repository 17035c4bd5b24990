/*
 * Offers a combo box of integer stroke widths from MinStrokeWidth to MaxStrokeWidth, each shown
 * with a text label taken from resources. Changing either bound rebuilds the item list.
 * SelectedWidth reads and sets the selection by width, and the selection-changed handler passes
 * the selected width to any StrokeWidthChanged subscribers.
 */
namespace ZalvaRo.UI
{
    using System.Collections.Generic;
    using System.Windows;
    using System.Windows.Controls;

    /// <summary>
    /// Interaction logic for StrokeWidthSelector.xaml
    /// </summary>
    public partial class StrokeWidthSelector : UserControl
    {
        /// <summary>
        /// MarkItem matches items by Width and selects the value found in the item list.
        /// </summary>
        public struct StrokeWidth
        {
            public int Width { get; set; }
            public string WidthVerbose { get; set; }
        }

        public delegate void StrokeWidthChangedDelegate(int width);
        public event StrokeWidthChangedDelegate StrokeWidthChanged;

        /// <summary>
        /// The defaults of 0 and 5 give six entries, 0 through 5.
        /// </summary>
        public static readonly DependencyProperty MinStrokeWidthProperty =
            DependencyProperty.Register("MinStrokeWidth", typeof(int), typeof(StrokeWidthSelector),
            new UIPropertyMetadata(0, (s, e) => { ((StrokeWidthSelector)s).UpdateWidths(); }));


        public static readonly DependencyProperty MaxStrokeWidthProperty =
            DependencyProperty.Register("MaxStrokeWidth", typeof(int), typeof(StrokeWidthSelector),
            new UIPropertyMetadata(5, (s, e) => { ((StrokeWidthSelector)s).UpdateWidths(); }));


        public StrokeWidthSelector()
        {
            InitializeComponent();
            // The list must exist before SelectedWidth is set, because MarkItem iterates
            // ItemsSource.
            UpdateWidths();
            SelectedWidth = 3;
        }

        [System.ComponentModel.Category("Common Properties")]
        public int MinStrokeWidth
        {
            get { return (int)GetValue(MinStrokeWidthProperty); }
            set { SetValue(MinStrokeWidthProperty, value); }
        }

        [System.ComponentModel.Category("Common Properties")]
        public int MaxStrokeWidth
        {
            get { return (int)GetValue(MaxStrokeWidthProperty); }
            set { SetValue(MaxStrokeWidthProperty, value); }
        }

        public int SelectedWidth
        {
            get
            {
                if (comboBoxStrokeWidth.SelectedItem == null)
                {
                    // -1 signals that nothing is selected, and that value also reaches
                    // StrokeWidthChanged when the selection is cleared.
                    return -1;
                }
                else
                {
                    return ((StrokeWidth)comboBoxStrokeWidth.SelectedItem).Width;
                }
            }
            set
            {

                MarkItem(value);
            }
        }

        private void MarkItem(int width)
        {
            foreach (StrokeWidth sw in comboBoxStrokeWidth.ItemsSource)
            {
                if (sw.Width == width)
                {
                    comboBoxStrokeWidth.SelectedItem = sw;
                    return;
                }
            }
            // A width that is not in the list clears the selection instead of leaving the old one.
            comboBoxStrokeWidth.SelectedIndex = -1;
        }

        private void UpdateWidths()
        {
            var widths = new List<StrokeWidth>();

            // The range is inclusive; if MinStrokeWidth exceeds MaxStrokeWidth, the list is empty.
            for (int i = MinStrokeWidth; i <= MaxStrokeWidth; i++)
            {
                widths.Add(new StrokeWidth() { Width = i, WidthVerbose = VerboseWidth(i) });
            }

            comboBoxStrokeWidth.ItemsSource = widths;
        }

        private string VerboseWidth(int width)
        {
            // Widths 0 and 1 use their own resource strings. Larger widths format the valueMore
            // string with the width as argument {0}, for example 4. FindResource throws if a key
            // cannot be found.
            switch (width)
            {
                case 0:
                    return (string)FindResource("valueNone");
                case 1:
                    return (string)FindResource("valueOne");
                default:
                    return string.Format((string)FindResource("valueMore"), width);
            }
        }

        private void comboBoxStrokeWidth_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (StrokeWidthChanged != null)
            {
                StrokeWidthChanged(SelectedWidth);
            }
        }
    }
}
