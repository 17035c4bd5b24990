/*
 * Extends ListBox so that pressing the left button on an item and moving the pointer past the
 * system drag thresholds raises a Drag event, which the owner handles to start the actual
 * drag-and-drop. A press records the start point and the item's index in DragIndex and sets
 * Dragging, while a button release or a new press clears them. The owner resets Dragging after its
 * drag ends, which stops repeated Drag events. During a drag over the list, the list scrolls
 * itself when the pointer stays near the top or bottom edge, and every item is wrapped in a
 * ListBoxItemEx container.
 */
using ZalvaRo.UI;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace NGPluginLayoutFlexRNS
{
    public class ListBoxDraggable : ListBox
    {
        /// <summary>
        /// Direct routing: only handlers attached to this list receive Drag.
        /// </summary>
        public static readonly RoutedEvent DragEvent = EventManager.RegisterRoutedEvent("Drag", RoutingStrategy.Direct, typeof(MouseEventHandler), typeof(ListBoxDraggable));
        public event MouseEventHandler Drag
        {
            add { this.AddHandler(DragEvent, value); }
            remove { this.RemoveHandler(DragEvent, value); }
        }

        protected Point dragStartPoint;
        public bool Dragging = false;
        /// <summary>
        /// Index of the item under the press, or -1 when no drag is pending; owners compare drop
        /// targets against it.
        /// </summary>
        public int DragIndex = -1;
        /// <summary>
        /// Counts drag-over events since the press or since the pointer last left the edge zones,
        /// which delays auto-scroll.
        /// </summary>
        private int scrollDelay;

        public ListBoxDraggable()
        {
            this.PreviewMouseLeftButtonDown += new MouseButtonEventHandler(ListBoxDraggable_PreviewMouseLeftButtonDown);
            this.PreviewMouseLeftButtonUp += new MouseButtonEventHandler(ListBoxDraggable_PreviewMouseLeftButtonUp);
            this.MouseMove += new MouseEventHandler(ListBoxDraggable_MouseMove);
            this.PreviewDragOver += new DragEventHandler(ListBoxDraggable_PreviewDragOver);
            // Enter uses the same handler, so the delay count also starts when the drag enters the
            // list.
            this.PreviewDragEnter += new DragEventHandler(ListBoxDraggable_PreviewDragOver);
        }

        void ListBoxDraggable_PreviewDragOver(object sender, DragEventArgs e)
        {
            if (sender == this)
            {
                ScrollViewer scrollViewer = NGUI.GetChild<ScrollViewer>(this);
                Point mousePos = e.GetPosition(this);
                if (scrollViewer != null)
                {
                    // From the 31st event on, each event with the pointer within 16 units of the
                    // top or bottom scrolls by 16; moving back to the middle resets the count.
                    scrollDelay++;
                    if (scrollDelay > 30)
                    {
                        if (mousePos.Y < 16)
                            scrollViewer.ScrollToVerticalOffset(scrollViewer.VerticalOffset - 16);
                        else if (mousePos.Y > this.ActualHeight - 16)
                            scrollViewer.ScrollToVerticalOffset(scrollViewer.VerticalOffset + 16);
                        else
                            scrollDelay = 0;
                    }
                }
            }
        }

        void ListBoxDraggable_MouseMove(object sender, MouseEventArgs e)
        {
            // Drag is raised on every qualifying move while Dragging stays true, so the handler
            // must clear Dragging to stop repeats.
            if (Dragging && e.LeftButton == MouseButtonState.Pressed)
            {
                Point position = e.GetPosition(this);
                Vector diff = this.dragStartPoint - position;
                if (Math.Abs(diff.X) > SystemParameters.MinimumHorizontalDragDistance ||
                    Math.Abs(diff.Y) > SystemParameters.MinimumVerticalDragDistance)
                {
                    this.RaiseEvent(new MouseEventArgs(Mouse.PrimaryDevice, 0) { RoutedEvent = ListBoxDraggable.DragEvent, Source = this });
                }
            }
        }

        void ListBoxDraggable_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            Dragging = false;
            DragIndex = -1;
        }

        void ListBoxDraggable_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Previewing the press records the start state before the base ListBox handles the
            // click.
            Dragging = false;
            DragIndex = -1;
            // Only single clicks arm a drag, so a double-click never starts one.
            if (e.ClickCount == 1)
            {
                var target = NGUI.GetParent<ListBoxItem>(e.OriginalSource as DependencyObject);
                if (target != null)
                {
                    dragStartPoint = e.GetPosition(this);
                    // IndexFromContainer gives -1 when the clicked element's ListBoxItem is not
                    // one of this list's containers, and then no drag is armed.
                    DragIndex = this.ItemContainerGenerator.IndexFromContainer(target);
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
            // The container style is looked up by resource key "listBoxItemParagraph", and
            // FindResource throws if no such resource is found.
            return new ListBoxItemEx((Style)this.FindResource("listBoxItemParagraph"));
        }
    }
}
