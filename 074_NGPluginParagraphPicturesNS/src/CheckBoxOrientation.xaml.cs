/*
 * Hosts a check box layout in a user control and exposes two dependency properties that set how
 * its items align, defaulting to left and bottom. The control makes itself the data context, so
 * bindings in its XAML can read these properties directly.
 */
using System.Windows;
using System.Windows.Controls;

namespace NGPluginParagraphPicturesNS
{
    /// <summary>
    /// Interaction logic for CheckBoxOrientation.xaml
    /// </summary>
    public partial class CheckBoxOrientation : UserControl
    {
        public CheckBoxOrientation()
        {
            InitializeComponent();

            // Bindings in the XAML that name no source now resolve against this control's own
            // properties, such as ItemHorizontalAlignment. This local value also replaces any
            // DataContext inherited from a parent element.
            this.DataContext = this;
        }

        public System.Windows.HorizontalAlignment ItemHorizontalAlignment
        {
            get
            {
                return (System.Windows.HorizontalAlignment)this.GetValue(ItemHorizontalAlignmentProperty);
            }
            set
            {
                this.SetValue(ItemHorizontalAlignmentProperty, value);
            }
        }
        /// <summary>
        /// Until a caller sets ItemHorizontalAlignment, the metadata default
        /// HorizontalAlignment.Left applies.
        /// </summary>
        public static readonly DependencyProperty ItemHorizontalAlignmentProperty =
        DependencyProperty.Register("ItemHorizontalAlignment", typeof(System.Windows.HorizontalAlignment), typeof(CheckBoxOrientation), new UIPropertyMetadata(HorizontalAlignment.Left));

        public System.Windows.VerticalAlignment ItemVerticalAlignment
        {
            get
            {
                return (System.Windows.VerticalAlignment)this.GetValue(ItemVerticalAlignmentProperty);
            }
            set
            {
                this.SetValue(ItemVerticalAlignmentProperty, value);
            }
        }
        /// <summary>
        /// Until a caller sets ItemVerticalAlignment, the metadata default VerticalAlignment.Bottom
        /// applies.
        /// </summary>
        public static readonly DependencyProperty ItemVerticalAlignmentProperty =
        DependencyProperty.Register("ItemVerticalAlignment", typeof(System.Windows.VerticalAlignment), typeof(CheckBoxOrientation), new UIPropertyMetadata(VerticalAlignment.Bottom));
    }
}
