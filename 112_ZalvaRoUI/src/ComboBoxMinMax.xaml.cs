using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;

namespace ZalvaRo.UI
{
    /// <summary>
    /// ComboBox with Numbers only and options for labels
    /// </summary>
    public partial class ComboBoxMinMax : UserControl, INotifyPropertyChanged
    {
        public ComboBoxMinMax()
        {
            InitializeComponent();
            Update();
        }

        /// <summary>
        /// Gets or sets the list style (optional).
        /// </summary>
        /// <value></value>
        [Category("Common Properties")]
        public Style ListStyle
        {
            get { return (Style)GetValue(ListStyleProperty); }
            set { SetValue(ListStyleProperty, value); }
        }

        /// <summary>
        /// Gets or sets the min value.
        /// </summary>
        [Category("Common Properties")]
        public int MinValue
        {
            get { return (int)GetValue(MinValueProperty); }
            set { SetValue(MinValueProperty, value); }
        }

        /// <summary>
        /// Gets or sets the max value
        /// </summary>
        [Category("Common Properties")]
        public int MaxValue
        {
            get { return (int)GetValue(MaxValueProperty); }
            set { SetValue(MaxValueProperty, value); }
        }
        /// <summary>
        /// Gets or sets the text to use for zero. 
        /// </summary>
        [Category("Common Properties")]
        public string TextZero
        {
            get { return (string)GetValue(TextZeroProperty); }
            set { SetValue(TextZeroProperty, value); }
        }
        /// <summary>
        /// Gets or sets the text to use for one 
        /// </summary>
        [Category("Common Properties")]
        public string TextOne
        {
            get { return (string)GetValue(TextOneProperty); }
            set { SetValue(TextOneProperty, value); }
        }
        /// <summary>
        /// Gets or sets the text to use for values equals or greater than two.
        /// </summary>
        [Category("Common Properties")]
        public string TextMore
        {
            get { return (string)GetValue(TextMoreProperty); }
            set { SetValue(TextMoreProperty, value); }
        }

        public int SelectedValue
        {
            // -1 means no item is selected, and that includes any value outside
            // MinValue..MaxValue.
            get => innerComboBox.SelectedItem == null ? -1 : ((BoxItem)innerComboBox.SelectedItem).Value;
            // Setting a value that is not in the list clears the selection rather than throwing.
            set => MarkItem(value);
        }

        /// <summary>
        /// Marks an item as SelectedItem based on its value
        /// </summary>
        private void MarkItem(int value)
        {
            // ItemsSource is always the List built by Update, so this cast holds whenever Update
            // has run.
            foreach (var box in (List<BoxItem>)innerComboBox.ItemsSource)
            {
                if (box.Value == value)
                {
                    innerComboBox.SelectedItem = box;
                    return;
                }
            }
            innerComboBox.SelectedIndex = -1;
        }
        /// <summary>
        /// Updates the ComboBox
        /// </summary>
        private void Update()
        {
            var list = new List<BoxItem>();
            // Rebuilds the whole list on every property change. If MinValue is greater than
            // MaxValue the list is empty, and the earlier selection is lost each time.
            for (int i = MinValue; i <= MaxValue; i++)
            {
                list.Add(new BoxItem { Value = i, Text = VerboseValue(i) });
            }
            innerComboBox.ItemsSource = list;
        }

        /// <summary>
        /// Creates a label for the value based on the text options
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        private string VerboseValue(int value)
        {
            // Only 0 and 1 get their own text; any other value, negative ones included, uses the
            // TextMore format, e.g. "{0} items" gives "5 items".
            switch (value)
            {
                case 0:
                    return TextZero;
                case 1:
                    return TextOne;
                default:
                    // {0} in TextMore is filled with the value; a null TextMore makes
                    // string.Format throw.
                    return string.Format(TextMore, value);
            }
        }

        /// <summary>
        /// Use to define a custom background for the dropdown list.
        /// </summary>
        public static readonly DependencyProperty ListStyleProperty =
                DependencyProperty.Register("ListStyle", typeof(Style), typeof(ComboBoxMinMax), new UIPropertyMetadata(null));

        /// <summary>
        /// The minimum value to show
        /// </summary>
        public static readonly DependencyProperty MinValueProperty =
                DependencyProperty.Register("MinValue", typeof(int), typeof(ComboBoxMinMax), new UIPropertyMetadata(0, (s, e) => { ((ComboBoxMinMax)s).Update(); }));
        /// <summary>
        /// The maximum value to show
        /// </summary>
        public static readonly DependencyProperty MaxValueProperty =
                DependencyProperty.Register("MaxValue", typeof(int), typeof(ComboBoxMinMax), new UIPropertyMetadata(10, (s, e) => { ((ComboBoxMinMax)s).Update(); }));
        /// <summary>
        /// The text to show for zero
        /// </summary>
        public static readonly DependencyProperty TextZeroProperty =
                DependencyProperty.Register("TextZero", typeof(string), typeof(ComboBoxMinMax), new UIPropertyMetadata("0", (s, e) => { ((ComboBoxMinMax)s).Update(); }));
        /// <summary>
        /// The text to show for one
        /// </summary>
        public static readonly DependencyProperty TextOneProperty =
                DependencyProperty.Register("TextOne", typeof(string), typeof(ComboBoxMinMax), new UIPropertyMetadata("1", (s, e) => { ((ComboBoxMinMax)s).Update(); }));
        /// <summary>
        /// The text to show for two or more
        /// </summary>
        public static readonly DependencyProperty TextMoreProperty =
                DependencyProperty.Register("TextMore", typeof(string), typeof(ComboBoxMinMax), new UIPropertyMetadata("{0}", (s, e) => { ((ComboBoxMinMax)s).Update(); }));

        /// <summary>
        /// A struct, so MarkItem matches items by their value rather than by object reference.
        /// </summary>
        public struct BoxItem
        {
            public int Value { get; set; }
            public string Text { get; set; }
        }

        public event PropertyChangedEventHandler PropertyChanged;
        public void OnPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        private void innerComboBox_SelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            // Reports every selection change, including ones set through code, so bindings to
            // SelectedValue stay current.
            OnPropertyChanged("SelectedValue");
        }
    }
}
