/*
 * A WPF user control with a Caption property and a labelBorder element whose brushes follow the
 * IsSelected state. Setting IsSelected triggers UpdateIsSelected, which finds the brushes through
 * FindResource and applies them.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace NGPluginLayoutPhoneNS
{
    public partial class ElementTag : UserControl
    {

        /// <summary>
        /// The callback runs only on a real change, so the default None does not style labelBorder
        /// at construction; the label keeps its XAML look until IsSelected first changes.
        /// </summary>
        public static readonly DependencyProperty IsSelectedProperty = DependencyProperty.Register("IsSelected", typeof(Selectable.Types), typeof(ElementTag), new UIPropertyMetadata(
            Selectable.Types.None,
            (s, e) =>
            {
                ((ElementTag)s).UpdateIsSelected();
            }
            ));

        public static readonly DependencyProperty CaptionProperty = DependencyProperty.Register("Caption", typeof(string), typeof(ElementTag), new UIPropertyMetadata(
            ""
            ));

        [System.ComponentModel.Category("Common Properties")]
        public Selectable.Types IsSelected
        {
            get { return (Selectable.Types)GetValue(IsSelectedProperty); }
            set { SetValue(IsSelectedProperty, value); }
        }

        public string Caption
        {
            get { return (string)GetValue(CaptionProperty); }
            set { SetValue(CaptionProperty, value); }
        }

        public ElementTag()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Each of the three handled states sets both the border and the background brush, and any
        /// other value leaves the current brushes alone. FindResource throws if a key cannot be
        /// found anywhere in the control's resource lookup.
        /// </summary>
        private void UpdateIsSelected()
        {

            switch (IsSelected)
            {
                case Selectable.Types.None:

                    labelBorder.BorderBrush = (Brush)FindResource("innerBorderSelectedInactiveBrush");
                    labelBorder.Background = Brushes.White;
                    break;

                case Selectable.Types.Selected:

                    labelBorder.BorderBrush = (Brush)FindResource("outerBorderSelectedInactiveBrush");
                    labelBorder.Background = (Brush)FindResource("fadeSelectedInactiveBrush");
                    break;

                case Selectable.Types.SelectedPrimary:

                    labelBorder.BorderBrush = (Brush)FindResource("outerBorderSelectedBrush");
                    labelBorder.Background = (Brush)FindResource("fadeSelectedBrush");
                    break;

            }

        }

    }
}
