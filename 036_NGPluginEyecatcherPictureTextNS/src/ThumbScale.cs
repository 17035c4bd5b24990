using System;
using System.Windows;
using System.Windows.Controls.Primitives;

namespace NGPluginEyecatcherPictureTextNS
{
    /// <summary>
    /// Resize handle of the edit adorner. Its alignment in the adorner tells which edges it moves:
    /// Left/Right change the width from that side, Top/Bottom the height, Center leaves that axis.
    /// </summary>
    public class ThumbScale : Thumb
    {
        static ThumbScale()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(ThumbScale), new FrameworkPropertyMetadata(typeof(ThumbScale)));
        }

        public ThumbScale()
        {
            DragDelta += HandleDragDelta;
        }

        private void HandleDragDelta(object sender, DragDeltaEventArgs e)
        {
            StageItemContainer container = ThumbMove.FindContainer(this);
            StageItem item = container == null ? null : container.DataContext as StageItem;
            if (item == null)
            {
                return;
            }

            double left = item.Left;
            double top = item.Top;
            double width = container.ActualWidth;
            double height = container.ActualHeight;

            if (HorizontalAlignment == HorizontalAlignment.Right)
            {
                width = Math.Max(container.MinWidth, width + e.HorizontalChange);
            }
            else if (HorizontalAlignment == HorizontalAlignment.Left)
            {
                double newWidth = Math.Max(container.MinWidth, width - e.HorizontalChange);
                left += width - newWidth;
                width = newWidth;
            }

            if (VerticalAlignment == VerticalAlignment.Bottom)
            {
                height = Math.Max(container.MinHeight, height + e.VerticalChange);
            }
            else if (VerticalAlignment == VerticalAlignment.Top)
            {
                double newHeight = Math.Max(container.MinHeight, height - e.VerticalChange);
                top += height - newHeight;
                height = newHeight;
            }

            // Pictures keep their proportions: the height follows the width (as in the align
            // commands), the edge opposite the handle stays in place.
            if (item.ResizeMode == StageItem.ResizeModes.ResizeKeepRatio && item.OriginalWidth > 0 && item.OriginalHeight > 0)
            {
                double newHeight = width / item.OriginalWidth * item.OriginalHeight;
                if (VerticalAlignment == VerticalAlignment.Top)
                {
                    top += height - newHeight;
                }
                height = newHeight;
            }

            item.Left = left;
            item.Top = top;
            item.Width = width;
            if (item.ResizeMode != StageItem.ResizeModes.ResizeWidth)
            {
                item.Height = height;
            }
        }
    }
}
