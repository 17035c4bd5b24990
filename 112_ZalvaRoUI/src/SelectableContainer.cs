using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;

namespace ZalvaRo.UI
{
    /// <summary>
    /// Selectable element.
    /// </summary>
    public class SelectableContainer : RadioButton
    {
        /// <summary>
        /// Identification of item.
        /// </summary>
        public static readonly DependencyProperty ContainerIdProperty =
            DependencyProperty.Register("ContainerId", typeof(object), typeof(SelectableContainer), new PropertyMetadata(null, (s, e) => ((SelectableContainer)s).UpdateIsChecked()));

        /// <summary>
        /// Identification of selected item.
        /// </summary>
        public static readonly DependencyProperty SelectedIdProperty =
            DependencyProperty.Register("SelectedId", typeof(object), typeof(SelectableContainer), new PropertyMetadata(null, (s, e) => ((SelectableContainer)s).UpdateIsChecked()));

        /// <summary>
        /// Standard constructor.
        /// </summary>
        public SelectableContainer() : base()
        {
            // The resource lookup runs at construction, so the style key must be reachable from
            // here or FindResource throws.
            Style = (Style)FindResource("flatToggleButton");
            Focusable = true;
            IsTabStop = true;
        }

        /// <summary>
        /// Id of item.
        /// </summary>
        public object ContainerId
        {
            get
            {
                return GetValue(ContainerIdProperty);
            }
            set
            {
                SetValue(ContainerIdProperty, value);
            }
        }

        /// <summary>
        /// Does nothing while either id is null, so the checked state stays as it was until both
        /// ids are known.
        /// </summary>
        private void UpdateIsChecked()
        {
            if (ContainerId != null && SelectedId != null)
            {
                // This compares references because both are typed object; boxed value types with
                // equal values compare unequal unless the same boxed instance is passed.
                IsChecked = ContainerId == SelectedId;
            }
        }

        /// <summary>
        /// Container id of selected element.
        /// </summary>
        public object SelectedId
        {
            get
            {
                return GetValue(SelectedIdProperty);
            }
            set
            {
                SetValue(SelectedIdProperty, value);
            }
        }

        /// <summary>
        /// If item is checked, set SelectedId to item
        /// </summary>
        /// <param name="e"></param>
        protected override void OnChecked(RoutedEventArgs e)
        {
            base.OnChecked(e);
            // Pushes this container's id out through SelectedId, so a bound SelectedId tells the
            // sibling containers which one is selected.
            SelectedId = ContainerId;
        }

        /// <summary>
        /// Keyboard focus is working an all selectable is checking if keyboard focus is given.
        /// </summary>
        /// <param name="e"></param>
        protected override void OnGotKeyboardFocus(KeyboardFocusChangedEventArgs e)
        {
            base.OnGotKeyboardFocus(e);
            // Focusing by keyboard selects the item at once, so tabbing or arrowing through the
            // tiles changes the selection.
            IsChecked = true;
        }

    }
}
