using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Documents;
using ZalvaRo.UI;

namespace NGPluginEyecatcherPictureTextNS
{
    /// <summary>
    /// Covers a stage item in the edit adorner: pressing it reports a click on the item's
    /// container (ClickEvent, bubbling through the stage), dragging it moves the selected items.
    /// </summary>
    public class ThumbMove : Thumb
    {
        public static readonly RoutedEvent ClickEvent = EventManager.RegisterRoutedEvent("Click", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(ThumbMove));

        static ThumbMove()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(ThumbMove), new FrameworkPropertyMetadata(typeof(ThumbMove)));
        }

        public ThumbMove()
        {
            DragStarted += HandleDragStarted;
            DragDelta += HandleDragDelta;
        }

        /// <summary>
        /// The container of the stage item whose adorner holds this thumb.
        /// </summary>
        internal static StageItemContainer FindContainer(DependencyObject element)
        {
            Adorner adorner = NGUI.GetParent<Adorner>(element);
            return adorner == null ? null : adorner.AdornedElement as StageItemContainer;
        }

        private void HandleDragStarted(object sender, DragStartedEventArgs e)
        {
            StageItemContainer container = FindContainer(this);
            if (container != null)
            {
                // Raised on the container, so the stage (its items host) receives it with the
                // container as OriginalSource.
                container.RaiseEvent(new RoutedEventArgs(ClickEvent, container));
            }
        }

        private void HandleDragDelta(object sender, DragDeltaEventArgs e)
        {
            StageItemContainer container = FindContainer(this);
            Stage stage = container == null ? null : ItemsControl.ItemsControlFromItemContainer(container) as Stage;
            if (stage == null)
            {
                return;
            }
            foreach (StageItem item in stage.SelectedItems<StageItem>())
            {
                item.Left += e.HorizontalChange;
                item.Top += e.VerticalChange;
            }
        }
    }
}
