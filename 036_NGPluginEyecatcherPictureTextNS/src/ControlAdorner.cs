/*
 * Draws one WPF Control on top of an adorned element. Assigning Child swaps that control in the
 * adorner's visual tree, and GetVisualChild hands it to WPF. Measuring takes the adorned element's
 * desired size, and arranging stretches the child over the whole adorner area.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;

namespace NGPluginEyecatcherPictureTextNS
{
    public class ControlAdorner : Adorner
    {
        #region Constructors

        public ControlAdorner(UIElement adornedElement)
            : base(adornedElement)
        {
        }

        #endregion

        #region Overrides

        protected override int VisualChildrenCount
        {
            get { return 1; }
        }

        protected override Visual GetVisualChild(int index)
        {
            if (index != 0) throw new ArgumentOutOfRangeException();

            return child;
        }
        #endregion

        #region Properties

        Control child;
        public Control Child
        {
            get
            {
                return child;
            }
            set
            {
                // Detach the old control before attaching the new one, because a visual can have
                // only one parent.
                if (child != null)
                {
                    RemoveVisualChild(child);
                }

                child = value;

                if (child != null)
                {
                    AddVisualChild(child);
                }
            }
        }

        #endregion

        protected override Size MeasureOverride(Size constraint)
        {
            AdornedElement.Measure(constraint);
            return AdornedElement.DesiredSize;
        }

        protected override Size ArrangeOverride(Size finalSize)
        {
            if (child != null)
            {
                // The child gets the whole final rect from the origin, so it covers the adorner's
                // full area.
                child.Arrange(new Rect(new Point(0, 0), finalSize));
                return new Size(child.ActualWidth, child.ActualHeight);
            }
            else
            {
                return new Size(this.ActualWidth, this.ActualHeight);
            }
        }
    }
}
