/*
 * A ListBoxDraggable subclass that exposes six dependency properties for styling its items:
 * foreground, background and border brushes, border thickness, padding and corner radius. By
 * default items get white text on black, a 1-unit white border, 10 units of padding and square
 * corners. Because these are dependency properties, XAML can set or bind them per instance to
 * override the defaults, while the list keeps the drag behaviour it inherits.
 */
using System.Windows;
using System.Windows.Media;
using ZalvaRo.UI;

namespace NGPluginParagraphFactPanoNS
{
    /// <summary>
    /// UserControl
    /// </summary>
    public partial class ListBoxList : ListBoxDraggable
    {
        /// <summary>
        /// Brushes.White and Brushes.Black are frozen brushes, so one instance can serve as the
        /// default for every control without any control being able to change it for the others.
        /// </summary>
        public static readonly DependencyProperty ItemForegroundBrushProperty = DependencyProperty.Register("ItemForegroundBrush", typeof(Brush), typeof(ListBoxList), new UIPropertyMetadata(Brushes.White));
        public static readonly DependencyProperty ItemBackgroundBrushProperty = DependencyProperty.Register("ItemBackgroundBrush", typeof(Brush), typeof(ListBoxList), new UIPropertyMetadata(Brushes.Black));
        public static readonly DependencyProperty ItemBorderBrushProperty = DependencyProperty.Register("ItemBorderBrush", typeof(Brush), typeof(ListBoxList), new UIPropertyMetadata(Brushes.White));
        /// <summary>
        /// Thickness(1) is a uniform 1-unit border on all four sides; ItemPadding's Thickness(10)
        /// likewise pads each side by 10.
        /// </summary>
        public static readonly DependencyProperty ItemBorderThicknessProperty = DependencyProperty.Register("ItemBorderThickness", typeof(Thickness), typeof(ListBoxList), new UIPropertyMetadata(new Thickness(1)));
        public static readonly DependencyProperty ItemPaddingProperty = DependencyProperty.Register("ItemPadding", typeof(Thickness), typeof(ListBoxList), new UIPropertyMetadata(new Thickness(10)));
        /// <summary>
        /// CornerRadius(0) keeps item corners square until a caller sets a radius.
        /// </summary>
        public static readonly DependencyProperty ItemCornerRadiusProperty = DependencyProperty.Register("ItemCornerRadius", typeof(CornerRadius), typeof(ListBoxList), new UIPropertyMetadata(new CornerRadius(0)));

        public ListBoxList()
        {
            InitializeComponent();
        }

        public Brush ItemForegroundBrush
        {
            get { return (Brush)GetValue(ItemForegroundBrushProperty); }
            set { SetValue(ItemForegroundBrushProperty, value); }
        }

        public Brush ItemBackgroundBrush
        {
            get { return (Brush)GetValue(ItemBackgroundBrushProperty); }
            set { SetValue(ItemBackgroundBrushProperty, value); }
        }

        public Brush ItemBorderBrush
        {
            get { return (Brush)GetValue(ItemBorderBrushProperty); }
            set { SetValue(ItemBorderBrushProperty, value); }
        }

        public Thickness ItemBorderThickness
        {
            get { return (Thickness)GetValue(ItemBorderThicknessProperty); }
            set { SetValue(ItemBorderThicknessProperty, value); }
        }

        public Thickness ItemPadding
        {
            get { return (Thickness)GetValue(ItemPaddingProperty); }
            set { SetValue(ItemPaddingProperty, value); }
        }

        public CornerRadius ItemCornerRadius
        {
            get { return (CornerRadius)GetValue(ItemCornerRadiusProperty); }
            set { SetValue(ItemCornerRadiusProperty, value); }
        }
    }
}
