/*
 * Draws the selection outline around a StageItemContainer and, for scalable items, eight round
 * resize handles. It turns drags on those handles into new stage-pixel bounds for the contained
 * StageItem. A press over a handle picks a ScaleAction and captures the mouse. Each later move
 * applies the pointer's increment to the edges that action names, clamps the result to a minimum
 * size and to the stage, and writes it back through the item's Stage* properties. With no action
 * active, moves only update the resize cursor; release clears the capture and the action.
 */
using System.Windows.Documents;
using System.Windows.Media;
using System.Windows.Input;
using System.Windows;

namespace NGPluginParagraphImageMapNS
{
    internal class StageItemAdorner : Adorner
    {

        //--- Declarations -------------------------------------------------------

        public enum ScaleActions
        {
            None,
            ScaleTop,
            ScaleTopRight,
            ScaleRight,
            ScaleBottomRight,
            ScaleBottom,
            ScaleBottomLeft,
            ScaleLeft,
            ScaleTopLeft
        }

        //--- Statics -------------------------------------------------------

        private static Brush HandleFillBrush = Brushes.White;
        /// <summary>
        /// The SteelBlue pen marks the primary selection; the gray pen marks every other selected
        /// item.
        /// </summary>
        private static Pen StrokePen = new Pen(Brushes.Gray, 2);
        private static Pen StrokePenSelected = new Pen(Brushes.SteelBlue, 2);
        /// <summary>
        /// This is the smallest width or height, in stage pixels, that a handle drag produces. A
        /// later clamp to the stage's edge can still cut below it.
        /// </summary>
        private const int MinSize = 10;
        /// <summary>
        /// This is the radius of each drawn handle and also half the side of that handle's square
        /// hit box.
        /// </summary>
        private static int HandleRadius = 5;

        //--- Members -------------------------------------------------------

        private ScaleActions scaleAction;
        /// <summary>
        /// Holds the pointer position from the press or the previous move, in the coordinates of
        /// the adorner's visual parent; each delta is measured from it.
        /// </summary>
        private Point lastScalePosition;

        //--- Constructors -------------------------------------------------------

        public StageItemAdorner(UIElement adornedElement)
            : base(adornedElement)
        {
        }

        //--- Methods -------------------------------------------------------

        protected override void OnRender(DrawingContext drawingContext)
        {

            // perform default drawing
            base.OnRender(drawingContext);

            // define current pen
            Pen currentPen = MyStageItem.SelectionState == StageItem.SelectionStates.SelectedPrimary ? StrokePenSelected : StrokePen;

            // get rectangle area of adorned element
            Rect inflatedRect = new Rect(AdornedElement.DesiredSize);

            // do not draw anything if selectionstate is None
            if (MyStageItem.SelectionState != StageItem.SelectionStates.None)
            {

                // draw outer rectangle of adorned element
                drawingContext.DrawRectangle(null, currentPen, inflatedRect);

                // draw further handles if item is scalable
                if (MyStageItem.ScaleMode == StageItem.ScaleModes.Scalable)
                {
                    // Corners are drawn first, then the midpoints of the left, right, top and
                    // bottom edges. Each handle is centred on the outline, so half of it lies
                    // outside the item.
                    drawingContext.DrawEllipse(HandleFillBrush, currentPen, inflatedRect.TopLeft, HandleRadius, HandleRadius);
                    drawingContext.DrawEllipse(HandleFillBrush, currentPen, inflatedRect.TopRight, HandleRadius, HandleRadius);
                    drawingContext.DrawEllipse(HandleFillBrush, currentPen, inflatedRect.BottomLeft, HandleRadius, HandleRadius);
                    drawingContext.DrawEllipse(HandleFillBrush, currentPen, inflatedRect.BottomRight, HandleRadius, HandleRadius);

                    drawingContext.DrawEllipse(HandleFillBrush, currentPen, new Point(inflatedRect.Left, inflatedRect.Top + (inflatedRect.Height / 2)), HandleRadius, HandleRadius);
                    drawingContext.DrawEllipse(HandleFillBrush, currentPen, new Point(inflatedRect.Right, inflatedRect.Top + (inflatedRect.Height / 2)), HandleRadius, HandleRadius);
                    drawingContext.DrawEllipse(HandleFillBrush, currentPen, new Point(inflatedRect.Left + (inflatedRect.Width / 2), inflatedRect.Top), HandleRadius, HandleRadius);
                    drawingContext.DrawEllipse(HandleFillBrush, currentPen, new Point(inflatedRect.Left + (inflatedRect.Width / 2), inflatedRect.Bottom), HandleRadius, HandleRadius);
                }
            }
        }

        /// <summary>
        /// Returns the handle under a point given in adorner coordinates. It returns None for a
        /// fixed or unselected item, or when the point misses every box. Each box is a
        /// 2*HandleRadius square centred on a handle: for a 100x40 item, the right box spans x
        /// 95-105 and y 15-25.
        /// </summary>
        private ScaleActions GetScaleModeByPosition(Point position)
        {

            // get rectangle
            Rect rectangle = new Rect(AdornedElement.DesiredSize);

            // only perform checking if we are selected
            if ((MyStageItem.ScaleMode == StageItem.ScaleModes.Scalable) && (MyStageItem.SelectionState != StageItem.SelectionStates.None))
            {

                // The measured rectangle starts at the origin, so the left-side and top-side boxes
                // begin at -HandleRadius.
                Rect TopLeft = new Rect(-HandleRadius, -HandleRadius, HandleRadius * 2, HandleRadius * 2);
                Rect TopRight = new Rect(rectangle.Right - HandleRadius, -HandleRadius, HandleRadius * 2, HandleRadius * 2);
                Rect BottomLeft = new Rect(-HandleRadius, rectangle.Bottom - HandleRadius, HandleRadius * 2, HandleRadius * 2);
                Rect BottomRight = new Rect(rectangle.Right - HandleRadius, rectangle.Bottom - HandleRadius, HandleRadius * 2, HandleRadius * 2);
                Rect Left = new Rect(rectangle.Left - HandleRadius, rectangle.Top + (rectangle.Height / 2) - HandleRadius, HandleRadius * 2, HandleRadius * 2);
                Rect Right = new Rect(rectangle.Right - HandleRadius, rectangle.Top + (rectangle.Height / 2) - HandleRadius, HandleRadius * 2, HandleRadius * 2);
                Rect Top = new Rect(rectangle.Left + (rectangle.Width / 2) - HandleRadius, rectangle.Top - HandleRadius, HandleRadius * 2, HandleRadius * 2);
                Rect Bottom = new Rect(rectangle.Left + (rectangle.Width / 2) - HandleRadius, rectangle.Bottom - HandleRadius, HandleRadius * 2, HandleRadius * 2);

                // Corners are tested before edge midpoints. On an item under 20 pixels wide or
                // tall the boxes overlap, and a point inside both resolves to the corner.
                if (TopLeft.Contains(position))
                {
                    return ScaleActions.ScaleTopLeft;
                }

                if (TopRight.Contains(position))
                {
                    return ScaleActions.ScaleTopRight;
                }

                if (BottomLeft.Contains(position))
                {
                    return ScaleActions.ScaleBottomLeft;
                }

                if (BottomRight.Contains(position))
                {
                    return ScaleActions.ScaleBottomRight;
                }

                if (Left.Contains(position))
                {
                    return ScaleActions.ScaleLeft;
                }

                if (Right.Contains(position))
                {
                    return ScaleActions.ScaleRight;
                }

                if (Top.Contains(position))
                {
                    return ScaleActions.ScaleTop;
                }

                if (Bottom.Contains(position))
                {
                    return ScaleActions.ScaleBottom;
                }

            }

            return ScaleActions.None;

        }

        /// <summary>
        /// Both accessors use as-casts. If the adorned element is not a StageItemContainer, reading
        /// Content throws; if the content is not a StageItem, callers get null.
        /// </summary>
        private StageItem MyStageItem
        {
            get { return MyStageItemContainer.Content as StageItem; }
        }

        private StageItemContainer MyStageItemContainer
        {
            get { return AdornedElement as StageItemContainer; }
        }

        /// <summary>
        /// Hit-testing uses the adorner's own coordinates, where the handle boxes are laid out. The
        /// start point is taken relative to the visual parent instead, so the deltas stay in one
        /// frame while the item's position changes during the drag.
        /// </summary>
        protected override void OnMouseLeftButtonDown(MouseButtonEventArgs e)
        {
            base.OnMouseLeftButtonDown(e);

            // determine scale Action
            this.scaleAction = GetScaleModeByPosition(e.GetPosition(this));

            // see if we need to capture the mouse
            if (this.scaleAction != ScaleActions.None)
            {
                // Capture keeps move and release events coming to the adorner after the pointer
                // leaves the small handle.
                this.CaptureMouse();
                this.lastScalePosition = e.GetPosition((IInputElement)VisualTreeHelper.GetParent(this));
            }
        }

        protected override void OnMouseLeftButtonUp(MouseButtonEventArgs e)
        {
            this.ReleaseMouseCapture();
            // Clearing the action sends later moves back to cursor-only handling.
            this.scaleAction = ScaleActions.None;
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {

            base.OnMouseMove(e);

            // just change format of starting position
            Point startPoint = e.GetPosition((IInputElement)VisualTreeHelper.GetParent(this));
            // The delta is computed on every move but used only while an action is active.
            Point delta = new Point(startPoint.X - this.lastScalePosition.X, startPoint.Y - this.lastScalePosition.Y);

            switch (this.scaleAction)
            {

                case ScaleActions.None:
                    SetCursor(e.GetPosition(this));
                    break;

                default:
                    // The last position is advanced before scaling, so each move applies only its
                    // own increment: moves from x=100 to 103 to 107 give deltas of 3 and 4.
                    this.lastScalePosition = startPoint;
                    PerformScale(delta);
                    break;

            }

        }

        /// <summary>
        /// Works on a copy of the item's bounds in stage pixels. The four edge branches are
        /// independent, so a corner action runs one horizontal and one vertical branch. Right and
        /// bottom drags move only the far edge; left and top drags move the near edge and hold the
        /// far edge fixed.
        /// </summary>
        private void PerformScale(Point delta)
        {

            double stageLeft = MyStageItem.StageLeft;
            double stageTop = MyStageItem.StageTop;
            double stageWidth = MyStageItem.StageWidth;
            double stageHeight = MyStageItem.StageHeight;

            // resize right
            if ((scaleAction == ScaleActions.ScaleRight) || (scaleAction == ScaleActions.ScaleTopRight) || (scaleAction == ScaleActions.ScaleBottomRight))
            {
                // resize width
                stageWidth += delta.X;
                // check for minimum width size
                if (stageWidth < MinSize)
                {
                    stageWidth = MinSize;
                }
                // use maximum width size
                if (stageLeft + stageWidth > MyStageItem.ParentStage.StageWidth)
                {
                    // Example: an item at left 700 with width 80 on an 800-wide stage, dragged
                    // +50, reaches width 130. That is cut to 100, so the right edge sits at 800.
                    stageWidth = MyStageItem.ParentStage.StageWidth - stageLeft;
                }
            }

            // resize left
            if ((scaleAction == ScaleActions.ScaleLeft) || (scaleAction == ScaleActions.ScaleTopLeft) || (scaleAction == ScaleActions.ScaleBottomLeft))
            {
                // resize width
                stageWidth -= delta.X;
                // adjust left
                stageLeft += delta.X;
                // check for minimum width size
                if (stageWidth < MinSize)
                {
                    // The left edge is shifted back so the right edge stays put. Left 100, width
                    // 50, delta +45 gives width 5 and left 145, which is corrected to left 140 and
                    // width 10; the right edge is still at 150.
                    stageLeft += (stageWidth - MinSize);
                    stageWidth = MinSize;
                }
                // adjust to minimum left size
                if (stageLeft < 0)
                {
                    // The left edge is pulled to 0 and the overshoot is taken off the width. Left
                    // 20, width 50, delta -30 gives left -10 and width 80, which is corrected to
                    // left 0 and width 70; the right edge is still at 70.
                    stageWidth += stageLeft;
                    stageLeft = 0;
                }
            }

            // resize bottom
            if ((scaleAction == ScaleActions.ScaleBottom) || (scaleAction == ScaleActions.ScaleBottomLeft) || (scaleAction == ScaleActions.ScaleBottomRight))
            {
                // resize height
                stageHeight += delta.Y;
                // check for minimum height size
                if (stageHeight < MinSize)
                {
                    stageHeight = MinSize;
                }
                // use maximum height size
                if (stageTop + stageHeight > MyStageItem.ParentStage.StageHeight)
                {
                    // This applies the right-edge clamping to the vertical axis.
                    stageHeight = MyStageItem.ParentStage.StageHeight - stageTop;
                }
            }

            // resize top
            if ((scaleAction == ScaleActions.ScaleTop) || (scaleAction == ScaleActions.ScaleTopLeft) || (scaleAction == ScaleActions.ScaleTopRight))
            {
                // resize height
                stageHeight -= delta.Y;
                // adjust top
                stageTop += delta.Y;
                // check for minimum Height size
                if (stageHeight < MinSize)
                {
                    // As on the left edge, the bottom edge stays fixed while the top is corrected.
                    stageTop += (stageHeight - MinSize);
                    stageHeight = MinSize;
                }
                // adjust to minimum top size
                if (stageTop < 0)
                {
                    stageHeight += stageTop;
                    stageTop = 0;
                }
            }

            // Each setter converts back to a fraction and raises its own notification, so all four
            // are raised even for an axis that did not change.
            MyStageItem.StageLeft = stageLeft;
            MyStageItem.StageTop = stageTop;
            MyStageItem.StageWidth = stageWidth;
            MyStageItem.StageHeight = stageHeight;

        }

        /// <summary>
        /// Opposite corners share a diagonal cursor, and opposite edge midpoints share a straight
        /// one.
        /// </summary>
        private void SetCursor(Point position)
        {
            switch (GetScaleModeByPosition(position))
            {
                case ScaleActions.ScaleTopLeft:
                case ScaleActions.ScaleBottomRight:
                    Cursor = Cursors.SizeNWSE;
                    break;
                case ScaleActions.ScaleBottomLeft:
                case ScaleActions.ScaleTopRight:
                    Cursor = Cursors.SizeNESW;
                    break;
                case ScaleActions.ScaleRight:
                case ScaleActions.ScaleLeft:
                    Cursor = Cursors.SizeWE;
                    break;
                case ScaleActions.ScaleTop:
                case ScaleActions.ScaleBottom:
                    Cursor = Cursors.SizeNS;
                    break;
                default:
                    // Null removes the adorner's own cursor when no handle is under the pointer.
                    Cursor = null;
                    break;
            }
        }

    }
}
