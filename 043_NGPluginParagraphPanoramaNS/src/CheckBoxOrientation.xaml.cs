/*
 * A user control exposing two alignment dependency properties, ItemHorizontalAlignment (default
 * Left) and ItemVerticalAlignment (default Bottom), and acting as its own DataContext so its XAML
 * can bind to them without naming a source.
 */
using System.Windows;
using System.Windows.Controls;

namespace NGPluginParagraphPanoramaNS
{
    /// <summary>
    /// Interaktionslogik für CheckBoxOrientation.xaml
    /// </summary>
    public partial class CheckBoxOrientation : UserControl
    {
        public CheckBoxOrientation()
        {
            InitializeComponent();

            // Without this, bindings in the control's XAML would resolve against whatever
            // DataContext it inherits instead of these properties.
            DataContext = this;
        }

        // Bind horizontal alignment
        public static readonly DependencyProperty ItemHorizontalAlignmentProperty = DependencyProperty.Register("ItemHorizontalAlignment", typeof(HorizontalAlignment), typeof(CheckBoxOrientation), new UIPropertyMetadata(HorizontalAlignment.Left));

        public HorizontalAlignment ItemHorizontalAlignment
        {
            // WPF bindings and styles call GetValue and SetValue directly, so logic added to this
            // wrapper would not run for them.
            get { return (HorizontalAlignment)GetValue(ItemHorizontalAlignmentProperty); }
            set { SetValue(ItemHorizontalAlignmentProperty, value); }
        }

        // Bind vertical alignment
        public static readonly DependencyProperty ItemVerticalAlignmentProperty = DependencyProperty.Register("ItemVerticalAlignment", typeof(VerticalAlignment), typeof(CheckBoxOrientation), new UIPropertyMetadata(VerticalAlignment.Bottom));

        public VerticalAlignment ItemVerticalAlignment
        {
            get { return (VerticalAlignment)GetValue(ItemVerticalAlignmentProperty); }
            set { SetValue(ItemVerticalAlignmentProperty, value); }
        }
    }
}
