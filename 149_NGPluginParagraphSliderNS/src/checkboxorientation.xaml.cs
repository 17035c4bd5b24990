using System.Windows;
using System.Windows.Controls;

namespace NGPluginParagraphSliderNS
{
    /// <summary>
    /// Interaction logic for CheckBoxOrientation.xaml
    /// </summary>
    public partial class CheckBoxOrientation : UserControl
    {
        // Using a DependencyProperty as the backing store for ItemHorizontalAlignment.  This enables animation, styling, binding, etc...
        public static readonly DependencyProperty ItemHorizontalAlignmentProperty =
            DependencyProperty.Register("ItemHorizontalAlignment", typeof(HorizontalAlignment), typeof(CheckBoxOrientation), new UIPropertyMetadata(HorizontalAlignment.Left));

        // Using a DependencyProperty as the backing store for ItemVerticalAlignment.  This enables animation, styling, binding, etc...
        public static readonly DependencyProperty ItemVerticalAlignmentProperty =
            DependencyProperty.Register("ItemVerticalAlignment", typeof(VerticalAlignment), typeof(CheckBoxOrientation), new UIPropertyMetadata(VerticalAlignment.Bottom));

        /// <summary>
        /// Alignment of the item inside the control, defaulting to Left.
        /// </summary>
        public HorizontalAlignment ItemHorizontalAlignment
        {
            get { return (HorizontalAlignment)GetValue(ItemHorizontalAlignmentProperty); }
            set { SetValue(ItemHorizontalAlignmentProperty, value); }
        }

        /// <summary>
        /// Vertical alignment of the item, defaulting to Bottom.
        /// </summary>
        public VerticalAlignment ItemVerticalAlignment
        {
            get { return (VerticalAlignment)GetValue(ItemVerticalAlignmentProperty); }
            set { SetValue(ItemVerticalAlignmentProperty, value); }
        }

        public CheckBoxOrientation()
        {
            InitializeComponent();
            // The control binds to its own properties, so setting DataContext here means a
            // DataContext passed in from a parent is not used inside it.
            this.DataContext = this;
        }

    }

}
