/*
 * A list view that turns a left-button press on an item, followed by a move past the system drag
 * threshold, into its own Drag routed event. It also scrolls itself while something is dragged
 * over it. The press handler records the start point and item index and arms Dragging, MouseMove
 * measures against that point, and releasing the button disarms Dragging and resets DragIndex to
 * -1. Items are generated as ListViewItemEx containers, which change how clicks select.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace ZalvaRo.UI
{
    /// <summary>
    /// A pseudo abstract listview with support for dragging
    /// </summary>
    public class ListViewDraggable : ListView
    {
        #region Drag/Drag Event
        // Declare a routed event for this class.  
        public static readonly RoutedEvent DragEvent = EventManager.RegisterRoutedEvent("Drag", RoutingStrategy.Direct, typeof(MouseEventHandler), typeof(ListViewDraggable));
        // Provide CLR accessors for the event
        public event MouseEventHandler Drag
        {
            add { AddHandler(DragEvent, value); }
            remove { RemoveHandler(DragEvent, value); }
        }
        #endregion

        #region DragIndex
        /// <summary>
        /// Index of the pressed item, meaningful only while Dragging is true; -1 otherwise.
        /// </summary>
        public int DragIndex = -1;
        #endregion

        protected Point dragStartPoint;
        public bool Dragging = false;

        public ListViewDraggable()
            : base()
        {
            PreviewMouseLeftButtonDown += new
                MouseButtonEventHandler(ListViewDraggable_PreviewMouseLeftButtonDown);
            PreviewMouseLeftButtonUp += new
                MouseButtonEventHandler(ListViewDraggable_PreviewMouseLeftButtonUp);
            MouseMove += new
                MouseEventHandler(ListViewDraggable_MouseMove);
            // Enter and over share one handler, so scrolling can start as soon as a drag enters.
            PreviewDragOver += ListViewDraggable_PreviewDragOver;
            PreviewDragEnter += ListViewDraggable_PreviewDragOver;
        }

        private void ListViewDraggable_PreviewDragOver(object sender, DragEventArgs e)
        {
            if (sender == this)
            {
                ScrollViewer sv = NGUI.GetChild<ScrollViewer>(this);
                double mouseY = e.GetPosition(this).Y;
                // Within 16 units of the top or bottom edge, the view scrolls 16 units per drag
                // event. For example, with ActualHeight 300, a pointer at Y 290 is past 284 and
                // scrolls down, Y 10 scrolls up, and Y 150 scrolls nothing.
                double dragScrollIncrementSize = 16.0;
                double dragScrollMarginSize = 16.0;
                if (sv != null)
                {
                    if (mouseY < dragScrollMarginSize)
                    {
                        sv.ScrollToVerticalOffset(sv.VerticalOffset - dragScrollIncrementSize);
                    }
                    else if (mouseY > ActualHeight - dragScrollMarginSize)
                    {
                        sv.ScrollToVerticalOffset(sv.VerticalOffset + dragScrollIncrementSize);
                    }
                }
            }
        }

        private void ListViewDraggable_MouseMove(object sender, MouseEventArgs e)
        {
            if (Dragging && e.LeftButton == MouseButtonState.Pressed)
            {
                Point position = e.GetPosition(this);
                Vector diff = dragStartPoint - position;
                // Either axis past its own system minimum is enough. For example, a start at
                // (100,50) and a pointer at (101,60) passes on Y alone whenever 10 exceeds the
                // vertical minimum.
                if (Math.Abs(diff.X) > SystemParameters.MinimumHorizontalDragDistance ||
                    Math.Abs(diff.Y) > SystemParameters.MinimumVerticalDragDistance)
                {
                    // Dragging is not cleared here, so each further move past the threshold raises
                    // Drag again until the button is released.
                    RaiseEvent(new MouseEventArgs(Mouse.PrimaryDevice, 0) { RoutedEvent = DragEvent, Source = this });
                }
            }
        }

        private void ListViewDraggable_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            Dragging = false;
            DragIndex = -1;
        }

        private void ListViewDraggable_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            Dragging = false;
            DragIndex = -1;
            // Only a single click arms a drag; the second press of a double-click leaves Dragging
            // false.
            if (e.ClickCount == 1)
            {
                ListViewItem item = NGUI.GetParent<ListViewItem>(e.OriginalSource as DependencyObject);
                if (item != null)
                {
                    // Save the drag start point.
                    dragStartPoint = e.GetPosition(this);

                    // Remember which was the first item dragged.
                    DragIndex = ItemContainerGenerator.IndexFromContainer(
                        item);
                    // IndexFromContainer returns -1 for a container this control did not generate,
                    // and in that case no drag is armed.
                    if (DragIndex != -1)
                    {
                        Dragging = true;
                    }
                }
            }
        }

        /// <summary>
        /// Items get ListViewItemEx containers, so a press on an already selected item keeps the
        /// selection until release.
        /// </summary>
        protected override DependencyObject GetContainerForItemOverride()
        {
            return new ListViewItemEx();
        }

    }
}
