/*
 * Lays out children inside the largest box of the chosen crop ratio that fits the available space,
 * where width divided by height equals the ratio. Each child is measured to that box. In arrange,
 * every child gets the panel's whole final area from the origin, so the children overlap.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace ZalvaRo.UI
{
	public class FixedRatioPanel : Panel
	{
		/// <summary>
		/// Any change of CropRatio invalidates measure, so the box is computed again for the new
		/// ratio.
		/// </summary>
		public static readonly DependencyProperty CropRatioProperty =
			DependencyProperty.Register(nameof(CropRatio), typeof(NGPicture.CropSetting.CropRatios), typeof(FixedRatioPanel), new UIPropertyMetadata(NGPicture.CropSetting.CropRatios.Ratio1by1, (s, e) => ((FixedRatioPanel)s).InvalidateMeasure()));

		[System.ComponentModel.Category("Common Properties")]
		public NGPicture.CropSetting.CropRatios CropRatio
		{
			get { return (NGPicture.CropSetting.CropRatios)GetValue(CropRatioProperty); }
			set { SetValue(CropRatioProperty, value); }
		}

		protected override Size MeasureOverride(Size availableSize)
		{
			double ratio = NGPicture.CropSetting.CropRatioToDouble(CropRatio);

			// With no bound in either direction, the box is fitted inside the largest child instead.
			if(double.IsInfinity(availableSize.Width) && double.IsInfinity(availableSize.Height))
			{
				Size childrenSize = new Size(0, 0);
				foreach(UIElement child in InternalChildren)
				{
					child.Measure(availableSize);
					childrenSize.Width = Math.Max(childrenSize.Width, child.DesiredSize.Width);
					childrenSize.Height = Math.Max(childrenSize.Height, child.DesiredSize.Height);
				}
				availableSize = childrenSize;
			}

			// The box starts at full width and shrinks in width only if its height overflows. For
			// example, ratio 1.5 in 300x100 gives 300x200, which is too tall, so it becomes
			// 150x100. When only the width is unbounded, width/ratio is infinite too, so the
			// height branch sets the size.
			Size desiredSize = new Size(availableSize.Width, availableSize.Width / ratio);

			if(desiredSize.Height > availableSize.Height)
			{
				desiredSize.Height = availableSize.Height;
				desiredSize.Width = availableSize.Height * ratio;
			}

			foreach(UIElement child in InternalChildren)
			{
				child.Measure(desiredSize);
			}

			return desiredSize;
		}

		protected override Size ArrangeOverride(Size finalSize)
		{
			foreach(UIElement child in InternalChildren)
			{
				child.Arrange(new Rect(new Point(0, 0), finalSize));
			}

			return finalSize; // Returns the final Size of the panel.
		}
	}
}
