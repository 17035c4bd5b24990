/*
 * Shows a captioned tag whose border and fill follow a three-state selection value. Setting
 * IsSelected runs a change callback into UpdateIsSelected, which looks up brushes by resource key
 * and applies them to labelBorder. Caption is a dependency property with an empty-string default
 * and no change callback.
 */
using static NGPluginLayoutFlexNS.Selectable;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace NGPluginLayoutFlexNS
{
    public partial class ElementTag : UserControl
    {
        /// <summary>
        /// The callback runs only when the value actually changes, so the default None never
        /// reaches UpdateIsSelected; the None look is applied only after switching back from
        /// another state.
        /// </summary>
        public static readonly DependencyProperty IsSelectedProperty = DependencyProperty.Register("IsSelected", typeof(Types), typeof(ElementTag), new UIPropertyMetadata(Types.None, (s, e) => ((ElementTag)s).UpdateIsSelected()));
        public static readonly DependencyProperty CaptionProperty = DependencyProperty.Register("Caption", typeof(string), typeof(ElementTag), new UIPropertyMetadata(""));

        public ElementTag()
        {
            InitializeComponent();
        }

        [System.ComponentModel.Category("Common Properties")]
        public Types IsSelected
        {
            get
            {
                return (Types)GetValue(IsSelectedProperty);
            }
            set
            {
                SetValue(IsSelectedProperty, value);
            }
        }

        public string Caption
        {
            get
            {
                return (string)GetValue(CaptionProperty);
            }
            set
            {
                SetValue(CaptionProperty, value);
            }
        }

        /// <summary>
        /// FindResource throws if a key is found neither in this control's resources nor higher up
        /// the tree.
        /// </summary>
        void UpdateIsSelected()
        {
            switch (IsSelected)
            {
                case Types.None:
                    labelBorder.BorderBrush = (Brush)FindResource("innerBorderSelectedInactiveBrush");
                    labelBorder.Background = Brushes.White;
                    break;
                case Types.Selected:
                    labelBorder.BorderBrush = (Brush)FindResource("outerBorderSelectedInactiveBrush");
                    labelBorder.Background = (Brush)FindResource("fadeSelectedInactiveBrush");
                    break;
                case Types.SelectedPrimary:
                    labelBorder.BorderBrush = (Brush)FindResource("outerBorderSelectedBrush");
                    labelBorder.Background = (Brush)FindResource("fadeSelectedBrush");
                    break;
            }
        }
    }
}
