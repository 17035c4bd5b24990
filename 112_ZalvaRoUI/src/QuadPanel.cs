/*
 * Places every child over the same area. The measured size is a square whose side is the available
 * width, or the largest child dimension when the width is unbounded. Arrange gives each child the
 * whole final rectangle.
 */
using System;
using System.Windows.Controls;
using System.Windows;

namespace ZalvaRo.UI
{
	public class QuadPanel : Panel
	{
		protected override Size MeasureOverride(Size availableSize)
		{
			Size resultValue = new Size(availableSize.Width, availableSize.Width);
			foreach (UIElement child in InternalChildren)
				child.Measure(resultValue);
			if (double.IsInfinity(resultValue.Width))
			{
				// Without a width limit the side follows the largest child.
				double side = 0;
				foreach (UIElement child in InternalChildren)
					side = Math.Max(side, Math.Max(child.DesiredSize.Width, child.DesiredSize.Height));
				resultValue = new Size(side, side);
			}
			return resultValue;
		}

		protected override Size ArrangeOverride(Size finalSize)
		{
			foreach (UIElement child in InternalChildren)
				child.Arrange(new Rect(new Point(0, 0), finalSize));
			return finalSize;
		}
	}
}
