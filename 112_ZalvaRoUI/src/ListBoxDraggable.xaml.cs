/*
 * A base list box that detects when a drag starts on one of its items and reports it through the
 * Drag routed event. It also scrolls while something is dragged near its top or bottom edge. A
 * single left click on an item records the start point and the item index and sets Dragging. Mouse
 * moves with the button held raise Drag once the pointer has moved past the system drag distance.
 * Releasing the button resets this state. Item containers are ListBoxItemEx instances.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace ZalvaRo.UI
{
    public class ListBoxDraggable : ListBox
    {
        protected Point dragStartPoint;
        public bool Dragging;
        /// <summary>
        /// -1 means no item. It holds a real index only between a press on a valid item and the
        /// release.
        /// </summary>
        public int DragIndex = -1;
        /// <summary>
        /// Direct routing means only handlers attached to this list box receive Drag; the event
        /// does not bubble to parent elements.
        /// </summary>
        public static readonly RoutedEvent DragEvent = EventManager.RegisterRoutedEvent("Drag", RoutingStrategy.Direct, typeof(MouseEventHandler), typeof(ListBoxDraggable));
        public event MouseEventHandler Drag
        {
            add => AddHandler(DragEvent, value);
            remove => RemoveHandler(DragEvent, value);
        }

        public ListBoxDraggable() : base()
        {
            PreviewMouseLeftButtonDown += ListBoxDraggable_PreviewMouseLeftButtonDown;
            PreviewMouseLeftButtonUp += ListBoxDraggable_PreviewMouseLeftButtonUp;
            MouseMove += ListBoxDraggable_MouseMove;
            PreviewDragOver += ListBoxDraggable_PreviewDragOver;
            PreviewDragEnter += ListBoxDraggable_PreviewDragOver;
        }

        int scrollDelay;
        private void ListBoxDraggable_PreviewDragOver(object sender, DragEventArgs e)
        {
            if (sender == this)
            {
                var sv = NGUI.GetChild<ScrollViewer>(this);
                double y = e.GetPosition(this).Y;
                if (sv != null)
                {
                    // Scrolling starts only after more than 30 drag events in a row. The counter
                    // resets once the pointer is outside the 16-pixel edge bands. Inside a band it
                    // keeps counting, so every later event scrolls another 16 units. Example: a
                    // pointer held at y = 5 scrolls up by 16 on the 31st event and on each event
                    // after it.
                    scrollDelay++;
                    if (scrollDelay > 30)
                    {
                        if (y < 16.0)
                            sv.ScrollToVerticalOffset(sv.VerticalOffset - 16.0);
                        else if (y > ActualHeight - 16.0)
                            sv.ScrollToVerticalOffset(sv.VerticalOffset + 16.0);
                        else
                            scrollDelay = 0;
                    }
                }
            }
        }

        private void ListBoxDraggable_MouseMove(object sender, MouseEventArgs e)
        {
            if(Dragging)
            {
                if(e.LeftButton == MouseButtonState.Pressed) // Mouse Move
                {
                    Point position = e.GetPosition(this);
                    Vector diff = dragStartPoint - position;
                    if (Math.Abs(diff.X) > SystemParameters.MinimumHorizontalDragDistance || 
                        Math.Abs(diff.Y) > SystemParameters.MinimumVerticalDragDistance)
                        RaiseEvent(new MouseEventArgs(Mouse.PrimaryDevice, 0) { RoutedEvent = ListBoxDraggable.DragEvent, Source = this });
                }
            }
        }

        private void ListBoxDraggable_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            Dragging = false;
            DragIndex = -1;
        }

        private void ListBoxDraggable_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            Dragging = false;
            DragIndex = -1;
            // Only single clicks are handled, so a double click does not start a drag.
            if (e.ClickCount == 1)
            {
                var item = NGUI.GetParent<ListBoxItem>(e.OriginalSource as DependencyObject);
                if (item != null)
                {
                    dragStartPoint = e.GetPosition(this);
                    // IndexFromContainer returns -1 when the found ListBoxItem is not a container
                    // of this list box, for example one that belongs to a nested list. In that
                    // case no drag starts.
                    DragIndex = ItemContainerGenerator.IndexFromContainer(item);
                    if (DragIndex != -1)
                    {
                        Dragging = true;
                        scrollDelay = 0;
                    }
                }
            }
        }

        protected override DependencyObject GetContainerForItemOverride()
        {
            return new ListBoxItemEx();
        }
    }

}
